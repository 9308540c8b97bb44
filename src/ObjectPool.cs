using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// This script is used by the ObjectPoolManager singleton.
// It is not designed to work on a gameobject, but controlled
// through the ObjectPoolManager.

[System.Serializable]
public class ObjectPool 
{
	// the prefab to pool
	public GameObject prefab;
	// start number of objects to pool
	public int numberToInitialise;
	
	/// <summary>
	/// First in, first out, so recycled objects are reused oldest first. The queue is created only
	/// in Initialise, so every other member needs Initialise to have run.
	/// </summary>
	Queue<GameObject> pool;
	
	ObjectPoolManager poolManager;
	
	public void Initialise(ObjectPoolManager poolManager) 
	{
		// pool to store objects
		pool = new Queue<GameObject>();
		// Kept so AddPool and RecycleToPool can parent objects under the manager.
		this.poolManager = poolManager;
		
		// instantiate prefabs to game world
		for (int i=0; i < numberToInitialise; ++i) 
		{
			// instantiate gameobject
			GameObject obj = MonoBehaviour.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			// set it to inactive
			obj.SetActive(false);
			// child it to the poolmanager
			obj.transform.parent = poolManager.transform;
            
			// add it to the pool
			pool.Enqueue(obj);
		}
	}
	
	// in case you want to add an addition pool for extra functionality
	public void AddPool(int numberToInitialise)
	{
		// instantiate prefabs to game world
		for (int i=0; i < numberToInitialise; ++i) 
		{
			// instantiate gameobject
			GameObject obj = MonoBehaviour.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			// set it to inactive
			obj.SetActive(false);
			// child it to the poolmanager
			obj.transform.parent = poolManager.transform;
            
			// add it to the pool
			pool.Enqueue(obj);
		}
	}
	
	/// <summary>
	/// Counts only objects waiting in the pool, not those handed out.
	/// </summary>
	public int Count
	{
		get
		{
			return pool.Count;
		}
	}
	
	public GameObject InstantiateFromPool(Vector3 position, Quaternion rotation) 
	{
		GameObject toInstantiate;

		// When the pool is empty a fresh instance is made instead. OnObjPoolInstantiate is not
		// called on it, and it joins the pool only once recycled.
		if (pool.Count > 0) 
		{
			// get an object
			toInstantiate = pool.Dequeue();
			// set it to active
			toInstantiate.SetActive(true);

            // Hooks run after activation but before the object leaves the manager and moves, so
            // they still see its old parent and position.
            Component[] components = toInstantiate.GetComponentsInChildren<Component>();
            for (int i = 0; i < components.Length; ++i )
            {
                if (components[i] is IExtraPoolingProcedures)
                {
                    ((IExtraPoolingProcedures)components[i]).OnObjPoolInstantiate();
                }
            }

			// unchild it from the poolmanager
			toInstantiate.transform.parent = null;
			// move to the required position
			toInstantiate.transform.position = position;
			// set to the required rotation
			toInstantiate.transform.rotation = rotation;
		} 
		else 
		{
			// instantiate gameobject at position
			toInstantiate = MonoBehaviour.Instantiate(prefab, position, rotation) as GameObject;
		}
		
		return toInstantiate;
	}
	
	public void RecycleToPool(GameObject obj) 
	{
        // Stops one object from being queued twice and handed to two callers. Contains scans the
        // whole queue.
        if (pool.Contains(obj))
        {
            if (Application.isEditor)
                Debug.Log("No point recycling recycled obj" + obj.name);
        }
        else
        {
            // Hooks run while the object is still active, before it is disabled and moved back
            // under the manager.
            Component[] components = obj.GetComponentsInChildren<Component>();
            for (int i = 0; i < components.Length; ++i)
            {
                if (components[i] is IExtraPoolingProcedures)
                {
                    ((IExtraPoolingProcedures)components[i]).OnObjPoolRecycle();
                }
            }

            obj.SetActive(false);
            obj.transform.parent = poolManager.transform;
            pool.Enqueue(obj);
        }
	}
}
