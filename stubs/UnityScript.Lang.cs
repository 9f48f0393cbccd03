// Stands in for the UnityScript runtime (UnityScript.Lang): the growable JS-style Array and the helpers called by the UnityScript scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
    /// <summary>
    /// Unlike UnityScript's Array, whose length can also be set to resize it, length here is
    /// read-only.
    /// </summary>
    public class Array : List<object>
    {
        // (Array)someBuiltinArray: a new Array holding a copy of the elements
        public static explicit operator Array(System.Array source)
        {
            Array result = new Array();
            foreach (object o in source) result.Add(o);
            return result;
        }

        public int length => Count;

        public System.Array ToBuiltin(Type elementType)
        {
            System.Array result = System.Array.CreateInstance(elementType, Count);
            for (int i = 0; i < Count; i++) result.SetValue(this[i], i);
            return result;
        }
    }

    public static class UnityRuntimeServices
    {
        public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

        public static Type GetTypeOf(object o) => o?.GetType();

        public static IEnumerator GetEnumerator(object o) => o as IEnumerator ?? ((IEnumerable)o).GetEnumerator();
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value, CultureInfo.InvariantCulture);

        public static int parseInt(float value) => (int)value;

        public static float parseFloat(string value) => float.Parse(value, CultureInfo.InvariantCulture);
    }
}
