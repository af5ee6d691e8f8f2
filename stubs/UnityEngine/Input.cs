// Stand-in for UnityEngine.Input, KeyCode, Screen and SystemInfo.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        // True during the frame after StubEngine.PressKey.
        public static bool GetKeyDown(KeyCode pKey) => StubEngine._down.Contains(pKey);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StubDevice";
    }
}
