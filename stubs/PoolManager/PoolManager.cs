// A small replacement of the PoolManager library, written for this project from its callers:
// pools of reusable instances, found by name.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

// Registers itself under its object's name when it wakes. Spawn reuses a despawned instance of the
// prefab or makes a new one, places and activates it and sends it OnSpawned; Despawn sends
// OnDespawned and deactivates it.
public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
{
    readonly List<Transform> spawned = new List<Transform>();
    readonly Dictionary<Transform, Stack<Transform>> idle = new Dictionary<Transform, Stack<Transform>>();
    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

    void Awake()
    {
        PoolManager.Pools[gameObject.name] = this;
    }

    void OnDestroy()
    {
        SpawnPool registered;
        if (PoolManager.Pools.TryGetValue(gameObject.name, out registered) && registered == this)
            PoolManager.Pools.Remove(gameObject.name);
    }

    public Transform Spawn(Transform prefab)
    {
        return Spawn(prefab, prefab.position, prefab.rotation);
    }

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        Stack<Transform> free;
        Transform inst = null;
        if (idle.TryGetValue(prefab, out free))
            while (free.Count > 0 && !inst)
                inst = free.Pop();
        if (inst)
        {
            inst.position = pos;
            inst.rotation = rot;
        }
        else
        {
            inst = (Transform)Instantiate(prefab, pos, rot);
            prefabOf[inst] = prefab;
        }
        spawned.RemoveAll(t => !t);
        spawned.Add(inst);
        inst.gameObject.SetActiveRecursively(true);
        inst.gameObject.BroadcastMessage("OnSpawned");
        return inst;
    }

    // An emitter goes back to the pool once its particles are gone.
    public ParticleEmitter Spawn(ParticleEmitter prefab, Vector3 pos, Quaternion rot)
    {
        ParticleEmitter emitter = Spawn(prefab.transform, pos, rot).GetComponent<ParticleEmitter>();
        StartCoroutine(DespawnWhenDone(emitter));
        return emitter;
    }

    IEnumerator DespawnWhenDone(ParticleEmitter emitter)
    {
        do { yield return null; } while (emitter && emitter.particleCount > 0);
        if (emitter) Despawn(emitter.transform);
    }

    public void Despawn(Transform instance)
    {
        if (!spawned.Remove(instance)) return;
        instance.gameObject.BroadcastMessage("OnDespawned");
        instance.gameObject.SetActiveRecursively(false);
        Stack<Transform> free;
        if (!idle.TryGetValue(prefabOf[instance], out free)) idle[prefabOf[instance]] = free = new Stack<Transform>();
        free.Push(instance);
    }

    public IEnumerator<Transform> GetEnumerator()
    {
        return new List<Transform>(spawned).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
