// Replacement for the NGUI UI library (NGUI.Scripts.Interaction.UIProgressBar): keeps its value.
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
    public class UIProgressBar : MonoBehaviour
    {
        public float value { get; set; }
    }
}
