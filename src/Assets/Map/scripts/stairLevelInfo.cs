/*
 * Shows the floor image for a floor of a quest's dungeon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class stairLevelInfo : MonoBehaviour 
{
    public Image floorImage;
    public Image treasureImage;

    private void Start()
    {

    }

    private void Update()
    {
    }

    public void loadFloor(int floor, Quest quest)
    {
        var theme = quest.dungeon.theme;
        // The path is built from theme and floor, e.g. theme 2 and floor 3 load
        // sprites/campaign/manor/floors/theme_2/Floor3; Resources.Load returns null when no such
        // sprite exists.
        floorImage.sprite = Resources.Load<Sprite>("sprites/campaign/manor/floors/theme_" + theme + "/Floor" + floor);
    }
}
