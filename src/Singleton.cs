using UnityEngine;

/// <summary>
/// Generic singleton MonoBehaviour
/// Inherite your singleton from this instead of MonoBehaviour
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    /// <summary>
    /// Singltone instantiated object
    /// </summary>
    public static T Instance {get; private set;}

    /// <summary>
    /// Ensure single instance for this singleton class
    /// </summary>
    protected virtual void Awake()
    {
        // destroy this GO in case if there was inited GO
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        // if not returned from func, then this GO init as singleton and set as DontDestroyOnLoad
        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}
