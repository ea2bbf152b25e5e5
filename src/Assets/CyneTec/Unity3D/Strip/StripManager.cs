using UnityEngine;

namespace Assets.CyneTec.Unity3D.Strip
{
    /// <summary>A horizontally scrolled strip: Redraw lines up its active items from the left.</summary>
    public class StripManager : MonoBehaviour
    {
        public GameObject Strip;
        public float ItemSpacing = 500;

        public void Redraw()
        {
            int i = 0;
            foreach (Transform item in Strip.transform)
                if (item.gameObject.activeSelf) item.localPosition = new Vector3(ItemSpacing * i++, item.localPosition.y);
        }
    }
}
