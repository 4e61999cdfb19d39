using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses spawned copies per prefab: Unspawn deactivates a copy and Spawn hands out an inactive
/// one before instantiating another. Copies destroyed by a scene switch are dropped.
/// </summary>
public static class ObjectPoolManager
{
    static Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!_pools.TryGetValue(prefab, out List<GameObject> pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }

        pool.RemoveAll(item => item == null);

        GameObject obj = pool.Find(item => !item.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation);
            pool.Add(obj);
        }

        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Unspawn(GameObject obj)
    {
        // Pooled copies stay in their list, so deactivating is all that returns them.
        obj.SetActive(false);
    }
}
