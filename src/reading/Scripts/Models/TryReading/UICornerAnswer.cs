/*
 * An answer button that carries an animal and raises Clicked from OnClick, with itself as sender
 * and null args. EnableTouch toggles the collider cached in Awake.
 */
using System;

using UnityEngine;

namespace reading.Scripts.Models.TryReading
{
	public class UICornerAnswer : MonoBehaviour 
	{
        [HideInInspector]
        public SkateAnimal Animal;

        [HideInInspector]
        public event EventHandler Clicked;

	    public bool EnableTouch
	    {
            set
            {
                // Does nothing if set before Awake or when the object has no BoxCollider.
                if (_boxCollider != null)
                    _boxCollider.enabled = value;
            }
	    }

	    private BoxCollider _boxCollider;

	    private void Awake()
	    {
            _boxCollider = GetComponent<BoxCollider>();
	    }

        public void OnClick()
        {
            if (Clicked != null)
                Clicked(this, null);
        }
    }
}
