// Stands in for PathologicalGames' PoolManager (the object-pooling plug-in): PoolManager.Pools
// maps pool names to SpawnPools; a SpawnPool holds named prefabs and hands out copies, reusing
// despawned ones before it instantiates new ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	/// <summary>
	/// The pool's own transform is the group its instances live under. The host registers the
	/// prefabs with AddPrefab (the inspector's prefab list in the engine).
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = string.Empty;
		public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		readonly List<Transform> spawned = new List<Transform>();
		readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
		readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
		int totalCount;

		public Transform group { get { return transform; } }

		/// <summary>Registers under poolName, or the object's name without "Pool" when none is set.</summary>
		protected void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = name.Replace("Pool", "");
			PoolManager.Pools[poolName] = this;
		}

		protected void OnDestroy()
		{
			SpawnPool p;
			if (PoolManager.Pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.Remove(poolName);
		}

		public void AddPrefab(Transform prefab)
		{
			prefabs[prefab.name] = prefab;
		}

		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabs[prefabName]);
		}

		/// <summary>
		/// A despawned copy of the prefab comes back first; else a new copy named prefab name plus
		/// a running number ("pfbTagItem001"). It is put under the pool, activated and sent OnSpawned.
		/// </summary>
		public Transform Spawn(Transform prefab)
		{
			if (!prefabs.ContainsKey(prefab.name)) AddPrefab(prefab);
			List<Transform> free;
			Transform inst = null;
			if (despawned.TryGetValue(prefab.name, out free) && free.Count > 0)
			{
				inst = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				GameObject go = Object.Instantiate(prefab.gameObject) as GameObject;
				go.name = prefab.name + (++totalCount).ToString("000");
				inst = go.transform;
				prefabOf[inst] = prefab.name;
			}
			inst.parent = group;
			inst.localPosition = Vector3.zero;
			inst.localRotation = Quaternion.identity;
			inst.localScale = prefab.localScale;
			inst.gameObject.SetActive(true);
			spawned.Add(inst);
			inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		/// <summary>Sends OnDespawned, then deactivates the instance and puts it back under the pool for reuse.</summary>
		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance)) return;
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.parent = group;
			string key = prefabOf[instance];
			if (!despawned.ContainsKey(key)) despawned[key] = new List<Transform>();
			despawned[key].Add(instance);
		}

		public void DespawnAll()
		{
			foreach (Transform t in spawned.ToArray()) Despawn(t);
		}
	}
}
