using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scene's wiring of a button to a method, as NGUI's button does in the scene: a click
    /// calls the action.
    /// </summary>
    public class SceneButton : MonoBehaviour
    {
        public Action Clicked;

        private void OnClick()
        {
            Clicked();
        }
    }
}
