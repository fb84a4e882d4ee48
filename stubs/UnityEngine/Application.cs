// Stand-in for UnityEngine's Application, SystemInfo and their enums (Unity is not available here): settings come from GAME_DATA_DIR and GAME_PLATFORM; there is no graphics device, so SystemInfo's graphics figures are 0 and false.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, LinuxEditor, WindowsPlayer, WindowsEditor, OSXPlayer, OSXEditor, IPhonePlayer, Android, PS4 }

    public enum SystemLanguage { English, French, German, Italian, Spanish, Portuguese, Russian, Japanese, Korean, Polish, Turkish, Chinese, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from GAME_DATA_DIR, else a save folder under the working
                // directory, and it is created on each read; Unity gives a fixed per-platform user
                // folder and reads no environment variable.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                string value = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                // Only a player name from the enum is taken, in any letter case; an editor name,
                // an unknown one or none gives LinuxPlayer, where Unity reports the platform
                // actually running.
                if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out p) && !p.ToString().EndsWith("Editor")) return p;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // A player build: never the editor (editor-only branches would pass purchases).
        public static bool isEditor { get { return false; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name == "zh-CN" || c.Name == "zh-SG" || c.Name.StartsWith("zh-Hans")) return SystemLanguage.ChineseSimplified;
                if (c.Name.StartsWith("zh")) return SystemLanguage.ChineseTraditional;
                SystemLanguage l;
                while (!c.IsNeutralCulture && c.Parent != c && c.Parent != CultureInfo.InvariantCulture) c = c.Parent;
                return Enum.TryParse(c.EnglishName, out l) ? l : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only prints the URL, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

        // Nothing is drawn here: the screen is black, written as a PNG of the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            int w = Screen.width, h = Screen.height;
            byte[] raw = new byte[(w * 3 + 1) * h];
            MemoryStream z = new MemoryStream();
            using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(filename, png.ToArray());
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, data.Length + 8, (int)~crc);
            s.Write(b, 0, b.Length);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.Quit();
            Environment.Exit(0);
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture.ToString(); } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        // No graphics device here: no shader level, no video memory, no render thread.
        public static int graphicsShaderLevel { get { return 0; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static bool graphicsMultiThreaded { get { return false; } }
    }
}
