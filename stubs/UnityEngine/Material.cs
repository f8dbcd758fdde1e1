// Stand-in for Unity's Material: holds its main texture.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }

        public Texture2D mainTexture { get; set; }
    }
}
