/*
 * Static helpers for heroic drops. One gives a drop chance that grows with the current quest's
 * position inside its theme; the other picks a random heroic item whose level requirement is twice
 * the theme.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class HeroicItemDropUtil {

	public HeroicItemDropUtil () {
	}

	public static int GetChanceToDropHeroic (int theme) {

		int numberOfQuestInDungeon = DungeonModel.Instance.currentQuest.number;

		int baseItemDropRate = 30;

		int numberOfQuestIPreviousTheme = 0;

		for(int i = theme -1 ; i > 0 ; i--) {
			numberOfQuestIPreviousTheme += DRUtils.getNumberOfQuestPerTheme(i);
		}

		// Starts at 30 and adds 2 for each quest past the earlier themes' quests. For example,
		// theme 2 at quest 12 with 10 quests in theme 1 gives 30 + 2*2 = 34.
		int itemDropChance = baseItemDropRate + ((numberOfQuestInDungeon - numberOfQuestIPreviousTheme) * 2);
		return itemDropChance;
	}

	public static Item GetHeroicItemDrop (int theme) {


		List<Item> heroicItemDrop = new List<Item> ();
		foreach (Item item in GameModel.Instance.getAllItems()) {
			if (item.isHeroic && item.lvl_req == theme*2) {
				heroicItemDrop.Add (item);
			}
		}
		
		if (heroicItemDrop.Count != 4) {
			Debug.LogError ("Look strange, please check this !");
		}
		
		return heroicItemDrop.ElementAt (UnityEngine.Random.Range (0, heroicItemDrop.Count));
	}
}
