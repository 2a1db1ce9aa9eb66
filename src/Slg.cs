using UnityEngine;

/// <summary>
/// Single instance of a component, created on first use on its own object that survives scene loads.
/// </summary>
public class Slg<T> where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}
