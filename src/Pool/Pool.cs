/*
 * Keeps reusable objects of one reference type in a single list, where the first Count entries are
 * handed out and the rest sit idle. Acquire takes the first idle entry and grows the list by the
 * increment when none is idle, while Release swaps a returned object to the boundary. The caller's
 * awake, sleep and destroy callbacks run as objects change state, and DecCapacity, Compaction and
 * ClearPool shrink or empty the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pool
{
    /// <summary>
    ///     메모리 Pool 관리를 위한 클래스
    ///     Mobile environment for memory efficiency 
    /// </summary>
    public class Pool<T> where T : class
    {
        private readonly Func<T>             _ctor;
        private readonly Action<T>           _onDestroy;
        private readonly Action<T>           _onAwake;
        private readonly Action<T>           _onSleep;
        private readonly int                 _incCount;
        private          int                 _dbgMaxAlloc;
        
        private readonly List<T>             _poolObjects;
        
        public int  Capacity => _poolObjects?.Count ?? 0;               // 풀의 크기 
        public int  Count     { get; private set; }                     // 사용중인 객체 갯수 
        public int  DbgIncCnt => _incCount;

        public override string ToString() { return $"Max:{_dbgMaxAlloc} Cur:{Count}/{Capacity}"; }

        public Pool(int initCount, int incCount, Func<T> ctor, Action<T> destroy = null, Action<T> awake = null, Action<T> sleep = null)
        {
            // With no factory the constructor logs and returns before any field is assigned, so
            // the list stays null and Capacity reports 0.
            if (ctor == null)
            {
                Debug.LogWarning("Pool:: ctor is null!");
                return;
            }

            Action<T> nullAction = o => {};
            
            _ctor = ctor;
            _onDestroy = destroy ?? nullAction;
            _onAwake = awake ?? nullAction;
            _onSleep = sleep ?? nullAction;

            _poolObjects = new List<T>();
            
            Count = 0;
            _dbgMaxAlloc    = 0;
            // Clamped to at least 1 so a full pool always tries to add an object on Acquire, even
            // when incCount is zero or negative.
            _incCount = Mathf.Max(1, incCount);

            IncCapacity(initCount);
        }
        
        public bool IsFull()
        {
            return Count >= Capacity;
        }

        public T Acquire()
        {
            if (IsFull())
            {
                IncCapacity(_incCount);
            }

            // Index Count holds the first idle object, since every index below Count is in use.
            var item = _poolObjects[Count];   
            if (item == null)
                Debug.LogError($"Pool:: Acquire pool item is null. {typeof(T).Name} {Count}/{Capacity}");
            Count++;
    
            _onAwake(item);

            return item;
        }

        public void Release(T tobj)
        {
            if (tobj == null)
            {
                Debug.LogError($"Pool:: retrun object - {typeof(T).Name} is null!");
                return;
            }

            var idx = _poolObjects.IndexOf(tobj);
            if (idx < 0)
            {
                Debug.LogError($"Pool:: retrun object - {typeof(T).Name} is not found!");
                return;
            }
            
            // Swapping with the last in-use slot keeps the in-use range contiguous; with Count 3,
            // releasing the object at index 0 moves the one at index 2 into slot 0 and the
            // released one to slot 2, then Count becomes 2.
            if (idx < Count)            // Acquire되었던 오브젝트라면
            {
                _onSleep(tobj);
                var swapIdx = Count - 1;
                swap_objects(swapIdx, idx);
                Count--;
            }
            else
                Debug.LogError($"Pool:: Already released. {typeof(T).Name}:  Idx:{idx}  Cnt:{Count}/{Capacity}");
        }
        
        public void IncCapacity(int increment)
        {
            for (var i = 0; i < increment; ++i)
            {
                var newObj = _ctor();
                // Growth stops at the first null, so fewer than increment objects may be added.
                if (newObj == null)
                {
                    Debug.LogError($"Pool:: Casting error! {typeof(T).Name} {Count}/{Capacity}");
                    return;
                }
                
                _poolObjects.Add(newObj);
                _dbgMaxAlloc = Mathf.Max(_poolObjects.Count, _dbgMaxAlloc);
                _onSleep(newObj);
            }
        }

        public void DecCapacity(int decrement)
        {
            // Never starts below Count, so in-use objects are kept: with Count 2 and Capacity 10,
            // decrement 5 removes indices 5 to 9, while decrement 20 removes only 2 to 9.
            var decStartIdx  = Mathf.Max(Count, Capacity - decrement);

            for (var i = decStartIdx; i < Capacity; ++i)
                _onDestroy(_poolObjects[i]);
    
            _poolObjects.RemoveRange(decStartIdx, Capacity - decStartIdx);
        }
        
        public void Compaction()
        {
            // Passing the full capacity makes the start index equal Count, dropping every idle
            // object.
            DecCapacity(Capacity);
        }

        public void ClearPool(Action<T> onClear = null)
        {
            for (var i = 0; i < Capacity; ++i)
            {
                var obj = _poolObjects[i];

                // Objects still in use get the sleep callback before destroy, as a release would
                // give them.
                if (i < Count)
                    _onSleep(obj);
                
                _onDestroy(obj);
                if (onClear != null)
                    onClear(obj);
            }
            _poolObjects.Clear();
            Count = 0;
        }

        private void swap_objects(int index1, int index2)
        {
            var tmp = _poolObjects[index1];
            _poolObjects[index1] = _poolObjects[index2];
            _poolObjects[index2] = tmp;
        }
    }
}
