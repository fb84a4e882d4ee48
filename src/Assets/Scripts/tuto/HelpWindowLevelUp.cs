/*
 * Shows the level-up tutorial's gamepad panel only when a gamepad is present.
 */
using UnityEngine;

public class HelpWindowLevelUp : MonoBehaviour
{
    public GameObject tutoLevelUpForPad;

    public void Start()
    {
        tutoLevelUpForPad.SetActive(DevUtils.hasAGamePad());
    }
}
