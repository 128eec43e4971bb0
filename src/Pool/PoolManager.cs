/*
 * Keeps one PoolContainer per element type in a static dictionary, and a Pool per group name
 * inside each container. Callers register a group with Regist, then Acquire and Release by name.
 * The overloads without a name use the type's simple name, so they work only if a group was
 * registered under that name. Clearing goes through OnClear, which destroys Unity objects after
 * the pool's own destroy callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pool
{
	
	public static class PoolManager
	{
		private static readonly Dictionary<Type, IContainer> Containers = new Dictionary<Type, IContainer>();
		private static          Transform                    _poolRoot  = null;

		public static Transform PoolRoot
		{
			get
			{
				// The root transform is cached after first use; a scene object named PoolContainer
				// is reused if found, otherwise one is created and marked static.
				if (null != _poolRoot)
					return _poolRoot;

				var poolRootGO = GameObject.Find("PoolContainer");
				if (null == poolRootGO)
					poolRootGO = new GameObject("PoolContainer") {isStatic = true};

				_poolRoot = poolRootGO.transform;
				return _poolRoot;
			}
		}

		public static PoolContainer<T> Get<T>() where T : class, new()
		{
			IContainer c;
			// Entries are added only below under typeof(T), so the stored value is always a
			// PoolContainer<T> and the cast does not yield null.
			if (Containers.TryGetValue(typeof(T), out c))
				return c as PoolContainer<T>;

			var cont = new PoolContainer<T>();
			Containers.Add(typeof(T), cont);
			return cont;
		}

		public static void Clear<T>(string groupName)
		{
			IContainer c;
			if (!Containers.TryGetValue(typeof(T), out c))
				return;

			c.Clear(groupName);
		}

		public static void AllClear()
		{
			foreach (var kv in Containers) kv.Value.AllClear();
		}

		public static void AllCompaction()
		{
			foreach (var kv in Containers) kv.Value.AllCompaction();
		}
	}

	public class PoolContainer<T> : IContainer where T : class
	{
		private readonly Dictionary<string, Pool<T>> _poolDic = new Dictionary<string, Pool<T>>();

		public bool ContainsPool(string groupName) { return _poolDic.ContainsKey(groupName); }
            
		public void Regist(string groupName, int iniCnt, int incCnt, Func<T> creator, Action<T> acquire=null, Action<T> release = null, Action<T> destroy = null)
		{
			if (_poolDic.ContainsKey(groupName))
			{
				Debug.LogError($"PoolContainer:: Regist duplicated ID : {groupName}");
				return;
			}
                
			Debug.Log($"PoolContainer:: REGIST --- {groupName}");
			// Regist's acquire and release callbacks become the pool's awake and sleep callbacks,
			// following the Pool constructor's parameter order.
			_poolDic[groupName] = new Pool<T>(iniCnt, incCnt, creator, destroy, acquire, release);
		}

		public T Acquire()
		{
			return Acquire(typeof(T).Name);
		}
            
		public T Acquire(string groupName)
		{
			if (!_poolDic.ContainsKey(groupName))
			{
				Debug.LogError($"PoolContainer:: Need regist. Key:{groupName}");
				return null;
			}
            
			var obj = _poolDic[groupName].Acquire();
			if (null != obj)
				return obj;

			Debug.LogError($"PoolContainer:: Acquire return null. Key:{groupName}");
			return null;
		}

		public int GetUseCount(string groupName)
		{
			// There is no registration check here, so an unknown group makes the dictionary
			// indexer throw KeyNotFoundException.
			return _poolDic[groupName].Count;
		}

		public void Release(T obj)
		{
			Release(typeof(T).Name, obj);
		}
		
		public void Release(string groupName, T obj)
		{
			if (string.IsNullOrEmpty(groupName))
			{
				Debug.LogError($"[{Time.frameCount}]PoolContainer:: Invalid Key : \"{groupName}\"");
				return;
			}
			if (!_poolDic.ContainsKey(groupName))
			{
				Debug.LogError($"[{Time.frameCount}]PoolContainer:: Need regist. Key:{groupName}");
				return;
			}

			var pool = _poolDic[groupName];
			if (null == pool || null == obj)
			{
				Debug.LogError($"[{Time.frameCount}]PoolContainer:: Release null obj. Key:{groupName}");
				return;
			}
			
			pool.Release(obj);
		}

		public void Clear(string groupName)
		{
			if (_poolDic.ContainsKey(groupName))
				_poolDic[groupName].ClearPool(OnClear);
		}

		public void AllClear()
		{
			foreach (var kv in _poolDic)
				kv.Value.ClearPool(OnClear);
		}

		public void AllCompaction()
		{
			foreach (var kv in _poolDic)
				kv.Value.Compaction();
		}

		private static void OnClear( T o )
		{
			// GameObjects are deactivated and detached before Destroy; other Unity objects are
			// only destroyed, and plain objects are left alone.
			if (o is GameObject)
			{
				GameObject go = o as GameObject;
				go.SetActive(false);
				go.transform.parent = null;
				UnityEngine.Object.Destroy(go);
				return;
			}

			var obj = o as UnityEngine.Object;
			if (null == obj)
				return;

			UnityEngine.Object.Destroy(obj);
		}

		public void Destroy(string groupName)
		{
			Debug.LogWarning($"[{Time.frameCount}]PoolContainer.Destroy({groupName})");

			if (!_poolDic.ContainsKey(groupName))
				return;

			// Clearing runs the callbacks and OnClear for every object before the group's entry is
			// removed.
			Clear(groupName);
			_poolDic.Remove(groupName);
		}
	}
}
