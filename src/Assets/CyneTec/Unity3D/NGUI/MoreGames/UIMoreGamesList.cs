/*
 * Places the object's children in a downward column, ItemHeight apart.
 */
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.MoreGames
{
    /// <summary>Lays its items out in a column.</summary>
    public class UIMoreGamesList : MonoBehaviour
    {
        public float ItemHeight = 200;

        public void OnReposition()
        {
            int i = 0;
            // With a height of 200, the children land at y 0, -200 and -400, in child order.
            foreach (Transform item in transform) item.localPosition = new Vector3(0, -ItemHeight * i++);
        }
    }
}
