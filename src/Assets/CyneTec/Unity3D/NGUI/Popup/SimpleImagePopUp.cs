using Assets.CyneTec.Unity3D.NGUI.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>A popup made of a picture with a Yes and a Cancel button.</summary>
    public class SimpleImagePopUp : MonoBehaviour
    {
        public UIButtonSimple YesButton;
        public UIButtonSimple CancelButton;
    }
}
