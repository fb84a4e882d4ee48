using UnityEngine;
using UnityEngine.SceneManagement;

public class LeaderboardTesting : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        // Submits a fixed score of 5 to "endless_dungeon" each time this object starts.
        PlatformIntegrationManager.Instance.platformService.SubmitScore("endless_dungeon", 5);
    }
}
