// Stand-in for the UnityScript and Boo runtime classes that the converted scripts call:
// UnityScript.Lang.Array, UnityScript.Lang.UnityRuntimeServices, Boo.Lang.Runtime.RuntimeServices
// and Boo.Lang.DuckTypedAttribute. Written for these scripts from what they need; only the members
// they use are provided.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityScript.Lang
{
    /// <summary>
    /// A JavaScript-like growable list of objects. Reading outside the list gives null; writing past
    /// the end grows the list and fills the gap with nulls. Enumeration walks a snapshot, so the
    /// list may be changed inside a foreach over it.
    /// </summary>
    public class Array : IEnumerable
    {
        readonly List<object> items;

        public Array()
        {
            items = new List<object>();
        }

        /// <summary>Makes an array of <paramref name="capacity"/> empty (null) slots.</summary>
        public Array(int capacity)
        {
            if (capacity < 0) throw new ArgumentOutOfRangeException("capacity");
            items = new List<object>(capacity);
            for (int i = 0; i < capacity; i++) items.Add(null);
        }

        /// <summary>Copies the elements of any collection (a built-in array, another Array, ...).</summary>
        public Array(IEnumerable collection)
        {
            items = new List<object>();
            if (collection == null) return;
            foreach (object o in collection) items.Add(o);
        }

        /// <summary>Makes an array holding the given elements.</summary>
        public Array(params object[] elements)
        {
            items = new List<object>();
            if (elements == null) return;
            items.AddRange(elements);
        }

        /// <summary>Copies a built-in array, so Vector3[], GameObject[] and the like can be assigned.</summary>
        public static implicit operator Array(global::System.Array builtin)
        {
            if (builtin == null) return null;
            return new Array((IEnumerable)builtin);
        }

        public int length
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= items.Count) return null;
                return items[index];
            }
            set
            {
                if (index < 0) throw new IndexOutOfRangeException("Array index " + index + " is negative.");
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }

        public void Add(object value)
        {
            items.Add(value);
        }

        /// <summary>Adds at the end and returns the new length.</summary>
        public int Push(object value)
        {
            items.Add(value);
            return items.Count;
        }

        /// <summary>Adds at the end and returns the new length.</summary>
        public int push(object value)
        {
            return Push(value);
        }

        /// <summary>Removes and returns the last element, or null when empty.</summary>
        public object Pop()
        {
            if (items.Count == 0) return null;
            int last = items.Count - 1;
            object value = items[last];
            items.RemoveAt(last);
            return value;
        }

        public object pop()
        {
            return Pop();
        }

        /// <summary>Inserts at the front and returns the new length.</summary>
        public int unshift(object value)
        {
            items.Insert(0, value);
            return items.Count;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        /// <summary>
        /// Removes deleteCount elements from start and returns them. A negative start counts from the
        /// end; both arguments are clamped to the list.
        /// </summary>
        public Array splice(int start, int deleteCount)
        {
            int count = items.Count;
            if (start < 0) start = Math.Max(count + start, 0);
            if (start > count) start = count;
            if (deleteCount < 0) deleteCount = 0;
            if (deleteCount > count - start) deleteCount = count - start;
            Array removed = new Array((IEnumerable)items.GetRange(start, deleteCount));
            items.RemoveRange(start, deleteCount);
            return removed;
        }

        /// <summary>Returns a new array with this array's elements followed by other's.</summary>
        public Array Concat(Array other)
        {
            Array result = new Array((IEnumerable)items);
            if (other != null) result.items.AddRange(other.items);
            return result;
        }

        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// Copies the elements into a new built-in array of the given element type, converting each
        /// one (numbers are converted, nulls become default values).
        /// </summary>
        public global::System.Array ToBuiltin(Type elementType)
        {
            if (elementType == null) throw new ArgumentNullException("elementType");
            global::System.Array result = global::System.Array.CreateInstance(elementType, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                object value = items[i];
                if (value == null) continue;
                result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(value, elementType), i);
            }
            return result;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }

        internal int Count
        {
            get { return items.Count; }
        }

        internal object[] Snapshot()
        {
            return items.ToArray();
        }

        internal object GetAt(int index)
        {
            return items[index];
        }

        internal void SetAt(int index, object value)
        {
            items[index] = value;
        }
    }

    /// <summary>Helpers the UnityScript compiler emits for for-in loops.</summary>
    public class UnityRuntimeServices
    {
        /// <summary>
        /// Enumerates an Array (over a snapshot), a built-in array or any other enumerable. Null gives
        /// an empty enumerator. The enumerator works with <see cref="Update"/>.
        /// </summary>
        public static IEnumerator GetEnumerator(object o)
        {
            if (o == null) return new SlotEnumerator(new object[0], null, null);
            Array scriptArray = o as Array;
            if (scriptArray != null) return new SlotEnumerator(scriptArray.Snapshot(), scriptArray, null);
            global::System.Array builtin = o as global::System.Array;
            if (builtin != null && builtin.Rank == 1) return new SlotEnumerator(null, null, builtin);
            IEnumerable enumerable = o as IEnumerable;
            if (enumerable != null) return enumerable.GetEnumerator();
            IEnumerator enumerator = o as IEnumerator;
            if (enumerator != null) return enumerator;
            throw new ArgumentException("Cannot iterate over a " + o.GetType().FullName + ".", "o");
        }

        /// <summary>
        /// Writes value back into the collection at the enumerator's current position. Does nothing
        /// for enumerators that did not come from GetEnumerator over an Array or a built-in array.
        /// </summary>
        public static void Update(IEnumerator e, object value)
        {
            SlotEnumerator slots = e as SlotEnumerator;
            if (slots != null) slots.Write(value);
        }

        /// <summary>Walks a snapshot of an Array, or a built-in array directly, by index.</summary>
        class SlotEnumerator : IEnumerator
        {
            readonly object[] snapshot;
            readonly Array owner;
            readonly global::System.Array builtin;
            int index = -1;

            public SlotEnumerator(object[] snapshot, Array owner, global::System.Array builtin)
            {
                this.snapshot = snapshot;
                this.owner = owner;
                this.builtin = builtin;
            }

            int Length
            {
                get { return builtin != null ? builtin.Length : snapshot.Length; }
            }

            public bool MoveNext()
            {
                if (index < Length) index++;
                return index < Length;
            }

            public object Current
            {
                get
                {
                    if (index < 0 || index >= Length) throw new InvalidOperationException("Enumeration has not started or has finished.");
                    return builtin != null ? builtin.GetValue(builtin.GetLowerBound(0) + index) : snapshot[index];
                }
            }

            public void Reset()
            {
                index = -1;
            }

            public void Write(object value)
            {
                if (index < 0 || index >= Length) return;
                if (builtin != null)
                {
                    Type elementType = builtin.GetType().GetElementType();
                    bool fits = value == null ? !elementType.IsValueType : elementType.IsInstanceOfType(value);
                    if (fits) builtin.SetValue(value, builtin.GetLowerBound(0) + index);
                    return;
                }
                // The Array may have changed since the snapshot; write only while its slot still holds
                // the element this enumerator handed out.
                if (owner != null && index < owner.Count && ReferenceEquals(owner.GetAt(index), snapshot[index]))
                    owner.SetAt(index, value);
                snapshot[index] = value;
            }
        }
    }
}

namespace Boo.Lang
{
    /// <summary>Marks a member as late-bound in Boo. Has no effect here.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Class)]
    public class DuckTypedAttribute : Attribute
    {
    }
}

namespace Boo.Lang.Runtime
{
    /// <summary>Late-bound operations the Boo compiler emits for untyped expressions.</summary>
    public static class RuntimeServices
    {
        /// <summary>
        /// Boo's == on untyped values. A destroyed UnityEngine.Object counts as null, numbers of
        /// different types compare by value, strings by content.
        /// </summary>
        public static bool EqualityOperator(object a, object b)
        {
            if (a == null && b == null) return true;
            if (a == null) return IsNullLike(b);
            if (b == null) return IsNullLike(a);

            global::UnityEngine.Object ua = a as global::UnityEngine.Object;
            global::UnityEngine.Object ub = b as global::UnityEngine.Object;
            if (!ReferenceEquals(ua, null) && !ReferenceEquals(ub, null)) return ua == ub;

            if (IsNumeric(a) && IsNumeric(b)) return CompareNumbers(a, b) == 0;

            string sa = a as string;
            string sb = b as string;
            if (sa != null || sb != null) return sa != null && sb != null && string.Equals(sa, sb, StringComparison.Ordinal);

            MethodInfo equality = FindOperator("op_Equality", a, b);
            if (equality != null) return (bool)equality.Invoke(null, new object[] { a, b });

            return a.Equals(b);
        }

        /// <summary>
        /// Boo's + on untyped values: concatenation when either side is a string, numeric addition
        /// for numbers, a user-defined operator if there is one, and concatenation otherwise.
        /// </summary>
        public static object op_Addition(object a, object b)
        {
            if (a is string || b is string) return Concatenate(a, b);
            if (IsNumeric(a) && IsNumeric(b)) return Arithmetic("op_Addition", a, b);
            if (a != null && b != null)
            {
                MethodInfo op = FindOperator("op_Addition", a, b);
                if (op != null) return op.Invoke(null, new object[] { a, b });
            }
            return Concatenate(a, b);
        }

        /// <summary>
        /// Converts value to toType: returned as is when it already fits (or is null), converted when
        /// both are numeric, otherwise an InvalidCastException.
        /// </summary>
        public static object Coerce(object value, Type toType)
        {
            if (toType == null) throw new ArgumentNullException("toType");
            if (value == null || toType.IsInstanceOfType(value)) return value;

            if (IsNumeric(value))
            {
                if (toType.IsEnum) return Enum.ToObject(toType, Convert.ChangeType(value, Enum.GetUnderlyingType(toType), CultureInfo.InvariantCulture));
                if (IsNumericType(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            }

            MethodInfo conversion = FindConversion(value.GetType(), toType);
            if (conversion != null) return conversion.Invoke(null, new object[] { value });

            throw new InvalidCastException("Cannot cast " + value.GetType().FullName + " to " + toType.FullName + ".");
        }

        /// <summary>Reads a public instance property or field by name.</summary>
        public static object GetProperty(object target, string name)
        {
            if (target == null) throw new NullReferenceException("Cannot read '" + name + "' of null.");
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
                    return property.GetValue(target, null);
                FieldInfo field = t.GetField(name, flags);
                if (field != null) return field.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().FullName, name);
        }

        /// <summary>
        /// Applies a binary operator by its method name. Numbers use op_Addition, op_Subtraction,
        /// op_Multiply, op_Division (and op_Modulus): int when both sides are int, double when
        /// either is floating point. Other operands use a user-defined static operator method.
        /// </summary>
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return Concatenate(lhs, rhs);
            if (IsNumeric(lhs) && IsNumeric(rhs) && IsArithmeticName(operatorName)) return Arithmetic(operatorName, lhs, rhs);

            MethodInfo op = FindOperator(operatorName, lhs, rhs);
            if (op != null) return op.Invoke(null, new object[] { lhs, rhs });

            string left = lhs == null ? "null" : lhs.GetType().FullName;
            string right = rhs == null ? "null" : rhs.GetType().FullName;
            throw new MissingMethodException("No operator " + operatorName + " for " + left + " and " + right + ".");
        }

        static bool IsNullLike(object o)
        {
            global::UnityEngine.Object uo = o as global::UnityEngine.Object;
            return !ReferenceEquals(uo, null) && uo == null;
        }

        static string Concatenate(object a, object b)
        {
            return ToText(a) + ToText(b);
        }

        static string ToText(object o)
        {
            if (o == null) return "";
            IFormattable formattable = o as IFormattable;
            if (formattable != null && IsNumeric(o)) return formattable.ToString(null, CultureInfo.InvariantCulture);
            return o.ToString();
        }

        static bool IsNumeric(object o)
        {
            return o != null && IsNumericType(o.GetType());
        }

        static bool IsNumericType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return !t.IsEnum;
                default:
                    return false;
            }
        }

        static bool IsFloating(object o)
        {
            return o is float || o is double;
        }

        static bool IsSmallInteger(object o)
        {
            return o is int || o is short || o is ushort || o is byte || o is sbyte;
        }

        static bool IsArithmeticName(string name)
        {
            return name == "op_Addition" || name == "op_Subtraction" || name == "op_Multiply"
                || name == "op_Division" || name == "op_Modulus";
        }

        static int CompareNumbers(object a, object b)
        {
            if (a is decimal || b is decimal)
                return decimal.Compare(Convert.ToDecimal(a, CultureInfo.InvariantCulture), Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            if (IsFloating(a) || IsFloating(b))
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            if (a is ulong || b is ulong)
                return decimal.Compare(Convert.ToDecimal(a, CultureInfo.InvariantCulture), Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            return Convert.ToInt64(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(b, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Numeric arithmetic: decimal if either side is decimal, double if either is floating
        /// point, int if both are int-sized integers, long otherwise.
        /// </summary>
        static object Arithmetic(string name, object a, object b)
        {
            if (a is decimal || b is decimal)
            {
                decimal x = Convert.ToDecimal(a, CultureInfo.InvariantCulture);
                decimal y = Convert.ToDecimal(b, CultureInfo.InvariantCulture);
                switch (name)
                {
                    case "op_Addition": return x + y;
                    case "op_Subtraction": return x - y;
                    case "op_Multiply": return x * y;
                    case "op_Division": return x / y;
                    default: return x % y;
                }
            }
            if (IsFloating(a) || IsFloating(b))
            {
                double x = Convert.ToDouble(a, CultureInfo.InvariantCulture);
                double y = Convert.ToDouble(b, CultureInfo.InvariantCulture);
                switch (name)
                {
                    case "op_Addition": return x + y;
                    case "op_Subtraction": return x - y;
                    case "op_Multiply": return x * y;
                    case "op_Division": return x / y;
                    default: return x % y;
                }
            }
            if (IsSmallInteger(a) && IsSmallInteger(b))
            {
                int x = Convert.ToInt32(a, CultureInfo.InvariantCulture);
                int y = Convert.ToInt32(b, CultureInfo.InvariantCulture);
                switch (name)
                {
                    case "op_Addition": return x + y;
                    case "op_Subtraction": return x - y;
                    case "op_Multiply": return x * y;
                    case "op_Division": return x / y;
                    default: return x % y;
                }
            }
            long lx = Convert.ToInt64(a, CultureInfo.InvariantCulture);
            long ly = Convert.ToInt64(b, CultureInfo.InvariantCulture);
            switch (name)
            {
                case "op_Addition": return lx + ly;
                case "op_Subtraction": return lx - ly;
                case "op_Multiply": return lx * ly;
                case "op_Division": return lx / ly;
                default: return lx % ly;
            }
        }

        /// <summary>
        /// Finds a public static two-argument method with the given name, declared on the left or
        /// right operand's type (or their base types), that accepts both operands.
        /// </summary>
        static MethodInfo FindOperator(string name, object lhs, object rhs)
        {
            List<Type> owners = new List<Type>();
            if (lhs != null) owners.Add(lhs.GetType());
            if (rhs != null && (lhs == null || rhs.GetType() != lhs.GetType())) owners.Add(rhs.GetType());
            foreach (Type owner in owners)
            {
                foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    if (method.Name != name) continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != 2) continue;
                    if (Accepts(parameters[0].ParameterType, lhs) && Accepts(parameters[1].ParameterType, rhs)) return method;
                }
            }
            return null;
        }

        static bool Accepts(Type parameterType, object value)
        {
            if (value == null) return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
            return parameterType.IsInstanceOfType(value);
        }

        /// <summary>Finds a user-defined op_Implicit or op_Explicit from a value's type to toType.</summary>
        static MethodInfo FindConversion(Type fromType, Type toType)
        {
            Type[] owners = new Type[] { fromType, toType };
            foreach (Type owner in owners)
            {
                foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    if (method.Name != "op_Implicit" && method.Name != "op_Explicit") continue;
                    if (!toType.IsAssignableFrom(method.ReturnType)) continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(fromType)) return method;
                }
            }
            return null;
        }
    }
}
