/*
 * Builds the page for the second activity as an object tree. The page gets two layouts, one for
 * heads with letters and one for helmets with a skateboard sound. Each layout holds a skate
 * texture and four corner answer buttons under a corners manager. The page also gets a tap hand
 * hint.
 */
using Assets.CyneTec.Unity3D.HandHint.Tap;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using reading.Scripts.Models.LearnToBlend;
using reading.Scripts.Models.TryReading;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>Activity 2: the animal's name, the heads and the helmets in the four corners.</summary>
    public static partial class Scene
    {
        private static TryReadingPage TryReading(GameObject root)
        {
            var page = Activity<TryReadingPage>(root, "TryReadingPage");
            page.HeadsLayout = Layout<HeadsLayout>(page.gameObject, "Head");
            page.HeadsLayout.Letters = Letters(page.HeadsLayout.gameObject);
            page.HelmetsLayout = Layout<HelmetsLayout>(page.gameObject, "Helmet");
            page.HelmetsLayout.SkateboardMoveClip = Resources.Load<AudioClip>("SoundEffects/act2/skateboard");
            page.TapHandHint = Hand<TapHandHint>(page.gameObject);
            return page;
        }

        /// <summary>A layout with its skate and the four answer corners, named by the prefix.</summary>
        private static T Layout<T>(GameObject page, string prefix) where T : TryReadingLayout
        {
            // Every child name comes from the prefix. "Head" gives HeadsLayout, HeadSkate,
            // HeadCorners and HeadCorner1 to HeadCorner4, which are the names that Scene.Find
            // looks up.
            var layoutObject = Child(page, prefix + "sLayout");
            var layout = layoutObject.AddComponent<T>();
            layout.SkateTexture = Child(layoutObject, prefix + "Skate").AddComponent<UITexture>();
            var corners = Child(layoutObject, prefix + "Corners");
            corners.AddComponent<UIWidget>();
            layout.CornersManager = corners.AddComponent<CornersManager>();
            layout.CornersManager.CornerButtons = new UICornerAnswer[4];
            for (int i = 0; i < 4; i++)
            {
                var corner = Button<UICornerAnswer>(corners, prefix + "Corner" + (i + 1));
                // Even indices go left and the first two go up. Index 0 sits at (-800, 500), 1 at
                // (800, 500), 2 at (-800, -500) and 3 at (800, -500), in the same order as
                // CornerButtons.
                corner.transform.localPosition = new Vector3(i % 2 == 0 ? -800 : 800, i < 2 ? 500 : -500);
                Child(corner.gameObject, "Image").AddComponent<UISprite>();
                layout.CornersManager.CornerButtons[i] = corner;
            }
            return layout;
        }
    }
}
