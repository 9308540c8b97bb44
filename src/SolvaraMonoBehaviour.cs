/*
 * Lazily resolves a singleton: Instance returns the cached object, else the first active one of
 * its type, else a new GameObject named after the type with the component added. Awake caches the
 * first instance to wake and never replaces one.
 */
using UnityEngine;

public class SolvaraMonoBehaviour : MonoBehaviour
{
    protected static T FindOrCreate<T>() where T : Component
    {
        T found = FindObjectOfType(typeof(T)) as T;
        if (!found)
            found = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
        return found;
    }
}

public abstract class SolvaraMonoSingleton<T> : SolvaraMonoBehaviour where T : SolvaraMonoSingleton<T>
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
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
