// Stand-in for Unity's Sprite: a name and a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }
}
