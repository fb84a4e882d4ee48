using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// This class allow to free unused resources between the exploration and fight scenes before loading the next scene
/// </summary>
public class TransitionExploToFight : MonoBehaviour
{
    /// <summary>
    /// Must be set before this scene loads; launch passes it to LoadSceneAsync as is.
    /// </summary>
    public static string nextSceneToReach = string.Empty;
    // Start is called before the first frame update
    private void Start()
    {
        Debug.LogError("TransitionExploToFight Start "+System.DateTime.Now);
        if (DevUtils.isMobile() && !DevUtils.isPowerfulDevice())
        {
            // Note : We need to wait to prevent frame locking. In a game we take the hit
            // Th light map and texture is the next resource useless when switching from one scene to another
            // So we need to perform a garbage collect. The resource.unload isn't enough to destroy resources
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            if (nextSceneToReach.Equals("ExplorationScene"))
            {
                Debug.LogError("let's GC collect "+System.DateTime.Now);
            }
            // Loading waits 0.3 seconds after the collection and unload, as the note above
            // explains. Invoke finds launch by name, so renaming the method breaks this call
            // without a compile error.
            Invoke("launch", 0.3f);
        }
        else
        {
            Debug.LogError("launch "+System.DateTime.Now);
            // Other devices skip the collection and start loading at once.
            launch();
        }
    }

    void Update()
    {

    }

    private void launch()
    {
        Debug.LogError("launch scene : " + nextSceneToReach + " : "+System.DateTime.Now);
        SceneManager.LoadSceneAsync(nextSceneToReach);
    }
}
