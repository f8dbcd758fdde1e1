// Stand-in for Unity's Space.
namespace UnityEngine
{
    public enum Space
    {
        Self
    }
}
