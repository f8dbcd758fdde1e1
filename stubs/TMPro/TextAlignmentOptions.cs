// Stand-in for TextMeshPro's TextAlignmentOptions.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }
}
