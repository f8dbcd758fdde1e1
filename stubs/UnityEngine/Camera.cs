// Stand-in for Unity's Camera: only its orthographic size; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; }
    }
}
