/*
 * Player preferences stored as local data; the constructor turns sound and music on at volume 1,
 * sets full screen, camera focus and life bars on, and camera distances of 6 in play and 10 in the
 * dungeon builder. Fields it leaves alone, such as enabledRecording and preferedLanguage, keep the
 * defaults false and null.
 */
using System.Collections.Generic;

public class Settings : LocalDataObject
{
    public string STORAGE_FILE = "settings.json";

    public string preferedLanguage;
    public bool soundEnable;
    public float soundVolume;
    public bool musicEnable;
    public float musicVolume;
    public bool fullScreen;
    public SupportedResolution selectedResolution;
    public bool cameraFocused;
    public float cameraDistance;
    public float cameraDistanceDungeonBuilder;
    public bool activeLifeBar;
    public bool isCloudEnableOnMobile;
    public bool enabledRecording;
    public int commentaryType;
    public bool communityTranslationProposed;
    public List<PlayerShortcut> shortcutList;

    public Settings()
    {
        soundEnable = true;
        soundVolume = 1f;
        musicEnable = true;
        musicVolume = 1f;
        fullScreen = true;
        cameraFocused = true;
        cameraDistance = 6f;
        cameraDistanceDungeonBuilder = 10f;
        activeLifeBar = true;
        shortcutList = new List<PlayerShortcut>();
    }
}
