// Stand-in for Unity's TextMesh: the text and how it would be drawn; it comes with a Renderer.
namespace UnityEngine
{
    [RequireComponent(typeof(Renderer))]
    public class TextMesh : Component
    {
        public string text { get; set; }

        public Font font { get; set; }

        public int fontSize { get; set; }

        public TextAnchor anchor { get; set; }

        public Color color { get; set; }
    }
}
