/*
 * Back action of the credits scene: when the player model names a scene to reach that is not the
 * current one, it loads that scene and clears the name; otherwise the base back behaviour runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsScene : SceneWithBack {

    // Use this for initialization
    void Start() {
        
    }

    public override void Back() {
        if (PlayerModel.Instance.viewToReachAfterConfiguration != null) {
            if (!PlayerModel.Instance.viewToReachAfterConfiguration.Equals(SceneManager.GetActiveScene().name)) {
                Debug.Log("we need back to : " + PlayerModel.Instance.viewToReachAfterConfiguration);
                SceneTransition.LoadScene(PlayerModel.Instance.viewToReachAfterConfiguration);
                // Cleared so that a later back press takes the default path.
                PlayerModel.Instance.viewToReachAfterConfiguration = null;
                return;
            }
        }
        base.Back();
    }
}
