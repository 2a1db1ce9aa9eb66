using UnityEngine;

/// <summary>
/// Marks a pooled part of a StackManager object: it remembers the prefab the object was made from
/// and the object itself, goes back to the pool when the object is deactivated and leaves it when
/// destroyed.
/// </summary>
public class StackObject : MonoBehaviour
{
    public enum TYPE
    {
        ENEMY = 0,
        VERTIFY = 1
    }

    [SerializeField]
    private TYPE stack_type = TYPE.ENEMY;
    private GameObject stack_object;
    private GameObject curr_object;

    public TYPE GetStackType()
    {
        return stack_type;
    }

    public GameObject GetStackObject()
    {
        return stack_object;
    }

    public void SetStackObject(GameObject prefab)
    {
        stack_object = prefab;
    }

    public GameObject GetCurrObject()
    {
        return curr_object;
    }

    public void SetCurrObject(GameObject obj)
    {
        curr_object = obj;
    }

    /// <summary>
    /// Takes over the pool type of the same part on the prefab being spawned.
    /// </summary>
    public void SetData(StackObject prefab_part)
    {
        stack_type = prefab_part.stack_type;
    }

    public void Active()
    {
        curr_object.SetActive(true);
    }

    void OnDisable()
    {
        if (curr_object != null)
            StackManager.AddToStack(this);
    }

    void OnDestroy()
    {
        if (curr_object != null)
            StackManager.RemoveFromStack(this);
    }
}
