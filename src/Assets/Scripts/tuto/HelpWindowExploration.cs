/*
 * Picks the exploration tutorial panels for the device. The first row has default, gamepad and
 * mobile variants, the second only default or gamepad, and the camera tip only default or mobile.
 */
using UnityEngine;

public class HelpWindowExploration : MonoBehaviour
{    
    public GameObject tutoDefault;
    public GameObject tutoForPad;
    public GameObject tutoForMobile;

    public GameObject tutoDefault2;
    public GameObject tutoForPad2;

    public GameObject tutoCameraDefault;
    public GameObject tutoCameraMobile;

    public void Start()
    {
        tutoDefault.SetActive(!DevUtils.isMobile() && !DevUtils.hasAGamePad());
        tutoForPad.SetActive(DevUtils.hasAGamePad());
        tutoForMobile.SetActive(DevUtils.isMobile());
        tutoDefault2.SetActive(!DevUtils.hasAGamePad());
        tutoForPad2.SetActive(DevUtils.hasAGamePad());
        tutoCameraDefault.SetActive(!DevUtils.isMobile());
        tutoCameraMobile.SetActive(DevUtils.isMobile());
    }
}
