/*
 * Base class for the try-reading layouts. It holds the skate texture and the corners manager.
 * Subclasses fill the corners and show the layout; cancelling animations and touch toggling are
 * forwarded to the CornersManager.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.TryReading
{
	public abstract class TryReadingLayout : MonoBehaviour 
	{
        public UITexture SkateTexture;
        public CornersManager CornersManager;

        public abstract void SetCorners(SkateAnimal[] animals);

        public abstract void ShowLayout();

	    public virtual void SetSkateOnPlace()
        {
            // Default placement puts the skate at the parent's local origin.
            SkateTexture.transform.localPosition = new Vector3(0, 0);
        }
        
	    public virtual void CancelAnimations()
	    {
            CornersManager.CancelAnimations();
	    }

        public virtual void SetTouchStatus(bool enableTouches)
        {
            CornersManager.SetCornersTouchStatus(enableTouches);
        }
    }
}
