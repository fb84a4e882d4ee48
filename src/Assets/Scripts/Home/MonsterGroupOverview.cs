/*
 * Shows a monster group. Each face slot gets the monster at the same position, found by using
 * monsterId as an index into GameModel's monster list. Slots beyond the group's size are hidden.
 * The text shows the group's total threat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MonsterGroupOverview : MonoBehaviour
{
	public List<Image> monsterFaceList;
	public Text threatText;

	public void loadForMonsterGroup(Group group)
	{
		for (int i = 0; i < monsterFaceList.Count; i++) {
			bool hasMonster = i < group.monsterInPositionList.Count;
			monsterFaceList[i].gameObject.SetActive(hasMonster);
			if (hasMonster) {
				Monster monster = GameModel.Instance.monsterList.ElementAt(group.monsterInPositionList[i].monsterId);
				monsterFaceList[i].sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(monster.getFaceName());
			}
		}
		threatText.text = group.getTotalThreat().ToString();
	}
}
