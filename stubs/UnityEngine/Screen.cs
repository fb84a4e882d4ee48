// Stand-in for UnityEngine's Screen and Cursor (Unity is not available here): a screen's state kept in memory; nothing is shown.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; private set; } = 96f;
        public static bool fullScreen { get; private set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public enum CursorMode { ForceSoftware }

    public static class Cursor
    {
        static Texture2D texture;
        static Vector2 hotspot;
        static CursorMode mode;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; Cursor.hotspot = hotspot; mode = cursorMode; }
    }
}
