using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one ObjectPool per prefab. Objects made from a pooled prefab go back to their pool on
/// Recycle; a prefab without a pool is simply instantiated.
/// </summary>
public class ObjectPoolManager : SolvaraMonoSingleton<ObjectPoolManager>
{
    Dictionary<GameObject, ObjectPool> _pools = new Dictionary<GameObject, ObjectPool>();
    Dictionary<GameObject, ObjectPool> _poolOfObj = new Dictionary<GameObject, ObjectPool>();

    public static void CreatePool(GameObject prefab, int numberToInitialise)
    {
        ObjectPool pool;
        if (Instance._pools.TryGetValue(prefab, out pool))
        {
            pool.AddPool(numberToInitialise);
            return;
        }

        pool = new ObjectPool() { prefab = prefab, numberToInitialise = numberToInitialise };
        pool.Initialise(Instance);
        Instance._pools[prefab] = pool;
    }

    public static GameObject InstantiateGO(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ObjectPool pool;
        if (!Instance._pools.TryGetValue(prefab, out pool))
            return (GameObject)Instantiate(prefab, position, rotation);

        GameObject obj = pool.InstantiateFromPool(position, rotation);
        Instance._poolOfObj[obj] = pool;
        return obj;
    }

    /// <summary>
    /// Takes an object back into the pool it came from; one that came from no pool is destroyed.
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        ObjectPool pool;
        if (Instance._poolOfObj.TryGetValue(obj, out pool))
            pool.RecycleToPool(obj);
        else
            Destroy(obj);
    }
}

public interface IExtraPoolingProcedures
{
    void OnObjPoolInstantiate();
    void OnObjPoolRecycle();
}
