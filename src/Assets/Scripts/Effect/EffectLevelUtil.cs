using UnityEngine;

public class EffectLevelUtil
{
	private const int MONSTER_LEVELS_PER_EFFECT_LEVEL = 3;

	public static int getEffectLevelForMonsterLevel(int monsterLevel)
	{
		return 1 + Mathf.Max(0, monsterLevel - 1) / MONSTER_LEVELS_PER_EFFECT_LEVEL;
	}

	// a secondary event is as strong as the monsters of the dungeon being explored
	public static int getEffectLevelForSecondaryEvent()
	{
		return getEffectLevelForMonsterLevel(DungeonModel.Instance.getCurrentItemLevel());
	}
}
