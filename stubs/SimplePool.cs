// Replacement of the object pool script the game calls, written from its callers: one pool a
// prefab, so despawned objects are used again instead of made anew.
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
    static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    internal static void Reset()
    {
        pools.Clear();
        prefabOf.Clear();
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!pools.TryGetValue(prefab, out Stack<GameObject> pool))
            pools[prefab] = pool = new Stack<GameObject>();
        GameObject obj = null;
        // A scene reload destroys pooled objects, so those are passed over.
        while (obj == null && pool.Count > 0)
            obj = pool.Pop();
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            prefabOf[obj] = prefab;
        }
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// An object that no pool made is destroyed.
    /// </summary>
    public static void Despawn(GameObject obj)
    {
        if (prefabOf.TryGetValue(obj, out GameObject prefab))
        {
            obj.SetActive(false);
            pools[prefab].Push(obj);
        }
        else
            Object.Destroy(obj);
    }
}
