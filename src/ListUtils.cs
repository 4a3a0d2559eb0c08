using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers for arrays and lists, most of them usable as extension methods.
/// </summary>
public static class ListUtils
{
    /// <summary>
    /// Compares two items with a given function. Every item gets the same hash code, so hash-based
    /// lookups rely on the function alone; this suits approximate comparisons.
    /// </summary>
    public class CustomEqualityComparer<T> : IEqualityComparer<T>
    {
        readonly Func<T, T, bool> equals;

        public CustomEqualityComparer(Func<T, T, bool> equals)
        {
            this.equals = equals;
        }

        public bool Equals(T x, T y)
        {
            return equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }

    public static bool Contains<T>(this IList<T> list, T value)
    {
        return IndexOf(list, value) >= 0;
    }

    public static bool Contains<T>(this IList<T> list, T value, IEqualityComparer<T> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer.Equals(list[i], value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The index of the first item equal to value, or -1.
    /// </summary>
    public static int IndexOf<T>(this IList<T> list, T value)
    {
        var comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer.Equals(list[i], value))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The last item; an empty list throws.
    /// </summary>
    public static T Last<T>(this IList<T> list)
    {
        return list[list.Count - 1];
    }

    /// <summary>
    /// The item at index, with the index clamped into the list, so -1 gives the first item and any
    /// index past the end the last. An empty list throws.
    /// </summary>
    public static T GetClamped<T>(this IList<T> list, int index)
    {
        return list[Mathf.Clamp(index, 0, list.Count - 1)];
    }

    /// <summary>
    /// A random valid index of the list.
    /// </summary>
    public static int RandomIndex<T>(IList<T> list)
    {
        return UnityEngine.Random.Range(0, list.Count);
    }

    /// <summary>
    /// The item at index, with the index wrapped round the list, so -1 gives the last item and
    /// Count the first.
    /// </summary>
    public static T GetWrapped<T>(this IList<T> list, int index)
    {
        int count = list.Count;
        return list[((index % count) + count) % count];
    }

    public static bool IndexInRange<T>(this IList<T> list, int index)
    {
        return index >= 0 && index < list.Count;
    }

    /// <summary>
    /// True when both lists hold the same items in the same order; two nulls are equal.
    /// </summary>
    public static bool ListEquals<T>(IList<T> a, IList<T> b)
    {
        if (a == null || b == null)
        {
            return a == null && b == null;
        }
        if (a.Count != b.Count)
        {
            return false;
        }
        var comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < a.Count; i++)
        {
            if (!comparer.Equals(a[i], b[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when both lists hold the same items, each as often, in any order; two nulls are equal.
    /// </summary>
    public static bool ScrambledEquals<T>(IList<T> a, IList<T> b)
    {
        return ScrambledEquals(a, b, EqualityComparer<T>.Default);
    }

    public static bool ScrambledEquals<T>(IList<T> a, IList<T> b, IEqualityComparer<T> comparer)
    {
        if (a == null || b == null)
        {
            return a == null && b == null;
        }
        if (a.Count != b.Count)
        {
            return false;
        }
        // Each item of a claims one matching, not yet claimed item of b.
        var claimed = new bool[b.Count];
        for (int i = 0; i < a.Count; i++)
        {
            int match = -1;
            for (int j = 0; j < b.Count && match < 0; j++)
            {
                if (!claimed[j] && comparer.Equals(a[i], b[j]))
                {
                    match = j;
                }
            }
            if (match < 0)
            {
                return false;
            }
            claimed[match] = true;
        }
        return true;
    }

    /// <summary>
    /// A hash of the items that ignores their order, to go with ScrambledEquals. A null list gives 0.
    /// </summary>
    public static int GetListHash<T>(this IList<T> list)
    {
        int hash = 0;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                hash = unchecked(hash + (list[i] == null ? 0 : list[i].GetHashCode()));
            }
        }
        return hash;
    }

    /// <summary>
    /// Inserts the item into a list kept sorted by compare, after any items that compare equal.
    /// </summary>
    public static void InsertOrdered<T>(List<T> list, T item, Comparison<T> compare)
    {
        int index = 0;
        while (index < list.Count && compare(list[index], item) <= 0)
        {
            index++;
        }
        list.Insert(index, item);
    }

    /// <summary>
    /// The array, or a longer copy of it with default items added, so it holds at least capacity
    /// items.
    /// </summary>
    public static T[] EnsureArrayCapacity<T>(T[] array, int capacity)
    {
        if (array == null)
        {
            return new T[capacity];
        }
        if (array.Length < capacity)
        {
            Array.Resize(ref array, capacity);
        }
        return array;
    }

    /// <summary>
    /// A copy of the array resized to newSize, keeping the items that fit.
    /// </summary>
    public static T[] AddSizeToArray<T>(T[] array, int newSize)
    {
        Array.Resize(ref array, newSize);
        return array;
    }

    /// <summary>
    /// Makes target a copy of source, so later changes to one do not show in the other.
    /// </summary>
    public static void CopyToArray<T>(T[] source, ref T[] target)
    {
        target = source == null ? null : (T[])source.Clone();
    }

    /// <summary>
    /// A copy of the array with the item added at the end.
    /// </summary>
    public static T[] AddItemToArray<T>(this T[] array, T item)
    {
        var result = new T[array.Length + 1];
        Array.Copy(array, result, array.Length);
        result[array.Length] = item;
        return result;
    }

    /// <summary>
    /// A copy of the array without the item at index.
    /// </summary>
    public static T[] RemoveIndexFromArray<T>(this T[] array, int index)
    {
        var result = new T[array.Length - 1];
        Array.Copy(array, 0, result, 0, index);
        Array.Copy(array, index + 1, result, index, array.Length - index - 1);
        return result;
    }

    /// <summary>
    /// A copy of the array without the items that match.
    /// </summary>
    public static T[] RemoveFromArray<T>(this T[] array, Predicate<T> match)
    {
        return Array.FindAll(array, item => !match(item));
    }

    /// <summary>
    /// Adds each item that the list does not hold yet.
    /// </summary>
    public static void AddDisjoint<T>(this List<T> list, IEnumerable<T> items)
    {
        foreach (T item in items)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }
    }

    /// <summary>
    /// Sets the value under key, adding the key if it is missing.
    /// </summary>
    public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>
    /// The items in a new list, sorted by compare.
    /// </summary>
    public static List<T> ToSortedList<T>(this IEnumerable<T> items, Comparison<T> compare)
    {
        var list = new List<T>(items);
        list.Sort(compare);
        return list;
    }

    /// <summary>
    /// The items in a new array, last first.
    /// </summary>
    public static T[] ToReversedArray<T>(this List<T> list)
    {
        T[] array = list.ToArray();
        Array.Reverse(array);
        return array;
    }

    public static List<T> ToList<T>(IEnumerable<T> items)
    {
        return new List<T>(items);
    }

    public static string PrintList<T>(this IEnumerable<T> list, string separator, string prefix, string suffix)
    {
        return PrintList(list, null, separator, prefix, suffix);
    }

    /// <summary>
    /// The items as text, e.g. "[a, b, c]"; without a toString function each item's ToString is
    /// used, and null items print as "null".
    /// </summary>
    public static string PrintList<T>(this IEnumerable<T> list, Func<T, string> toString = null, string separator = ", ", string prefix = "[", string suffix = "]")
    {
        if (list == null)
        {
            return "null";
        }
        var text = new StringBuilder(prefix);
        bool first = true;
        foreach (T item in list)
        {
            if (!first)
            {
                text.Append(separator);
            }
            first = false;
            if (toString != null)
            {
                text.Append(toString(item));
            }
            else
            {
                text.Append(item == null ? "null" : item.ToString());
            }
        }
        text.Append(suffix);
        return text.ToString();
    }
}
