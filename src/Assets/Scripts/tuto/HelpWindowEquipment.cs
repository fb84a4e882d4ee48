/*
 * Shows the equipment tutorial panel that fits the device: the default one without mobile or
 * gamepad, otherwise the gamepad or mobile panel, each checked on its own.
 */
using UnityEngine;

public class HelpWindowEquipment: MonoBehaviour
{
    public GameObject tutoEquipDefault;
    public GameObject tutoEquipForPad;
    public GameObject tutoEquipForMobile;

    public void Start()
    {
        tutoEquipDefault.SetActive(!DevUtils.isMobile() && !DevUtils.hasAGamePad());
        tutoEquipForPad.SetActive(DevUtils.hasAGamePad());
        tutoEquipForMobile.SetActive(DevUtils.isMobile());
    }
}
