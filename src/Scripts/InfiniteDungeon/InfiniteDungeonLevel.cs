/*
 * Holds the settings for one generated dungeon level: room, threat and trap maximums, a building
 * level that starts at 1, a key door flag and a treasure.
 */
using UnityEngine;

public class InfiniteDungeonLevel  {

	public int maxRooms;

	public int maxThreat;

	public int maxTrap;

	public int buildingLevel = 1;

	public bool keyDoor;

	public Treasure treasure;

    

}
