using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    /// <summary>A button that raises Click when NGUI sends it OnClick.</summary>
    public class UIButtonSimple : MonoBehaviour
    {
        public event EventHandler Click;

        protected virtual void OnClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }
}
