/*
 * Pools GameObjects made from prefabs that carry StackObject components, keeping one list of
 * parked instances per StackObject.TYPE. Awake builds the lists and records the manager instance,
 * and CreateObject, AddToStack and RemoveFromStack need it to have run first. CreateObject reuses
 * an inactive parked copy of the same prefab when one exists. Otherwise it instantiates the prefab
 * and tags each StackObject with its prefab and instance, and AddToStack later parks instances
 * under the manager's transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class StackManager : MonoBehaviour
{ 
    static Dictionary<StackObject.TYPE, List<GameObject>> List; 
    /// <summary>
    /// allCount counts every non-null request, stackCount counts reuses and newCount counts fresh
    /// pooled instances.
    /// </summary>
    static int newCount; 
    static int stackCount;
    static int allCount;
    static StackManager OBJ;
    void Awake()
    {
        transform.position = Vector3.zero; 
        InitStack( );
        OBJ = this;
    }
    /// <summary> 得到一个Prefabs对象 </summary>
    public static GameObject CreateObject(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }

        StackObject[] arrStackObj = prefab.GetComponentsInChildren<StackObject>(true);

        GameObject go = null;
        allCount++;
        if (arrStackObj != null && arrStackObj.Length > 0)
        {
            go = GetStackObj(prefab, arrStackObj);
            if (go != null)
            {
                //集合中已经存在这个Prefab对象 
                stackCount++;
                return go;
            }
            newCount++;
            go = CreateNewObject(prefab);
            return go;
        }
        // Prefabs without any StackObject are instantiated plainly and never pooled.
        go = GameObject.Instantiate( prefab) ;
        return go;
    }

    private static GameObject GetStackObj(GameObject prefab, StackObject[] sts)
    {
        GameObject result = null;
        StackObject[] _sts = null;
        foreach (StackObject sto in sts)
        {
            StackObject.TYPE test = sto.GetStackType();
            var _l = List[test];
            foreach (GameObject ob in _l)
            {
                // Only inactive instances are candidates, and a match needs the instance's first
                // StackObject to point back at this prefab.
                if (!ob.gameObject.active)
                {
                    _sts = ob.GetComponentsInChildren<StackObject>(true);
                    
                    if (_sts.Length > 0 && _sts[0].GetStackObject() == prefab)
                    {
                        result = ob;
                        break;
                    }
                }
            }
            if (result != null) break;
        } 
        if (result != null)
        {
            // Components are paired with the prefab's by index, so both must list their
            // StackObjects in the same order and count. The instance is removed from each
            // component's type list and detached from the manager.
            for (int i = 0; i < _sts.Length; i++)
            {
                StackObject.TYPE type = _sts[i].GetStackType();
                List<GameObject> _list = List[type];
                _sts[i].SetData(sts[i]);
                _sts[i].Active();
                _list.Remove(result);
            }
            result.transform.parent = null;
        }
        return result;
    }

    private static GameObject CreateNewObject(GameObject prefab)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        StackObject[] sos = obj.GetComponentsInChildren<StackObject>(true);
        foreach (StackObject so in sos)
        {
            so.SetStackObject(prefab);
            so.SetCurrObject(obj);
        }
        return obj;
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitStack( )
    {
        List = new Dictionary<StackObject.TYPE, List<GameObject>>();
        // Creates one list per enum value from ENEMY through VERTIFY inclusive; any other type has
        // no key, and the dictionary indexer throws.
        for (StackObject.TYPE i = StackObject.TYPE.ENEMY; i < StackObject.TYPE.VERTIFY + 1 ; i++)
            List.Add(i, new List<GameObject>() );
    }

    /// <summary>
    /// 添加到池
    /// </summary>
    /// <param name="obj"></param>
    public static void AddToStack(StackObject obj )
    {
        // Does nothing until a manager has run Awake.
        if (OBJ == null) return;
        StackObject.TYPE type = obj.GetStackType();
        GameObject go = obj.GetCurrObject();
        List[type].Add(go  );
        go.transform.parent = OBJ.transform; 
    }

    /// <summary>
    /// 移除对象
    /// </summary>
    /// <param name="obj"></param>
    public static void RemoveFromStack(StackObject obj) 
    {
        StackObject.TYPE type = obj.GetStackType();
        List[type].Remove(obj.GetCurrObject());
    }
}
