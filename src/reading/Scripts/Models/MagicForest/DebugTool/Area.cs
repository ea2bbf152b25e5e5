/*
 * Base for screen regions that test whether they contain a point and draw or clear a debug
 * outline, switched by ShowDebugContours.
 */
using UnityEngine;

namespace reading.Scripts.Models.MagicForest.DebugTool
{
    public abstract class Area : MonoBehaviour
    {
        #region Property Fields

        public bool ShowDebugContours;

        #endregion Property Fields

        protected abstract void DrawDebugContours();
        protected abstract void ClearDebugContours();
        public abstract bool ContainsPoint(Vector2 point);
    }
}
