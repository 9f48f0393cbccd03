// Stands in for the Boo runtime (Boo.Lang): the generator base classes and RuntimeServices called by the Boo/UnityScript scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Boo.Lang
{
    public abstract class GenericGenerator<T> { }

    public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
    {
        protected T _current;
        protected int _state;
        public T Current => _current;
        object IEnumerator.Current => _current;
        public abstract bool MoveNext();
        public void Reset() { throw new NotSupportedException(); }
        public void Dispose() { }

        protected bool Yield(int state, T value)
        {
            _state = state;
            _current = value;
            return true;
        }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static bool IsNumber(object o) => !(o is Enum) && o is IConvertible c && c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal;

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == rhs) return true;
            if (lhs == null) return rhs.Equals(null);
            if (rhs == null) return lhs.Equals(null);
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            if (lhs is Array a && rhs is Array b)
            {
                if (a.Length != b.Length) return false;
                for (int i = 0; i < a.Length; i++)
                    if (!EqualityOperator(a.GetValue(i), b.GetValue(i))) return false;
                return true;
            }
            return lhs.Equals(rhs);
        }

        public static bool op_Equality(Array lhs, Array rhs) => EqualityOperator(lhs, rhs);

        public static string op_Addition(string lhs, object rhs) => lhs + rhs;

        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (IsNumber(value)) return Convert.ToDouble(value) != 0;
            MethodInfo op = FindConversion(value.GetType(), typeof(bool));
            return op == null || (bool)op.Invoke(null, new[] { value });
        }

        public static bool UnboxBoolean(object value) => ToBool(value);

        public static float UnboxSingle(object value) => ((IConvertible)value).ToSingle(null);

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType) && !toType.IsEnum) return Convert.ChangeType(value, toType);
            MethodInfo op = FindConversion(value.GetType(), toType) ?? FindConversion(toType, toType, value.GetType());
            if (op == null) throw new InvalidCastException(value.GetType() + " to " + toType);
            return op.Invoke(null, new[] { value });
        }

        // a user-defined conversion operator declared on (or inherited by) owner, from a type of value to 'to'
        static MethodInfo FindConversion(Type owner, Type to, Type from = null)
        {
            foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to
                    && m.GetParameters()[0].ParameterType.IsAssignableFrom(from ?? owner))
                    return m;
            return null;
        }

        public static Array AddArrays(Type elementType, Array lhs, Array rhs)
        {
            Array result = Array.CreateInstance(elementType, lhs.Length + rhs.Length);
            Array.Copy(lhs, result, lhs.Length);
            Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
            return result;
        }
    }
}
