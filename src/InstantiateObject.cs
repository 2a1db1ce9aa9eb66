/*
 * Copies a prefab, parents the copy if a parent is given, then places it either in the parent's
 * local space or in world space. In both cases it copies the prefab's rotation and local scale,
 * and a null prefab gives null.
 */
using UnityEngine;

public class InstantiateObject
{
    /// <summary>
    /// 实例化对象，设置父对象后使用本地坐标和本地角度
    /// </summary>
    public static GameObject createOfLocal(GameObject pre, Transform parent, Vector3 vect)
    {
        if (pre == null)
        {
            return null;
        }
        GameObject obj = Object.Instantiate(pre, Vector3.zero, Quaternion.identity) as GameObject;
        // The copy is parented before its position is set, so the localPosition in createOfLocal
        // is measured from the parent. With a null parent the copy stays at the scene root, where
        // local and world values agree.
        if (parent != null)
        {
            obj.transform.parent = parent;
        }

        obj.transform.localPosition = vect;
        obj.transform.localEulerAngles = pre.transform.localEulerAngles;
        obj.transform.localScale = pre.transform.localScale;
        return obj;
    }
    /// <summary>
    /// 实例化对象，设置父对象后使用世界坐标和世界角度
    /// </summary>
    public static GameObject createOfWorld(GameObject pre, Transform parent, Vector3 vect)
    {
        if (pre == null)
        {
            return null;
        }
        GameObject obj = Object.Instantiate(pre, Vector3.zero, Quaternion.identity) as GameObject;
        if (parent != null)
        {
            obj.transform.parent = parent;
        }

        obj.transform.position = vect;
        obj.transform.eulerAngles = pre.transform.eulerAngles;
        obj.transform.localScale = pre.transform.localScale;
        return obj;
    }
}
