// Stand-in for Unity's data services: PlayerPrefs (a file in persistentDataPath), Resources (the
// Resources folder beside the program), TextAsset, WWW (real HTTP; the setting GAME_SERVER_URL
// points the game server's hosts at a server on this machine) and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Saved values, one "key\ttype\tvalue" line each in persistentDataPath/PlayerPrefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> prefs;
        static string loadedFrom;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, (char type, string value)> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == File) return prefs;
                loadedFrom = File;
                prefs = new Dictionary<string, (char, string)>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
                    }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        static void Set(string key, char type, string value)
        {
            Prefs[key] = (type, value);
            // Each Set rewrites the whole file at once, whereas Unity keeps changes in memory and
            // writes them to disk on quit or on PlayerPrefs.Save.
            System.IO.File.WriteAllLines(File, prefs.Select(p => Escape(p.Key) + "\t" + p.Value.type + "\t" + Escape(p.Value.value)));
        }

        static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static string GetString(string key) => Get(key, 's') ?? "";
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads from the Resources folder beside the program: a file of any extension is a TextAsset.</summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(TextAsset));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Concat(Directory.GetFiles(dir, Path.GetFileName(path)))
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) || Path.GetFileName(f) == Path.GetFileName(path));
            if (file == null) return null;
            // A texture request gets an empty Texture2D named after the path, with nothing read
            // from the file, whereas Unity loads the image's pixels.
            if (typeof(Texture).IsAssignableFrom(systemTypeInstance)) return new Texture2D { name = Path.GetFileName(path) };
            return new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(file) };
        }
    }

    /// <summary>A real HTTP request. GAME_SERVER_URL (e.g. http://127.0.0.1:8000) takes the place of the game server's hosts.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(8) };
        static readonly string[] serverHosts = { "http://www.truckdata.example", "http://www.studio.example" };
        readonly Task<byte[]> task;
        public string error;

        public WWW(string url)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            foreach (var host in serverHosts)
                if (url.StartsWith(host))
                {
                    // With no setting there is no game server here: the request fails at once.
                    if (string.IsNullOrEmpty(server)) { error = "no server"; task = Task.FromResult(new byte[0]); return; }
                    url = server.TrimEnd('/') + url.Substring(host.Length);
                }
            task = Fetch(url);
        }

        async Task<byte[]> Fetch(string url)
        {
            try
            {
                var response = await client.GetAsync(url).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) { error = ((int)response.StatusCode).ToString(); return new byte[0]; }
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch (Exception e) { error = e.Message; return new byte[0]; }
        }

        /// <summary>Waits a moment for the answer, so that a server on this machine answers within a frame.</summary>
        public bool isDone => task.Wait(TimeSpan.FromSeconds(2));
        /// <summary>
        /// Progress is only 0 or 1 and may block up to two seconds through isDone, whereas Unity
        /// reports a fraction that grows as the download runs.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public byte[] bytes { get { task.Wait(); return task.Result; } }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>The immediate-mode GUI, printed as text lines; a button "clicks" when the host names it.</summary>
    public static class GUI
    {
        public static readonly List<string> lines = new List<string>();
        public static string clicked;

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            lines.Add("slider " + position.x + "," + position.y + ": " + value.ToString(CultureInfo.InvariantCulture) + " [" + leftValue + ".." + rightValue + "]");
            // The value comes back as it was passed in, so nothing here ever moves the slider,
            // whereas Unity returns the value the user drags it to.
            return value;
        }
        public static void Label(Rect position, string text) => lines.Add("label: " + text);
        public static bool Button(Rect position, string text)
        {
            lines.Add("button: " + text);
            if (clicked != text) return false;
            clicked = null;
            return true;
        }
    }
}
