// Stand-in for the PoolManager pooling plug-in: a pool of named prefabs whose instances are reused
// once despawned, parented under the pool.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    /// <summary>The prefabs this pool spawns, by name.</summary>
    public readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    readonly List<KeyValuePair<string, Transform>> instances = new List<KeyValuePair<string, Transform>>();
    readonly HashSet<Transform> spawned = new HashSet<Transform>();

    /// <summary>A reused or new instance of the named prefab, or null when the pool has no such prefab.</summary>
    public Transform Spawn(string prefabName)
    {
        Transform instance = instances.Find(i => i.Key == prefabName && i.Value && !spawned.Contains(i.Value)).Value;
        if (instance == null)
        {
            if (!prefabs.TryGetValue(prefabName, out GameObject prefab))
            {
                Debug.LogError(name + " has no prefab " + prefabName);
                return null;
            }
            instance = Instantiate(prefab).transform;
            instances.Add(new KeyValuePair<string, Transform>(prefabName, instance));
        }
        instance.parent = transform;
        spawned.Add(instance);
        instance.gameObject.SetActive(true);
        return instance;
    }

    public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
    {
        Transform instance = Spawn(prefabName);
        if (instance != null) instance.position = pos;
        return instance;
    }

    public void Despawn(Transform instance)
    {
        if (!spawned.Remove(instance))
        {
            Debug.LogError(name + " did not spawn " + instance.name);
            return;
        }
        instance.gameObject.SetActive(false);
        instance.parent = transform;
    }

    public bool IsSpawned(Transform instance)
    {
        return spawned.Contains(instance);
    }
}
