/*
 * Reuses game objects per prefab. CreatePool sets up a prefab's pool, InstantiateGO takes an
 * object from it and records which pool it came from, and Recycle uses that record to return it.
 */
using UnityEngine;
using System.Collections.Generic;

// A prefab without a pool is simply instantiated; an object from no pool is destroyed on Recycle.
public class ObjectPoolManager : SolvaraMonoSingleton<ObjectPoolManager>
{
    Dictionary<GameObject, ObjectPool> _pools = new Dictionary<GameObject, ObjectPool>();
    /// <summary>
    /// Maps each object to its pool; Recycle leaves the entry in place.
    /// </summary>
    Dictionary<GameObject, ObjectPool> _poolOfObj = new Dictionary<GameObject, ObjectPool>();

    public static void CreatePool(GameObject prefab, int numberToInitialise)
    {
        ObjectPool pool;
        if (Instance._pools.TryGetValue(prefab, out pool))
        {
            // A second CreatePool for a prefab calls AddPool on the pool it already has instead of
            // making another.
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
