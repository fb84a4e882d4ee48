/*
 * Keeps a persistent holder for the menu and character-detail window objects, reached through
 * static accessors; Awake stores the newest instance and keeps it across scene loads.
 */
using UnityEngine;

public class UnityCachePrefab : MonoBehaviour
{

    public static UnityCachePrefab instance;

    public GameObject menu;
    public GameObject charDetailWindow;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(instance);
        DontDestroyOnLoad(this.gameObject);
    }

    public static GameObject GetMenuInCache()
    {
        return instance.menu;
    }

    public static GameObject GetCharDetailInCache()
    {
        // Returns null when no instance has awoken yet or the window field is unset.
        if (instance == null || instance.charDetailWindow == null)
        {
            return null;
        }
        return instance.charDetailWindow;
    }
}
