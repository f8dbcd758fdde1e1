// Stand-in for Unity's Font: holds the material its glyphs are drawn with.
namespace UnityEngine
{
    public class Font : Object
    {
        public Material material { get; set; }
    }
}
