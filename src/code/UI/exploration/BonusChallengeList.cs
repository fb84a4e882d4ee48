/*
 * Shows the bonus challenges of the current quest as a panel that opens and closes. It is switched
 * off outside pregenerated dungeons and for manor quests. Every LateUpdate it checks each
 * challenge again, updates the matching row and gem by index and writes the success count. A click
 * toggles open and close through animator triggers. Mouse down raises the exploration controller's
 * isOpenOrCloseBonusChallengeContainer flag and endOfAnimation clears it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BonusChallengeList : MonoBehaviour {

	public bool isOpen = false;
	public GameObject bonusChallengeListContainer;
	public UnityEngine.UI.Text resumeText;
	public List<GameObject> gemList;
	public UnityEngine.UI.Image arrowImage;


	// Use this for initialization
	void Start () {
		if(DungeonModel.Instance.dungeonType != DungeonType.PREGEN_DUNGEON) {
			this.gameObject.SetActive(false);
		}

		if(DevUtils.isMobile())
			AdaptForMobile();

		// Without a gamepad the panel starts closed with its arrow shown. With a gamepad it starts
		// open and the arrow is hidden.
		if(!DevUtils.hasAGamePad()){
			Close();
			arrowImage.gameObject.SetActive(true);
		}
		else{
			Open();
			arrowImage.gameObject.SetActive(false);
		}

		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void LateUpdate() {

		// currentQuestId is used as a position in the quest list.
		Quest quest = GameModel.Instance.GetQuestList().ElementAt(DungeonService.currentQuestId);
		List<BonusChallenge> bonusChallengeList = quest.bonusChallengeList;
		
		if(quest.isManor) {
			this.gameObject.SetActive(false);
		}

		int bonusChallengeListIndex = 0;
		int successCount = 0;
		// Rows and gems are matched by index, so the container needs at least as many children,
		// and gemList at least as many entries, as the quest has challenges.
		foreach(BonusChallenge bonusChallenge in bonusChallengeList) {
			bool hasBonus = BonusChallengeValidator.doesPlayerHasSuccessBonus (bonusChallenge);
			bonusChallengeListContainer.transform.GetChild (bonusChallengeListIndex).GetComponent<BonusChallengeDisplay> ().
				refreshForBonusChallenge (bonusChallenge, hasBonus);
			if(hasBonus) {
				successCount++;
			}
			gemList.ElementAt(bonusChallengeListIndex).SetActive(hasBonus);
			bonusChallengeListIndex++;
		}
		// The total is a fixed 3, whatever the length of the list.
		resumeText.text = Strings.Get ("BONUS_CHALLENGE") + " (" +  successCount + " / 3)";
	}

	public void AdaptForMobile() {
		MobileAdapterUtil.ScaleBy(this.GetComponent<RectTransform>(), 1.2f);
	}

	public void OnMouseDown() {
		if(PlayerModel.Instance.exploMain != null) {
			PlayerModel.Instance.exploMain.isOpenOrCloseBonusChallengeContainer = true;
		}
	}

	public void OnMouseUp() {
		if(isOpen) {
			Close();
		} else {
			Open();
		}
	} 

	public void Open() {
		Debug.Log("challenge open");
		this.GetComponent<Animator>().SetTrigger("open");
		this.isOpen = true;
	}
	public void Close() {
		Debug.Log("challenge close");
		this.GetComponent<Animator>().SetTrigger("close");
		this.isOpen = false;
	}
	public void endOfAnimation() {
		if(PlayerModel.Instance.exploMain != null) {
			PlayerModel.Instance.exploMain.isOpenOrCloseBonusChallengeContainer = false;
		}
	}
}
