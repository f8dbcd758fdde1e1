// Stand-in for Unity's Renderer: material is the renderer's own copy of sharedMaterial, made on
// first use.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material ownMaterial;

        public Material sharedMaterial { get; set; }

        public Material material
        {
            get
            {
                if (ownMaterial == null)
                {
                    ownMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    sharedMaterial = ownMaterial;
                }
                return ownMaterial;
            }
        }
    }
}
