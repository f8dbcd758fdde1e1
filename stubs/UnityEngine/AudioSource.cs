// Stand-in for Unity's AudioSource: nothing is played here.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1;

        public void Play()
        {
        }

        public void Pause()
        {
        }
    }
}
