/*
 * Persistent single instance that opens the configured game and free-games URLs; the first
 * instance survives scene loads and later duplicates destroy themselves.
 */
using UnityEngine;

public class URLsManager : MonoBehaviour
{
    public static URLsManager instance;
    public string gameURL;
    public string freeGamesURL;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
            if (instance != this)
            Destroy(gameObject);
    }

    public void OpenGameURL()
    {
        Debug.Log("GameURL");
        Application.OpenURL(gameURL);
    }
    public void OpenFreeGamesURL()
    {
        Debug.Log("FreeGamesURL");
        Application.OpenURL(freeGamesURL);
    }
}
