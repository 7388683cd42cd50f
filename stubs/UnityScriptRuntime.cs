// Stand-in for the Boo / UnityScript runtime helpers that decompiled UnityScript calls.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Boo.Lang { }

namespace Boo.Lang.Runtime
{
    public class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
        /// <summary>Boo's dynamic ==: numbers by value, anything else by Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null) return lhs == null && rhs == null;
            if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
                return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            return lhs.Equals(rhs);
        }
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (toType.IsArray && value is IEnumerable items)
            {
                var list = items.Cast<object>().ToArray();
                var array = Array.CreateInstance(toType.GetElementType(), list.Length);
                for (int i = 0; i < list.Length; i++) array.SetValue(Coerce(list[i], toType.GetElementType()), i);
                return array;
            }
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }
    }
}

namespace UnityScript.Lang
{
    public class UnityRuntimeServices
    {
        public static IEnumerator EmptyEnumerator => new object[0].GetEnumerator();
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
        public static float parseFloat(int value) => value;
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }

    public class Array
    {
        readonly ArrayList items;
        public Array(IEnumerable items) { this.items = new ArrayList(); foreach (var i in items) this.items.Add(i); }
        public System.Array ToBuiltin(Type type) => items.ToArray(type);
    }
}
