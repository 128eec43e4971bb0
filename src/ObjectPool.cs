/*
 * Keeps one PoolData per asset name and hands out pooled instances that are activated on Acquire
 * and deactivated on Release. The key is the text after the last slash of a Resources path, or a
 * prefab's name. On Awake it becomes the static Instance and preloads every entry listed in a JSON
 * text asset under Resources/ObjectPool. On OnDestroy it writes each pool's name, path and peak
 * size to a text file under Application.dataPath, so the next run can preload the same counts.
 * Release finds an instance's pool by its name, which PoolData keeps equal to the key by renaming
 * clones.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Number of instances created when a path or prefab is first loaded without an explicit count.
    /// </summary>
    private const int DefaultBufferAmount = 1;

    public static ObjectPool Instance { get; private set; }

	public string LoadJsonFileName = "";
	public string SaveJsonFileName = "";
	public bool IsSaveJson = true;
	
	/// <summary>
	/// The key is only the file name, so two paths that end in the same name share one pool.
	/// </summary>
	private readonly Dictionary<string, PoolData> _poolDataByType = new Dictionary<string, PoolData >();

	void Awake()
	{
		Instance = this;
		Clear();
		LoadJson();
	}

	void OnDestroy()
	{
		SaveJson();
		Clear();
		Instance = null;
	}

	/// <summary>
	/// Drops each pool's references and counters; the instances already created are not destroyed
	/// here.
	/// </summary>
	public void Clear()
	{
		foreach (var pair in _poolDataByType)
		{
			pair.Value.Clear ();
		}
		_poolDataByType.Clear();
	}

	public void SaveJson()
	{
		// Nothing is written when saving is off or no pool was ever created, so an existing file
		// is left untouched.
		if (!IsSaveJson) return;
		if (_poolDataByType.Any() == false) return;

		var jsonData = new ObjectPoolJsonData
		{
			JsonData= new List<PoolJsonData>()
		};

		foreach (var pool in _poolDataByType)
		{
			// MaxCount is the largest size the pool reached, so the file records peak demand;
			// prefab pools have no AssetPath set.
			jsonData.JsonData.Add(new PoolJsonData{ Name = pool.Value.AssetName, Path = pool.Value.AssetPath, MaxCount = pool.Value.AssetMaxCount});
		}

		StringBuilder builder = new StringBuilder();
		builder.Append(Application.dataPath);
		builder.Append("/Resources/ObjectPool/");
		// For example, SaveJsonFileName "Level1" writes Level1.txt, and an empty name writes
		// Default.txt, the same name LoadJson reads when LoadJsonFileName is empty.
		if (SaveJsonFileName.Length == 0)
		{
			builder.Append("Default.txt");
		}
		else
		{
			builder.Append(SaveJsonFileName);
			builder.Append(".txt");
		}

		using (TextWriter writer = new StreamWriter(builder.ToString()))
		{
			writer.Write(JsonUtility.ToJson(jsonData));
			writer.Close();
		}
    }

    public void LoadJson()
    {
	    StringBuilder builder = new StringBuilder();
	    builder.Append("ObjectPool/");
	    builder.Append(LoadJsonFileName.Length == 0 ? "Default" : LoadJsonFileName);
	    
        // Resources.Load takes a path relative to a Resources folder and without an extension; a
        // missing or non-text asset skips preloading.
        if (!(Resources.Load(builder.ToString()) is TextAsset textAsset)) return;

        var jsonData = JsonUtility.FromJson<ObjectPoolJsonData> (textAsset.text);

        // Covers JSON that parses to nothing or has no list.
        if (jsonData?.JsonData == null) return;

        foreach (var item in jsonData.JsonData)
        {
            PreLoad(item.Path, item.MaxCount);
        }
    }

    /// <summary>
    /// An existing pool grows to count through ReSize, which returns null when its peak already
    /// reaches count. A new pool creates count inactive clones. The returned array holds only newly
    /// made objects.
    /// </summary>
    public GameObject[] PreLoad(string path, int count = DefaultBufferAmount)
    {
        GameObject[] newObjs = null;
        
        // With no slash, LastIndexOf gives -1, so the whole path becomes the name; "Fx/Hit" yields
        // "Hit".
        var lastIndex = path.LastIndexOf("/", System.StringComparison.Ordinal);
        var assetName = path.Substring(lastIndex + 1);

        var assetData = GetPoolData(assetName);
        if (assetData != null)
        {
	        newObjs = assetData.ReSize(count);
        }
        else
        {
	        assetData = CreatePoolData(assetName);
	        assetData.AssetName = assetName;
	        assetData.AssetPath = path;
	        newObjs = assetData.PreLoad(path, count);
        }
        
        return newObjs;
    }

    /// <summary>
    /// A new pool is preloaded with exactly count, then count objects are acquired. An existing
    /// pool that runs short grows one object at a time inside Acquire.
    /// </summary>
    public GameObject[] Load(string path, int count)
    {
	    var lastIndex = path.LastIndexOf("/", System.StringComparison.Ordinal);
	    var assetName = path.Substring(lastIndex + 1);

	    var assetData = GetPoolData(assetName);

	    if (assetData == null)
	    {
		    assetData = CreatePoolData(assetName);
		    assetData.AssetName = assetName;
		    assetData.AssetPath = path;
		    assetData.PreLoad(path, count);
	    }

	    var newObjs = new GameObject[count];
	    for (var i=0;i<count;++i)
	    {
		    newObjs[i] = assetData.Acquire();
	    }
		    
	    return newObjs;
    }

    public GameObject Load(string path)
    {
	    // An empty path yields null before any pool is created.
	    if (path.Length <= 0) return null;
	    
	    var lastIndex = path.LastIndexOf("/", System.StringComparison.Ordinal);
	    var assetName = path.Substring(lastIndex + 1);

	    var assetData = GetPoolData(assetName);

	    if (assetData == null)
	    {
		    assetData = CreatePoolData(assetName);
		    assetData.AssetName = assetName;
		    assetData.AssetPath = path;
		    assetData.PreLoad(path, DefaultBufferAmount);
	    }

	    return assetData.Acquire();
    }

	/// <summary>
	/// Same grow-or-create rule as PreLoad, but the pool is keyed by the prefab's name and marked
	/// as not coming from Resources.
	/// </summary>
	public GameObject[] PreLoadPrefab(GameObject prefabObj, int count)
	{
		if (prefabObj == null) return null;
        
		GameObject[] newObjs;
        
		var assetData = GetPoolData(prefabObj.name);
		if (assetData != null)
		{
			newObjs = assetData.ReSize(count);
		}
		else
		{
			assetData = CreatePoolData(prefabObj.name);
			assetData.AssetName = prefabObj.name;
			assetData.FromResourceFolder = false;
			newObjs = assetData.PreLoadPrefab(prefabObj, count);
		}
		return newObjs;
	}
	
	public GameObject[] LoadPrefab(GameObject prefabObj, int count)
	{
		if (prefabObj == null) return null;
        
		var assetData = GetPoolData(prefabObj.name);

		if (assetData == null)
		{
			assetData = CreatePoolData(prefabObj.name);
			assetData.AssetName = prefabObj.name;
			assetData.FromResourceFolder = false;
			assetData.PreLoadPrefab(prefabObj, count);
		}
        
		var newObjs = new GameObject[count];
		for (var i=0;i<count;++i)
		{
			newObjs[i] = assetData.Acquire();
		}
        
		return newObjs;
	}

	public GameObject LoadPrefab(GameObject prefabObj)
	{
		if (prefabObj == null) return null;
        
		var assetData = GetPoolData(prefabObj.name);
		if (assetData != null)
		{
			return assetData.Acquire();
		}

		assetData = CreatePoolData(prefabObj.name);
		assetData.AssetName = prefabObj.name;
		assetData.FromResourceFolder = false;
		assetData.PreLoadPrefab(prefabObj, DefaultBufferAmount);
		return assetData.Acquire();
	}

	/// <summary>
	/// Works only for pools that already exist; an unknown name returns null.
	/// </summary>
	public GameObject Acquire(string byName)
    {
	    return GetPoolData(byName)?.Acquire();
    }

    // return back to pool
    public void Release(GameObject obj)
    {
	    // An object whose name matches no pool is destroyed instead of pooled.
	    if (obj == null) return;
        
	    var assetData = GetPoolData(obj.name);
	    if (assetData != null)
	    {
		    assetData.Release(obj);
	    }
	    else
	    {
		    Destroy(obj);
	    }
    }

    #region Internal Functions

    private PoolData GetPoolData(string name)
    {
        return _poolDataByType.TryGetValue(name, out PoolData data) ? data : null;
    }

    /// <summary>
    /// Callers only reach this after GetPoolData found no entry, so Add gets no duplicate key from
    /// them. Any exception is logged and null is returned.
    /// </summary>
    private PoolData CreatePoolData(string name)
    {
	    PoolData data = null;

	    try
	    {
		    data = new PoolData();
		    _poolDataByType.Add(name, data);
		}
	    catch (System.Exception e)
	    {
		    Debug.LogError(e.ToString());
	    }

	    return data;
    }

    #endregion
}
