// Stand-in for Unity's UI Image: a sprite and a colour.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1, 1, 1);
    }
}
