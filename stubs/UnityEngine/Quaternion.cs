// Stand-in for Unity's Quaternion, kept as Euler angles.
namespace UnityEngine
{
    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();

        public Vector3 eulerAngles { get; set; }
    }
}
