/*
 * Fills the quest detail panel and starts the quest. loadForQuest reads the quest's JSON
 * definition into selectedQuest, which the later launch and purchase calls rely on. It then sets
 * progress, the heroic lock look and the title, and passes to one of three loaders that switch
 * between the dungeon, manor and infinite-dungeon containers. Launching runs through build checks,
 * an optional one-time dialog, then launchQuestAfterDialog, which prepares DungeonModel and loads
 * a scene. Update greys both launch buttons while help is open.
 */
using System;
using System.Linq;
using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class QuestDetailWindow : MonoBehaviour {

	public Text dungeonNameText;
	public Image dungeonType;
	public Text pourcentAchievedText;
	public Slider pourcentAchievedSlider;
	public Image treasureImage;
	public Text goldText;
	public Text nbOfItemText;
	public GameObject treasureContent;
	public Text treasureAlreadyOpen;

	public GameObject dungeonInformationsContainer;
	public System.Collections.Generic.List<I18NText> bonusChallengeList;

	public GameObject manorInformationsContainer;
	public System.Collections.Generic.List<ManorFloorLevel> manorFloorLevelList;

	public Button launchQuestButton;
	public Text launchQuestText;
	public Image launchQuestImage;

	public Button launchQuestHeroicButton;
	public Image lockHeroicButton;
	public Text launchQuestHeroicText;
	public Image launchQuestHeroicImage;

	public int currentQuestTheme = 1;

	public GameObject campaignButtons;

	private Quest selectedQuest;

	public GameObject infiniteDungeonInformationsContainer;
	public Text floorAchievedText;

	public GameObject heroicDungonLocked;

	public InfoContainer infoContainer;

	public GameObject windowForDungeon;
	public GameObject windowForManor;

	public GameObject thankForTestingDemo;
	public GameObject thankForTestingDemoInEvent;

	/// <summary>
	/// Picks the mobile or desktop layout and animator for the campaign buttons once, at start.
	/// </summary>
	void Start () {
		if (DevUtils.isMobile ()) {
			adaptCampaignButtonsForMobile ();
		} else {
			setCampaignButtonsDefaultPosition ();
		}
	}

	void Update(){
		bool shouldDeactivateBecauseOfHelp = RaycastDetector.isAnyHelpOpen ();
		launchQuestButton.interactable = !shouldDeactivateBecauseOfHelp;
		launchQuestHeroicButton.interactable = !shouldDeactivateBecauseOfHelp;

		// In demo builds, Ctrl+R opens the thank-you panel.
		if (DevUtils.IS_DEMO) {
			if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
				if (Input.GetKeyDown (KeyCode.R)) {
					this.thankForTestingDemo.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// On mobile the buttons get their own animator, are lowered to y = -10 and scaled 1.4x;
	/// setCampaignButtonsDefaultPosition restores y = 5 and scale 1.
	/// </summary>
	public void adaptCampaignButtonsForMobile(){
		campaignButtons.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("animations/campaign/campaign_buttons_mobile");
		campaignButtons.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -10f, -5f);
		campaignButtons.GetComponent<RectTransform>().localScale = new Vector3(1.4f, 1.4f, 1f);

	}

	public void setCampaignButtonsDefaultPosition(){
		campaignButtons.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("animations/campaign/campaign_buttons");
		campaignButtons.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 5f, -5f);
		campaignButtons.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
	}

	public void loadForQuest(Quest quest){
		// selectedQuest comes from the JSON file for this quest number, separate from the passed
		// quest, which supplies the theme and the display data.
		string jsonText = JSONLoader.OpenFile("jsons/quests/quest-"+quest.number+"");
		selectedQuest = JsonMapper.ToObject<Quest>(jsonText);
		currentQuestTheme = quest.dungeon.theme;

		int pourcentAchieved =  PlayerService.getPourcentAchievedForQuest (quest.number);
		// Heroic mode looks locked (grey, translucent, padlock shown) below 100 percent;
		// launchQuestHeroic enforces the same threshold.
		if (pourcentAchieved < 100) {
			this.launchQuestHeroicButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
			this.launchQuestHeroicText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.GREY;
			this.launchQuestHeroicImage.gameObject.SetActive (false);

			this.lockHeroicButton.gameObject.SetActive (true);
		} else {
			this.launchQuestHeroicButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			this.launchQuestHeroicText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.CRIT;
			this.launchQuestHeroicImage.gameObject.SetActive (true);

			this.lockHeroicButton.gameObject.SetActive (false);
		}

		this.dungeonType.sprite = FlagObject.getSpriteForQuestFinished (PlayerService.getQuestFinishedInformation(quest.number));

		// Example: 75 percent sets the slider to 0.75 and the label to 75%.
		this.pourcentAchievedSlider.value = pourcentAchieved/100.0f;
		this.pourcentAchievedText.text = pourcentAchieved+"%";

		if (! quest.isInfiniteDungeon) {
			this.dungeonNameText.text = Strings.Get ("QUEST_" + quest.number + "_NAME");
		} else {
			this.dungeonNameText.text = Strings.Get ("INFINITE_MODE");
		}

		campaignButtons.GetComponent<Animator>().SetTrigger("selected");

		// Manor and infinite dungeon both use the manor window and the ENTER label; ordinary
		// dungeons use the dungeon window and PLUNDER.
		if (!quest.isManor && ! quest.isInfiniteDungeon) {
			loadDungeonInfo (quest);
			this.windowForDungeon.gameObject.SetActive (true);
			this.windowForManor.gameObject.SetActive (false);
			this.launchQuestText.GetComponent<I18NText> ().key = "PLUNDER";
		} else if (quest.isManor) {
			loadManorInfo (quest);
			this.windowForDungeon.gameObject.SetActive (false);
			this.windowForManor.gameObject.SetActive (true);
			this.launchQuestText.GetComponent<I18NText> ().key = "ENTER";
		} else if (quest.isInfiniteDungeon) {
			loadInfiniteDungeonInfo (quest);
			this.windowForDungeon.gameObject.SetActive (false);
			this.windowForManor.gameObject.SetActive (true);
			this.launchQuestText.GetComponent<I18NText> ().key = "ENTER";
		}

		this.launchQuestImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/campaign/manor/floors/theme_" + currentQuestTheme + "/door_open");
		// Reloaded after the key changes above so the new label shows.
		this.launchQuestText.GetComponent<I18NText>().reloadText ();
	}

	public void loadDungeonInfo(Quest quest){
		this.launchQuestHeroicButton.gameObject.SetActive (true);
		this.dungeonInformationsContainer.SetActive (true);
		this.manorInformationsContainer.SetActive (false);
		this.infiniteDungeonInformationsContainer.SetActive (false);

		// A finished quest shows an open chest and hides the gold and item counts.
		if (PlayerService.hasFinishQuest (quest.number)) {
			this.treasureImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/campaign/manor/treasure_open");
			this.treasureContent.SetActive (false);
			this.treasureAlreadyOpen.gameObject.SetActive (true);
		} else {
			this.treasureImage.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/campaign/manor/treasure_closed");
			this.treasureContent.SetActive (true);
			this.treasureAlreadyOpen.gameObject.SetActive (false);

			// A dungeon without treasure data shows 0 gold and 0 items.
			if (quest.dungeon.treasure == null) {
				Debug.Log ("treasure null");
				this.goldText.text = "0";
				this.nbOfItemText.text = "0";
			} else {
				this.goldText.text = "" + quest.getGoldWin ();
				this.nbOfItemText.text = "" + quest.dungeon.treasure.numberOfItems;
			}
		}

		// Labels are filled in order, so bonusChallengeList needs at least as many entries as the
		// quest has challenges, or ElementAt throws.
		int nbChallenge = 0;
		foreach(BonusChallenge bonusChallenge in quest.bonusChallengeList){
			// The key uses the enum's integer value, for example CHALLENGE_2.
			this.bonusChallengeList.ElementAt (nbChallenge).key = "CHALLENGE_" + ((int)bonusChallenge);
			this.bonusChallengeList.ElementAt (nbChallenge).reloadText ();
			nbChallenge++;
		}
	}

	public void loadManorInfo(Quest quest){
		this.launchQuestHeroicButton.gameObject.SetActive (false);
		this.dungeonInformationsContainer.SetActive (false);
		this.manorInformationsContainer.SetActive (true);
		this.infiniteDungeonInformationsContainer.SetActive (false);

		// A quest that was never finished counts as 0 percent.
		QuestFinished questFinished = PlayerService.getQuestFinishedInformation (quest.number);
		int pourcent = 0;
		if (questFinished != null) {
			pourcent = questFinished.pourcentAchieved;
		} 
		Debug.Log ("pourcent finish = " + pourcent);
		// Floors 1 to 5 map to list entries 0 to 4, each given the dungeon theme and the overall
		// percentage.
		for (int floorNumber = 1; floorNumber < 6; floorNumber++) {
			ManorFloorLevel currentFloorLevel = this.manorFloorLevelList.ElementAt (floorNumber - 1);
			currentFloorLevel.theme = quest.dungeon.theme;
			currentFloorLevel.loadFloor (floorNumber, pourcent);
		}
	}

	public void loadInfiniteDungeonInfo(Quest quest){
		this.launchQuestHeroicButton.gameObject.SetActive (false);
		this.dungeonInformationsContainer.SetActive (false);
		this.manorInformationsContainer.SetActive (false);
		this.infiniteDungeonInformationsContainer.SetActive (true);

		this.floorAchievedText.text = Strings.Get ("FLOOR") + " " + PlayerModel.Instance.player.floorAchieved;
	}

	/// <summary>
	/// Checks run in order: the event demo limit, then the demo, beta or flagged Android limit.
	/// Last, free-to-play builds past quest 3 whose previous quest's theme is still locked are
	/// offered the extension purchase instead of launching.
	/// </summary>
	public void launchQuest(){
		if (DevUtils.IS_DEMO_EVENT && this.selectedQuest.number > DevUtils.getQuestLimitForBuildType ()) {
			this.thankForTestingDemoInEvent.SetActive (true);
			return;
		}

		if (DevUtils.IS_DEMO || DevUtils.IS_BETA || DevUtils.IsOnHackedAndroidVersion ()) {
			if (this.selectedQuest.number > DevUtils.getQuestLimitForBuildType ()) {
				this.thankForTestingDemo.SetActive (true);
				return;
			}
		}

		if (DevUtils.IS_F2P && this.selectedQuest.number > 3) {
			Quest previousQuest = GameModel.Instance.GetQuestList ().ElementAt (this.selectedQuest.number - 1);
			if (! PlayerModel.Instance.player.themeUnlockedList.Contains (previousQuest.dungeon.theme) ) {
				PlayerModel.Instance.campaignMain.doYouWantToBuyExtension.load ("BUY_EXTENSION_TO_CONTINUE", BuyTheme);
				return;
			}
		}

		this.launchQuest (false);
	}

	public void launchQuestHeroic(){
		// Refused with the locked popup below 100 percent, matching the grey button set in
		// loadForQuest.
		if (PlayerService.getPourcentAchievedForQuest (this.selectedQuest.number) < 100) {
			this.heroicDungonLocked.SetActive (true);
			return;
		}
		this.launchQuest (true);
	}

	/// <summary>
	/// Does nothing while the dialog modal is open. The quest's dialog, or the manor dialog, is
	/// shown once and is marked viewed and saved as soon as it opens. Otherwise the quest launches
	/// at once.
	/// </summary>
	public void launchQuest(bool isHeroic){
		GameObject dialogModal = PlayerModel.Instance.campaignMain.dialogModal;
		if (dialogModal.activeSelf) {
			return;
		}

		if (this.selectedQuest.dialog != null && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains (this.selectedQuest.dialog.getDialogId ())) {
			dialogModal.SetActive (true);
			// After a dialog, launching continues through the parameterless overload, so it
			// proceeds as non-heroic.
			dialogModal.GetComponent<DialogModal> ().endDialogAction = this.launchQuestAfterDialog;
			dialogModal.GetComponent<DialogModal> ().loadDialog (this.selectedQuest.dialog, this.infoContainer);
			PlayerModel.Instance.player.dialogAlreadyViewed.Add (this.selectedQuest.dialog.getDialogId ());
			PlayerModel.Instance.player.Save ();
		} else if (this.selectedQuest.isManor && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains ("MANOR_DIALOG")) {
			dialogModal.SetActive (true);
			dialogModal.GetComponent<DialogModal> ().endDialogAction = this.launchQuestAfterDialog;
			dialogModal.GetComponent<DialogModal> ().loadDialog (OutOfExplorationDialogs.getDialogForManor(), this.infoContainer);
			PlayerModel.Instance.player.dialogAlreadyViewed.Add ("MANOR_DIALOG");
			PlayerModel.Instance.player.Save ();
		} else {
			this.launchQuestAfterDialog(isHeroic);
		}
	}

	private void launchQuestAfterDialog(){
		this.launchQuestAfterDialog (false);
	}

	private void launchQuestAfterDialog(bool isHeroic){
		// Uses the quest list entry at position selectedQuest.number to choose the scene.
		Quest quest = GameModel.Instance.GetQuestList ().ElementAt (this.selectedQuest.number);
		// Manors and infinite dungeons always clear the heroic flag. Only regular dungeons keep
		// the requested value and start through DungeonService with selectedQuest.
		if (quest.isManor) {
			DungeonModel.Instance.isHeroic = false;
			DungeonModel.Instance.manorSelected = quest;
			SceneTransition.LoadScene("ManorScene");
		} else if (quest.isInfiniteDungeon) {
			DungeonModel.Instance.isHeroic = false;
			SceneTransition.LoadScene("InfiniteDungeonScene");
		} else {
			DungeonModel.Instance.isHeroic = isHeroic;
			DungeonService.BeginDungeon (this.selectedQuest);
			DungeonModel.Instance.manorSelected = null;
			// The loading mask is shown only when campaignMain and its mask both exist.
			if (PlayerModel.Instance.campaignMain != null && PlayerModel.Instance.campaignMain.loadingMask != null) {
				PlayerModel.Instance.campaignMain.loadingMask.SetActive (true);
			}
			SceneTransition.LoadScene("ExplorationScene");
		}
	}

	/// <summary>
	/// Opens the community discussion page in the Steam overlay.
	/// </summary>
	public void openFeedbackForm(){
		Steamworks.SteamFriends.ActivateGameOverlayToWebPage ("http://steamcommunity.com/app/429620/discussions/");
	}

	public void openWebsite(){
		Application.OpenURL (ConstantsDR.GetStoreURL());
	}

	public void closeThankForTestingDemo(){
		this.thankForTestingDemo.SetActive (false);
	}

	public void closeHeroicModeLocked(){
		this.heroicDungonLocked.SetActive (false);
	}

	public void close(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Buys the extension for the previous quest's theme; the product id ends with that theme
	/// number, which OnPurchaseFlowFinishedAction reads back.
	/// </summary>
	public void BuyTheme(){
		Quest previousQuest = GameModel.Instance.GetQuestList ().ElementAt (this.selectedQuest.number - 1);
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += this.OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Client.Purchase("campaign_extention_" + previousQuest.dungeon.theme) ;
	}

	private void OnPurchaseFlowFinishedAction (UM_PurchaseResult result) {
		if(result.isSuccess) {
			Debug.Log("Product restored / buy " + result.product.id);
			// Removing the prefix leaves the theme id, so campaign_extention_3 unlocks theme 3.
			// Int32.Parse throws if the remainder is not a number.
			string currentQuestThemeStr = result.product.id.Replace("campaign_extention_", string.Empty);
			int themeId = Int32.Parse (currentQuestThemeStr);
			PlayerModel.Instance.player.themeUnlockedList.Add (themeId);
		} else {
			Debug.LogError("purchase Failed : " + JsonMapper.ToJson(result));
		}
	}

}
