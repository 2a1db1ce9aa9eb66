/*
 * Makes a shallow copy of a dictionary by adding every key and value to a new one; a null input
 * gives an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolDictionary<K, V>
{
    /// <summary>
    /// 也可使用new Dictionary<T>(dic); 
    /// </summary>
    public static Dictionary<K, V> ResetDictionary(Dictionary<K, V> old)
    {
        Dictionary<K, V> clone = new Dictionary<K, V>();
        if (old != null)
        {
            foreach (var key in old)
            {
                clone.Add(key.Key, key.Value);
            }
        }
        return clone;
    }
}
