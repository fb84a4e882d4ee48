/*
 * Campaign map flag for one quest: shows a dungeon sprite graded by completion and, when clicked,
 * loads its quest into the campaign view.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagObject : MonoBehaviour {
	public Image dungeonImage;
	public bool selected;

	private Quest quest;

	public static Sprite getSpriteForQuestFinished(QuestFinished questFinished) {
		int state = 0;
		// Four grades by percent: 100 and above gives 3, 66 to 99 gives 2, 33 to 65 gives 1, below
		// 33 gives 0; for example 50 gives dungeon_state_1.
		if (questFinished.pourcentAchieved >= 100) {
			state = 3;
		} else if (questFinished.pourcentAchieved >= 66) {
			state = 2;
		} else if (questFinished.pourcentAchieved >= 33) {
			state = 1;
		}
		return SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/campaign/dungeon_state_" + state);
	}

	public void SetQuest(Quest quest) {
		this.quest = quest;
	}

	public void loadForQuestFinished(QuestFinished questFinished) {
		dungeonImage.sprite = getSpriteForQuestFinished(questFinished);
	}

	public void OnMouseDown() {
		if (PlayerModel.Instance.campaignMain != null) {
			PlayerModel.Instance.campaignMain.unselectAllFlag();
			PlayerModel.Instance.campaignMain.loadQuestInfo(quest);
		}
		// Set after the campaign's unselectAllFlag call, so that call can't clear this flag's own
		// selection.
		selected = true;
	}
}
