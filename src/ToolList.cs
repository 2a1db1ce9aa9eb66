/*
 * Makes a shallow copy of a list in the same order; a null input gives an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolList<T>
{
    /// <summary>
    /// 也可使用new List<T>(list); 作为构造函数使用
    /// </summary>
    public static List<T> ResetList(List<T> old)
    { 
        List<T> clone = new List<T>();
        if (old != null)
        {
            foreach (T one in old)
            {
                clone.Add(one);
            }
        }
        return clone;
    } 
}
