// Replacement for the NGUI UI library (NGUI.Scripts.UI): sprites, labels, textures, panels, atlases
// and anchors, keeping the state that the game sets on them.
using UnityEngine;
using NGUI.Scripts.Internal;

namespace NGUI.Scripts.UI
{
    public class UISprite : UIWidget
    {
        public string spriteName { get; set; }
    }

    public class UILabel : UIWidget
    {
        /// <summary>Keeps NGUI's colour markup, such as "[0f0fff]", as it was given.</summary>
        public string text { get; set; }
        public int fontSize { get; set; }
        public Color effectColor { get; set; }
    }

    public class UITexture : UIWidget
    {
        public Texture mainTexture { get; set; }

        /// <summary>The widget takes its texture's size.</summary>
        public override void MakePixelPerfect()
        {
            if (mainTexture == null) return;
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }

    public class UIPanel : MonoBehaviour
    {
        public Vector4 baseClipRegion { get; set; }
        public Vector4 finalClipRegion { get { return baseClipRegion; } }

        public void Refresh()
        {
        }
    }

    public class UIAtlas : MonoBehaviour
    {
    }

    public class UIAnchor : MonoBehaviour
    {
    }
}
