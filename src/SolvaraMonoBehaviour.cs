using UnityEngine;

/// <summary>
/// Common base of the game's behaviours.
/// </summary>
public class SolvaraMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// The scene's T, or, when there is none, a new object with a T attached.
    /// </summary>
    protected static T FindOrCreate<T>() where T : Component
    {
        T found = FindObjectOfType(typeof(T)) as T;
        if (!found)
            found = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
        return found;
    }
}

// T is type of class to derived from
public abstract class SolvaraMonoSingleton<T> : SolvaraMonoBehaviour where T : SolvaraMonoSingleton<T>
{
    // static instance
    protected static T _instance;

    // static instance
    public static T Instance
    {
        get
        {
            // instance required for the first time, search for it or make it
            if (!_instance)
                _instance = FindOrCreate<T>();

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (!_instance)
            _instance = this as T;
    }
}
