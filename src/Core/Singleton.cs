using UnityEngine;

/// <summary>
/// A component of which the game holds one: Instance finds the live one or makes it on a new
/// GameObject named after the type. A destroyed instance is replaced on the next read.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    /// <summary>True while a live instance exists; reading it creates none.</summary>
    public static bool Exists
    {
        get { return _instance != null || FindObjectOfType<T>() != null; }
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
