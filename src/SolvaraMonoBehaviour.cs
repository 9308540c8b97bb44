using UnityEngine;

/// <summary>
/// Common base of the game's behaviours.
/// </summary>
public class SolvaraMonoBehaviour : MonoBehaviour
{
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
            // instance required for the first time, search for it
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                // not found?, so make a new object with 'this' type attached
                if (!_instance)
                    _instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (!_instance)
            _instance = this as T;
    }
}
