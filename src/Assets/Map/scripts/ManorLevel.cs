/*
 * Plain data holding a manor level's limits, key door flag and treasure.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManorLevel
{
    public int maxRooms;
    public int maxThreat;
    public int buildingLevel = 1;
    public int maxTrap;
    public bool keyDoor;
    public Treasure treasure;
}
