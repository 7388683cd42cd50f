// Stand-in for the PlayerPrefsX plug-in: arrays, bools and colours kept in PlayerPrefs as strings.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    const char Sep = '\u001f';
    static string Join<T>(T[] values) => string.Join(Sep.ToString(), values.Select(v => System.Convert.ToString(v, CultureInfo.InvariantCulture)));
    static string[] Split(string key) => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(Sep) : null;
    static bool Set<T>(string key, T[] values) { PlayerPrefs.SetString(key, values.Length == 0 ? "" : Join(values)); PlayerPrefs.SetInt(key + "#n", values.Length); return true; }
    static string[] Items(string key) => !PlayerPrefs.HasKey(key) ? null : PlayerPrefs.GetInt(key + "#n") == 0 ? new string[0] : Split(key);

    public static bool SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); return true; }
    public static bool GetBool(string name, bool defaultValue) => PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;

    public static bool SetIntArray(string key, int[] intArray) => Set(key, intArray);
    public static int[] GetIntArray(string key) => Items(key)?.Select(int.Parse).ToArray() ?? new int[0];
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize) => Items(key)?.Select(int.Parse).ToArray() ?? Enumerable.Repeat(defaultValue, defaultSize).ToArray();

    public static bool SetFloatArray(string key, float[] floatArray) => Set(key, floatArray);
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) =>
        Items(key)?.Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() ?? Enumerable.Repeat(defaultValue, defaultSize).ToArray();

    public static bool SetBoolArray(string key, bool[] boolArray) => Set(key, boolArray.Select(b => b ? 1 : 0).ToArray());
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) =>
        Items(key)?.Select(s => s == "1").ToArray() ?? Enumerable.Repeat(defaultValue, defaultSize).ToArray();

    public static bool SetStringArray(string key, string[] stringArray) => Set(key, stringArray);
    public static string[] GetStringArray(string key) => Items(key) ?? new string[0];
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize) => Items(key) ?? Enumerable.Repeat(defaultValue, defaultSize).ToArray();

    public static bool SetColor(string key, Color color) => SetFloatArray(key, new[] { color.r, color.g, color.b, color.a });
    public static Color GetColor(string key, Color defaultValue)
    {
        var c = GetFloatArray(key, 0, 0);
        return c.Length == 4 ? new Color(c[0], c[1], c[2], c[3]) : defaultValue;
    }
}
