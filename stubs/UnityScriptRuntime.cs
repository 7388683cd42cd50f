// Stand-in for the UnityScript runtime helpers that the game's scripts call.
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
    public class UnityRuntimeServices
    {
        public static IEnumerator EmptyEnumerator => new object[0].GetEnumerator();
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
    }
}
