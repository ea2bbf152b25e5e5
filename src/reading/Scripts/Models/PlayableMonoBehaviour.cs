/*
 * Base behaviour that caches the object's BoxCollider in Awake and uses it as an on/off switch for
 * touch input. It also gives shortcuts to the local scale and position. StopAllAnimations stops
 * every Storyboard attached to the object. A subclass that overrides Awake must call the base
 * version, or IsUserInteractionEnabled has no collider to work with.
 */
using UnityEngine;

namespace reading.Scripts.Models
{
	public class PlayableMonoBehaviour : MonoBehaviour
	{
	    private BoxCollider _boxCollider;

		public PlayableMonoBehaviour () 
		{
		}

        public bool IsUserInteractionEnabled
        {
            get { return _boxCollider.enabled; }
            set { _boxCollider.enabled = value; }
        }

        public BoxCollider BoxCollider { get { return _boxCollider; } }

        public Vector3 Scale
        {
            get { return gameObject.transform.localScale; }
            set { gameObject.transform.localScale = value; }
        }

        public Vector3 Position
        {
            get { return gameObject.transform.localPosition;}
            set { gameObject.transform.localPosition = value;}
        }

        public void StopAllAnimations() {
            var scripts = gameObject.GetComponents<Assets.CyneTec.Unity3D.Animations.Storyboard>();
            foreach (var animation in scripts)
            {
                animation.Stop();
            }

        }

        public virtual void Awake()
		{
			_boxCollider = gameObject.GetComponent<BoxCollider>();
		}

        public virtual void Start()
		{

		}

        public virtual void Update()
		{

		}
	}
}
