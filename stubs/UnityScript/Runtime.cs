// Stand-in for the UnityScript runtime (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.Array,
// UnityScript.Lang.UnityRuntimeServices): the conversions and the growable list that code turned
// from UnityScript into C# calls.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>UnityScript truth: null, false, zero and destroyed Unity objects are false.</summary>
        public static bool ToBool(object value) => value switch
        {
            null => false,
            bool b => b,
            UnityEngine.Object o => o,
            string s => s.Length > 0,
            IConvertible c => c.ToDouble(null) != 0,
            _ => true,
        };

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
            throw new InvalidCastException($"Cannot convert {value.GetType()} to {toType}");
        }

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs is UnityEngine.Object a || rhs is UnityEngine.Object) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
            if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return Equals(lhs, rhs);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value);
        public static float UnboxSingle(object value) => Convert.ToSingle(value);
    }
}

// Code turned from UnityScript names these namespaces; a namespace needs a type to exist.
namespace Boo.Lang.Runtime.DynamicDispatching { internal static class Marker { } }

namespace Boo.Lang { internal static class Marker { } }

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly ArrayList items = new ArrayList();
        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(object value) => items.Add(value);
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public System.Array ToBuiltin(Type type) => items.ToArray(type);
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => obj == null ? new object[0].GetEnumerator() : ((IEnumerable)obj).GetEnumerator();
        /// <summary>UnityScript's write-back of a loop variable; the stand-in's enumerables hold references, so nothing is left to do.</summary>
        public static void Update(IEnumerator e, object newValue) { }
    }
}
