// Stand-in for Steamworks.NET's SteamManager script (the project does not hold it): made as the game starts (as the real
// client is up from the start) or on first use, starts the Steam stand-in and runs its callbacks each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    bool initialized;

    public static bool Initialized
    {
        get
        {
            if (instance == null) new GameObject("SteamManager").AddComponent<SteamManager>();
            return instance.initialized;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void StartWithTheGame()
    {
        if (instance == null) new GameObject("SteamManager").AddComponent<SteamManager>();
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamAPI.Init();
    }

    void Update()
    {
        SteamAPI.RunCallbacks();
    }

    void OnDestroy()
    {
        if (instance != this) return;
        instance = null;
        SteamAPI.Shutdown();
    }
}
