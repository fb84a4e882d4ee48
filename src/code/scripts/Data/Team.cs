/*
 * Keeps the warriors of a team, each with a position, together with the queries and updates run
 * over them: lookups and counts by position, position swaps, the alive list, and refreshes of
 * resistances and levels. STORAGE_FILE holds its storage file name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Team : LocalDataObject
{
    public string STORAGE_FILE = "team.json";

    public Team()
    {
        warriorList = new List<Warrior>();
    }

    public List<Warrior> warriorList { get; set; }
    
    /// <summary>
    /// Recomputes each warrior's resistances and levels up a warrior whose experience exceeds the
    /// threshold for its current level. At most one level is gained per warrior per call, and each
    /// level-up also updates the level 10 count.
    /// </summary>
    public void refreshAllNeededInfo()
    {
        foreach (Warrior lWarrior in warriorList)
        {
            lWarrior.effectManager.resistanceList  = lWarrior.getResistanceList ();
			if (lWarrior.exp > ExpCalculator.getExpForLevel (lWarrior.level)) {
				lWarrior.levelUp ();
                EarlyAccessFixShortcut.updateNumberOfCharactersLevel10();
			}
        }
    }

    public void reloadResistancesList()
    {
        foreach (Warrior lWarrior in warriorList)
        {
            lWarrior.effectManager.resistanceList = lWarrior.getResistanceList();
        }
    }


    /// <summary>
    /// Returns the first warrior at that position, or null; numberOfCharAtPos shows whether several
    /// warriors share it.
    /// </summary>
    public Warrior getWarriorAtPosition(int position)
    {
        foreach (Warrior warrior in warriorList)
        {
            if (warrior.position == position)
            {
                return warrior;
            }
        }
        return null;
    }

    public int numberOfCharAtPos(int position)
    {
        int result = 0;
        foreach (Warrior warrior in warriorList)
        {
            if (warrior.position == position)
            {
                result++;
            }
        }
        return result;
    }

	/// <summary>
	/// The else branch keeps a warrior just moved to pos2 from being moved back in the same pass;
	/// when pos1 equals pos2, nothing changes.
	/// </summary>
	public void switchPositionsBetween(int pos1, int pos2)
	{
        foreach (Warrior warrior in warriorList)
        {
            if (warrior.position == pos1)
            {
                warrior.position = pos2;
            }
            else if (warrior.position == pos2)
            {
                warrior.position = pos1;
            }
        }
	}


	/// <summary>
	/// Logs the team and the player's bench, listing each warrior by class name and position.
	/// </summary>
	public void displayPositions() 
	{
		string s = "team: ";
		foreach (Warrior warrior in warriorList)
		{
			s = s + warrior.getClasse().name + "(" + warrior.position + ") -";
		}
		Debug.Log(s);

		s = "bench: ";
		foreach (Warrior warrior in PlayerModel.Instance.bench.warriorList)
		{
			s = s + warrior.getClasse().name + "(" + warrior.position + ") -";
		}
		Debug.Log(s);

	}
    
    /// <summary>
    /// Returns a new list, so callers can change it without touching warriorList.
    /// </summary>
    public List<Warrior> getAliveWarriorList()
    {
        List<Warrior> lWarriorAliveList = new List<Warrior>();
        foreach (Warrior lWarrior in warriorList)
        {
            if (!lWarrior.isDead())
            {
                lWarriorAliveList.Add(lWarrior);
            }
        }
        return lWarriorAliveList;
    }

    
}
