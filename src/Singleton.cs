using UnityEngine;
/// <summary>
/// 싱글톤 클래스.
/// 씬마다 인스턴스를 따로 생성해서 사용할 수도 있고, 유니크한 객체를 사용할 수도 있다.
/// 유니크할 경우 모든 씬에서 같은 인스턴스를 공유하게 된다.
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// One field for each closed generic type, so each T keeps its own instance.
    /// </summary>
    private static T _instance;
    private void Awake()
    {
        T component = this.GetComponent<T>();
        // The first copy that wakes up wins and survives scene loads; later copies destroy their
        // whole GameObject, along with any other components on it.
        if (_instance == null)
        {
            _instance = component;
            DontDestroyOnLoad(this.gameObject);
            // OnCreate runs only for the surviving copy, so its setup happens once.
            OnCreate();
        }
        else if (_instance != component)
        {
            Destroy(this.gameObject);
        }
    }

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    protected virtual void OnCreate()
    {
    }

    private void OnDestroy()
    {
        OnRelese();
        // Only the live instance clears the field; destroying a duplicate leaves it in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    protected virtual void OnRelese()
    {
    }
}
