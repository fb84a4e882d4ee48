/*
 * Treats the active InControl device as a PlayStation pad when its name contains "PS" or
 * "playstation" in any case, or when DevUtils reports PS4.
 */
using InControl;
using UnityEngine;

public class InputHelper
{
    public static bool isAPlayStationController()
    {
        if (InputManager
                .ActiveDevice
                .Name.Contains("PS") ||
            InputManager
                .ActiveDevice.Name.ToLower().Contains("playstation") ||
            DevUtils.isPS4())
        {
            return true;
        }
        return false;
    }
}
