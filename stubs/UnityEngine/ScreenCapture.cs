// Stand-in for Unity's ScreenCapture: there is no renderer here, so no file is written.
namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
        }
    }
}
