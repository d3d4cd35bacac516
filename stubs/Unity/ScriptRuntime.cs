// Stand-in for the UnityScript and Boo runtime classes that the converted scripts call:
// UnityScript.Lang.Array, Boo.Lang.Runtime.RuntimeServices
// and Boo.Lang.DuckTypedAttribute. Written for these scripts from what they need; only the members
// they use are provided.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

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
        /// Boo's == on untyped values: a destroyed UnityEngine.Object counts as null, numbers of
        /// different types compare by value.
        /// </summary>
        public static bool EqualityOperator(object a, object b)
        {
            if (a is global::UnityEngine.Object || b is global::UnityEngine.Object || a == null || b == null)
                return (a as global::UnityEngine.Object) == (b as global::UnityEngine.Object) && IsNullOrObject(a) && IsNullOrObject(b);
            if (IsNumeric(a) && IsNumeric(b)) return ToDouble(a) == ToDouble(b);
            return a.Equals(b);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (IsNumeric(value)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot cast " + value.GetType().FullName + " to " + toType.FullName + ".");
        }

        /// <summary>Arithmetic on boxed numbers: int when both sides are int, double otherwise.</summary>
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            double x = ToDouble(lhs), y = ToDouble(rhs), r;
            switch (operatorName)
            {
                case "op_Addition": r = x + y; break;
                case "op_Subtraction": r = x - y; break;
                case "op_Multiply": r = x * y; break;
                case "op_Division": r = lhs is int && rhs is int ? Math.Truncate(x / y) : x / y; break;
                default: throw new MissingMethodException("No operator " + operatorName);
            }
            if (lhs is int && rhs is int) return (int)r;
            return r;
        }

        static bool IsNullOrObject(object o) { return o == null || o is global::UnityEngine.Object; }

        static bool IsNumeric(object o)
        {
            return o is int || o is float || o is double || o is long || o is short || o is byte;
        }

        static double ToDouble(object o) { return Convert.ToDouble(o, CultureInfo.InvariantCulture); }
    }
}
