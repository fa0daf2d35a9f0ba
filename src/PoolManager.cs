using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named pool of prefabs in the scene. Each pool registers itself in Pools when it wakes, so scripts
/// reach it as PoolManager.Pools["Tiles"].
/// </summary>
public class PoolManager : MonoBehaviour
{
	public static readonly Dictionary<string, PoolManager> Pools = new Dictionary<string, PoolManager>();

	public string poolName;
	public List<GameObject> prefabs = new List<GameObject>();

	// Instances waiting to be despawned, each with the time it goes.
	private List<PoolTimeObject> despawns = new List<PoolTimeObject>();

	void Awake()
	{
		Pools[poolName] = this;
	}

	void OnDestroy()
	{
		if (Pools.ContainsKey(poolName) && Pools[poolName] == this)
			Pools.Remove(poolName);
	}

	public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
	{
		return Spawn(prefabs.Find(item => item.name == prefabName), pos, rot).transform;
	}

	public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		GameObject instance = Instantiate(prefab, pos, rot);
		instance.name = prefab.name;
		instance.transform.SetParent(transform);
		return instance;
	}

	public void Despawn(GameObject instance, float seconds)
	{
		despawns.Add(new PoolTimeObject { instance = instance, time = Time.time + seconds });
	}

	void Update()
	{
		for (int i = despawns.Count - 1; i >= 0; i--) {
			if (despawns[i].time <= Time.time) {
				Destroy(despawns[i].instance);
				despawns.RemoveAt(i);
			}
		}
	}
}
