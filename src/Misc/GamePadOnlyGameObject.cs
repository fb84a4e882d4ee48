using UnityEngine;

/// <summary>
/// This class is used as base for ui controller dedicated to gamepad
/// </summary>
public class GamePadOnlyGameObject : MonoBehaviour
{
    public GameObject elementTodisable;

    // Update is called once per frame
    public void LateUpdate()
    {
        if (elementTodisable == null)
        {
            return;
        }
        // This check runs every frame, so the element shows or hides as soon as a gamepad connects
        // or disconnects.
        elementTodisable.SetActive(DevUtils.hasAGamePad());
    }
}
