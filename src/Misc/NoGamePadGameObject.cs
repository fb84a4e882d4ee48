/*
 * Shows elementTodisable only while no gamepad is connected, rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoGamePadGameObject : MonoBehaviour
{
    public GameObject elementTodisable;

    private void LateUpdate()
    {
        elementTodisable.SetActive(!DevUtils.hasAGamePad());
    }
}
