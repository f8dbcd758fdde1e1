// Stand-in for Unity's RectTransform: every GameObject's transform here.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        internal override void CopyFrom(Transform original)
        {
            base.CopyFrom(original);
            anchoredPosition = ((RectTransform)original).anchoredPosition;
        }
    }
}
