using System.Collections.Generic;

namespace com.brabenor.tool
{
    /// <summary>
    /// 对象池: keeps idle instances for reuse. size are created up front; at most size_max idle ones
    /// are kept, a recycled one beyond that is destroyed.
    /// </summary>
    public class ObjectPool<T>
    {
        public delegate T OnCreate();
        public delegate void OnActive(T obj);
        public delegate void OnDeactive(T obj);
        public delegate void OnDestroy(T obj);

        private int size_max;
        private OnCreate on_create;
        private OnActive on_active;
        private OnDeactive on_deactive;
        private OnDestroy on_destroy;
        private Stack<T> idle = new Stack<T>();
        private List<T> used = new List<T>();

        public ObjectPool(int size, int size_max, OnCreate on_create, OnActive on_active, OnDeactive on_deactive, OnDestroy on_destroy)
        {
            this.size_max = size_max;
            this.on_create = on_create;
            this.on_active = on_active;
            this.on_deactive = on_deactive;
            this.on_destroy = on_destroy;
            for (int i = 0; i < size; i++)
            {
                T obj = on_create();
                on_deactive(obj);
                idle.Push(obj);
            }
        }

        public T Spawn()
        {
            T obj = idle.Count > 0 ? idle.Pop() : on_create();
            on_active(obj);
            used.Add(obj);
            return obj;
        }

        public void Recycle(T obj)
        {
            used.Remove(obj);
            on_deactive(obj);
            if (idle.Count < size_max)
                idle.Push(obj);
            else
                on_destroy(obj);
        }

        public void RecycleAll()
        {
            T[] objs = used.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                Recycle(objs[i]);
            }
        }

        public void DestroyPool()
        {
            foreach (T obj in used)
                on_destroy(obj);
            foreach (T obj in idle)
                on_destroy(obj);
            used.Clear();
            idle.Clear();
        }
    }
}
