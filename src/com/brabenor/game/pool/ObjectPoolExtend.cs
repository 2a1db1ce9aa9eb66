/*
 * Pools instances of a prefab's T component: the inner ObjectPool calls OnCreate to instantiate
 * the prefab under the parent, and calls the three lifecycle hooks, which pass the object and a
 * PoolFunctionType to the optional callback. Spawn, Recycle, RecycleAll and OnDestroyPool forward
 * to that pool.
 */
using System;
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.game.pool
{
	/// <summary>
	/// 特效对象池拓展.
	/// </summary>
	[Serializable]
	internal class ObjectPoolExtend<T>
	{
		private ObjectPool<T> pool;
		private Transform  parent;
		private GameObject prefeb;

		private int depth;

		private Action<PoolFunctionType, T> fun = null;

		public ObjectPoolExtend(int size, int size_max, Transform parent, GameObject prefeb, Action<PoolFunctionType, T> fun)
		{
			this.fun = fun;
			this.parent = parent;
			this.prefeb = prefeb;
			pool = new ObjectPool<T>(size, size_max, OnCreate, OnActive, OnDeactive, OnDestroy);
		}

		private T OnCreate()
		{
			GameObject obj = GameObject.Instantiate(prefeb) as GameObject;

			// Setting position to zero and scale to one after parenting places each instance at
			// the parent's origin at unit scale.
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			var item = obj.GetComponent<T>();
			return item;
		}

		private void OnDestroy(T effect)
		{
			// Each hook does nothing for a null object, which GetComponent gives when the prefab
			// lacks T, or when there is no callback.
			if (effect == null) return;
			if (fun != null)
				fun(PoolFunctionType.Destroy, effect);
		}

		private void OnActive(T effect)
		{
			if (effect == null) return;
			if (fun != null)
				fun(PoolFunctionType.Active, effect);
		}

		private void OnDeactive(T effect)
		{
			if (effect == null) return;
			if (fun != null)
				fun(PoolFunctionType.Deactive, effect);
		}

		public void Recycle(T effect)
		{
			pool.Recycle(effect);
		}

		public T Spawn()
		{
			return pool.Spawn();
		}

		public void OnDestroyPool()
		{
			pool.DestroyPool();
		}

		/// <summary>
		/// 回收全部对象
		/// </summary>
		public void RecycleAll()
		{
			pool.RecycleAll();
		}
	}
}
