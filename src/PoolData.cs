/*
 * Defines the JSON records ObjectPool saves and loads, and the per-asset pool itself. PoolData
 * keeps all instances in one list: the first Count entries are handed out and the rest are idle.
 * Acquire takes the entry at Count, and Release swaps the returned object into the last active
 * slot and then lowers Count. AssetMaxCount tracks the largest list size reached, and ReSize
 * measures growth against it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PoolJsonData
{
    public string Name;
    public string Path;
    public int MaxCount;
}

[Serializable]
public class ObjectPoolJsonData
{
    public List<PoolJsonData> JsonData;
}

public class PoolData
{
    public bool FromResourceFolder = true;

    public string AssetName;
    public string AssetPath;
    /// <summary>
    /// Only ever rises; Clear does not reset it.
    /// </summary>
    public int AssetMaxCount;

    private readonly List<GameObject> _poolObjects = new List<GameObject>();
    private GameObject _resourceObj;

    /// <summary>
    /// Number of active objects; they always occupy indices below Count.
    /// </summary>
    public int Count { get; private set; }

    public int  Capacity
    {
        get => _poolObjects?.Count ?? 0;
    }

    public void Clear()
    {
        _resourceObj = null;
        _poolObjects.Clear();
        Count = 0;
    }

    public GameObject[] PreLoad(string path, int count)
    {
        GameObject[] newObjs = null;

        // Once a source object exists, a repeat PreLoad only tops the pool up through ReSize.
        if (_resourceObj == null)
        {
            _resourceObj = Resources.Load(path) as GameObject;

            if (_resourceObj != null)
            {
                newObjs = new GameObject[count];
                for (var i = 0; i < count; i++)
                {
                    newObjs[i] = UnityEngine.Object.Instantiate(_resourceObj);
                    newObjs[i].name = _resourceObj.name;
                    newObjs[i].SetActive(false);
                    newObjs[i].transform.SetParent(ObjectPool.Instance.transform);
                    _poolObjects.Add(newObjs[i]);
                }

                CalcMaxCount();
            }
            else
            {
                // A failed load returns null and leaves the pool with no source object.
                Debug.LogError($"ObjectPool : Load failed. : {path}");
            }
        }
        else
        {
            newObjs = ReSize(count);
        }

        return newObjs;
    }

    public GameObject[] PreLoadPrefab(GameObject prefabObj, int count)
    {
        _resourceObj = prefabObj;

        var newObjs = new GameObject[count];
        for (var i = 0; i < count; i++)
        {
            newObjs[i] = UnityEngine.Object.Instantiate(prefabObj);
            newObjs[i].name = prefabObj.name;
            newObjs[i].SetActive(false);
            newObjs[i].transform.SetParent(ObjectPool.Instance.transform);
            _poolObjects.Add(newObjs[i]);
        }

        CalcMaxCount();

        return newObjs;
    }

    /// <summary>
    /// Grows only beyond the recorded peak. With AssetMaxCount 5, ReSize(8) makes 3 inactive clones
    /// and ReSize(4) returns null. Without a source object nothing is created.
    /// </summary>
    public GameObject[] ReSize(int count)
    {
        if (count <= AssetMaxCount) return null;

        GameObject[] newObjs = null;
        if (_resourceObj != null)
        {
            var lastCount = count - AssetMaxCount;

            newObjs = new GameObject[lastCount];
            for (var i = 0; i < lastCount; i++)
            {
                newObjs[i] = UnityEngine.Object.Instantiate(_resourceObj);
                newObjs[i].name = _resourceObj.name;
                newObjs[i].SetActive(false);
                newObjs[i].transform.parent = ObjectPool.Instance.transform;
                _poolObjects.Add(newObjs[i]);
            }
        }

        CalcMaxCount();

        return newObjs;
    }

    public GameObject Acquire()
    {
        if (IsFull())
        {
            // The clone added here comes from IncCapacity, so it is neither deactivated nor
            // parented under the pool before being handed out.
            IncCapacity(1);
        }

        // Index Count is the first idle slot.
        var poolObj = _poolObjects[Count];
        
        if (poolObj == null)
        {
            Debug.LogError($"Pool:: Acquire pool item is null. {Count}/{Capacity}");
        }
        
        poolObj.SetActive(true);
        ++Count;

        return poolObj;
    }

    public void Release(GameObject obj)
    {
        var index = _poolObjects.IndexOf(obj);

        if (index < 0)
        {
            Debug.LogError($"Pool:: retrun object - {obj.name} is not found!");
            return;
        }

        // Indices at or beyond Count are idle, so such an object was already returned.
        if (index < Count)
        {
            obj.SetActive(false);

            if (ObjectPool.Instance != null)
            {
                obj.transform.parent = ObjectPool.Instance.transform;
            }

            // For example, with Count 3, releasing index 0 swaps slots 2 and 0, so once Count
            // drops to 2 the active block is still 0 and 1.
            var lastIndex = Count - 1;
            swap_objects(lastIndex, index);
            --Count;
        }
        else
        {
            Debug.LogError($"Pool:: Already released. {obj.name}:  Idx:{index}  Cnt:{Count}/{Capacity}");
        }
    }

    /// <summary>
    /// Appends clones after the idle block and needs a source object set earlier by PreLoad or
    /// PreLoadPrefab; each addition also updates the peak.
    /// </summary>
    public void IncCapacity(int increment)
    {
        for (var i = 0; i < increment; ++i)
        {
            var newObj = UnityEngine.Object.Instantiate(_resourceObj);
            newObj.name = _resourceObj.name;
            _poolObjects.Add(newObj);

            CalcMaxCount ();
        }
    }

    public bool IsFull() { return (Count >= Capacity); }
    
    private void CalcMaxCount()
    {
        int newCount = _poolObjects.Count;
        if (AssetMaxCount < newCount)
        {
            AssetMaxCount = newCount;
        }
    }
    
    private void swap_objects(int index1, int index2)
    {
        var item = _poolObjects[index1];
        _poolObjects[index1] = _poolObjects[index2];
        _poolObjects[index2] = item;
    }
}
