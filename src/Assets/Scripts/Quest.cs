/*
 * Describes a quest and its dungeon; every new quest starts with three bonus challenges, and the
 * gold reward grows by five per quest number, e.g. quest 4 gives 4 × 5 + 10 = 30.
 */
using System.Collections.Generic;

public class Quest
{
	public Quest ()
	{
		this.manorLevelList = new List<ManorLevel>();
		this.bonusChallengeList = new List<BonusChallenge>();
		this.bonusChallengeList.Add(BonusChallenge.MAX_POTION_3);
		this.bonusChallengeList.Add(BonusChallenge.EXPLORED_100_POURCENT);
		this.bonusChallengeList.Add(BonusChallenge.NO_DEATH);
	}

	public bool previousQuestIsOptional;
	
	#region PROPERTIES
	public int number {
		get;
		set;
	}
	
	public Dungeon dungeon {
		get;
		set;
	}
	
	public Dialog dialog {
		get;
		set;
	}
	
	public bool isManor {
		get;
		set;
	}
	
	public List<ManorLevel> manorLevelList {
		get;
		set;
	}
	
	public List<BonusChallenge> bonusChallengeList {
		get;
		set;
	}
	
	public bool isInfiniteDungeon {
		get;
		set;
	}
	#endregion

	/// <summary>
	/// Nulls each room's secondary event; dungeon must be set, since a null dungeon throws.
	/// </summary>
	public void clearSecondaryEvent()
	{
		foreach(Room room in this.dungeon.roomList)
		{
			room.secondaryEvent = null;
		}
	}

	public int getGoldWin(){
		return this.number * 5 + 10;
	}
}
