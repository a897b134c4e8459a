using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of traffic vehicles. Spawn hands back an inactive copy of the prefab when there is one,
/// placed and switched on (so its OnEnable runs again), else a new copy; Destroy switches it off
/// for later use.
/// </summary>
public static class Spawner {

	private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
		List<GameObject> pool;
		if(!pools.TryGetValue(prefab, out pool)) {
			pool = new List<GameObject>();
			pools[prefab] = pool;
		}
		// Copies lost with their scene are dropped.
		pool.RemoveAll(copy => copy == null);
		foreach(GameObject copy in pool) {
			if(!copy.activeSelf) {
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				copy.SetActive(true);
				return copy;
			}
		}
		GameObject created = Object.Instantiate(prefab, position, rotation) as GameObject;
		pool.Add(created);
		return created;
	}

	public static void Destroy(GameObject vehicle) {
		vehicle.SetActive(false);
	}
}
