/*
 * Moves a 2D hit collider to follow an arm animation and passes hit-timing callbacks on to whoever
 * set them. HalfOfHit and HitCompleted invoke optional actions that other code assigns.
 * LayoutHitBase places and rotates ColliderForHit from a table of widget-relative poses, and
 * EnableCollider and DisableCollider switch its Collider2D. Awake must run before LayoutHitBase,
 * because the layout reads the widget's size.
 */
using System;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace reading.Scripts.Models.Baseball
{
    public class BaseballTommyArms : MonoBehaviour
    {
        public GameObject ColliderForHit;

	    private UIWidget _widget;

	    /// <summary>
	    /// Each pose stores x and y as fractions of the widget's width and height, and z as a
	    /// rotation in degrees about the Z axis.
	    /// </summary>
	    private static readonly Vector3[] AnimationPositionsForBoxCollider =
	    {
		    new Vector3(0.3298969f, -0.085324235f, 17.75f),
		    new Vector3(0.30927834f, -0.023412969f, 15.22f),
		    new Vector3(0.30927834f, 0.03890785f, 20.82f),
		    new Vector3(0.29209623f, 0.09897611f, 26.6f),
		    new Vector3(0.17039473f, 0.099565215f, 33.5f),
	    };

	    void Awake()
	    {
		    _widget = gameObject.GetComponent<UIWidget>();
	    }

	    public System.Action OnHalfOfHit { private get; set; }

	    public System.Action OnHitCompleted { private get; set; }

		public void HalfOfHit()
	    {
		    if (OnHalfOfHit != null)
		    {
			    OnHalfOfHit();
		    }
	    }

	    public void HitCompleted()
	    {
		    if (OnHitCompleted != null)
		    {
			    OnHitCompleted();
		    }
	    }

	    /// <summary>
	    /// positionNumber counts from 1 to 5. For example, 2 on a 100x200 widget gives local
	    /// position (30.93, -4.68) and a rotation of 15.22 degrees. Any value outside 1 to 5 throws
	    /// IndexOutOfRangeException.
	    /// </summary>
	    public void LayoutHitBase(int positionNumber)
	    {
		    ColliderForHit.transform.localPosition =
				    new Vector2(AnimationPositionsForBoxCollider[positionNumber - 1].x * _widget.width,
						    AnimationPositionsForBoxCollider[positionNumber - 1].y * _widget.height);
		    ColliderForHit.transform.localEulerAngles = new Vector3(0, 0, AnimationPositionsForBoxCollider[positionNumber - 1].z);
	    }

	    public void EnableCollider()
	    {
		    ColliderForHit.GetComponent<Collider2D>().enabled = true;
	    }

		public void DisableCollider()
		{
			ColliderForHit.GetComponent<Collider2D>().enabled = false;
		}

    }
}
