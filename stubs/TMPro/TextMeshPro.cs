// Stand-in for TextMeshPro's TextMeshPro: the text and how it would be drawn; it comes with a
// Renderer.
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(Renderer))]
    public class TextMeshPro : Behaviour
    {
        public string text { get; set; }

        public Color color { get; set; }

        public float fontSize { get; set; }

        public TextAlignmentOptions alignment { get; set; }
    }
}
