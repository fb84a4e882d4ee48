using UnityEngine;
using System;

/// <summary>
/// Maps dialog event names to game actions. Most branches return once they have handled their
/// event.
/// </summary>
public class SpecialEventManager {

	public static InfoContainer infoContainer;

	/// <summary>
	/// specialEvent must not be null, since calling Equals on a null string throws.
	/// </summary>
	public static void playSpecialEvent(string specialEvent, InfoContainer infoContainer) {
		// Stored statically so displayInformation can reach it; it must be set before any display.
		SpecialEventManager.infoContainer = infoContainer;

		//Open help ( primilairement utiliser puor le premier tuto a la fin du tutoriel)
		if (specialEvent.Equals("OPEN_HELP")) {
			PlayerModel.Instance.exploMain.OpenExplorationHelp();
			return;
		}

		//For the tutorial, when the player is in the boss corridor
		if (specialEvent.Equals("GO_TO_SHOP")) {
			// Set before the scene loads, so the flow comes back to CampaignScene.
			PlayerModel.Instance.viewToReachAfterConfiguration = "CampaignScene";
			SceneTransition.LoadScene("ShopScene");
			return;
		}

		//For the tutorial, when the player is in the boss corridor
		if (specialEvent.Equals("GO_TO_WORKSHOP")) {
			PlayerModel.Instance.viewToReachAfterConfiguration = "CampaignScene";
			SceneTransition.LoadScene("CraftScene");
			return;
		}

		//For the tutorial, when the player is in the boss corridor
		if (specialEvent.Equals("GO_TO_DUNGEON_BUILDER")) {
			PlayerModel.Instance.viewToReachAfterConfiguration = "CampaignScene";
			SceneTransition.LoadScene("BuilderScene");
			return;
		}

		//For the camaign, when the player take the tuto potion
		if (specialEvent.Equals("TAKE_POTION")) {
			// The same item id is used for the lookup and the addition.
			Item item = GameModel.Instance.getItem(10000);
			InventoryService.AddItem(10000);

			displayInformation(Strings.Get("TAKE_POTION"), item.getSpriteName());
			playGetNewCharacterSound();
			return;
		}

		//Recruit a chevalier for the campaign
		if (specialEvent.Equals("GET_THORGRIM")) {

			// When recruiting returns null, nothing is equipped, shown or played.
			Warrior temp = TeamService.recruteCharacter(1,0,1,60);
			if (temp == null) {
				return;
			}

			TeamService.EquipItemOnWarrior(98, temp, Place.ARMOR);

			displayInformation(Strings.Get("GET_THORGRIM"),TeamService.getFaceOfClasse(1));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a charlatan for the campaign
		if (specialEvent.Equals("GET_POD")){
			Warrior temp = TeamService.recruteCharacter(2, 1, 2, 150);
			if (temp == null) {
				return;
			}

			TeamService.EquipItemOnWarrior(99, temp, Place.WEAPON);

			displayInformation(Strings.Get("GET_POD"), TeamService.getFaceOfClasse(2));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a rodeur for the campaign
		if (specialEvent.Equals("GET_MELINDA")){
			Warrior temp = TeamService.recruteCharacter(3, 4, 3, 675);
			if (temp == null) {
				return;
			}

			TeamService.EquipItemOnWarrior(100, temp, Place.BOOTS);

			displayInformation(Strings.Get("GET_MELINDA"),TeamService.getFaceOfClasse(3));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a trasheur for the campaign
		if (specialEvent.Equals("GET_TRASHKAROG")){
			
			Warrior temp = TeamService.recruteCharacter(4, 3, 4, 2100);
			if (temp == null) {
				return;
			}
			
			TeamService.EquipItemOnWarrior(101, temp, Place.BELT);

			displayInformation(Strings.Get("GET_TRASHKAROG"),TeamService.getFaceOfClasse(4));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a barbare for the campaign
		if (specialEvent.Equals("GET_ODESSA")){
			Warrior temp = TeamService.recruteCharacter(5, -1, 5, 4875);
			if (temp == null) {
				return;
			}
			
			TeamService.EquipItemOnWarrior(102, temp, Place.LEFT_HAND);

			displayInformation(Strings.Get("GET_ODESSA"),TeamService.getFaceOfClasse(5));
			playGetNewCharacterSound();
			return;
		}

		if (specialEvent.Equals("GET_FRANCK")){
			Warrior temp = TeamService.recruteCharacter(6, -1, 6, 9450);
			if (temp == null) {
				return;
			}
			
			TeamService.EquipItemOnWarrior(103, temp, Place.AMULET);

			displayInformation(Strings.Get("GET_FRANCK"),TeamService.getFaceOfClasse(6));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a soigneur for the campaign
		if (specialEvent.Equals("GET_ROSE")){

			Warrior temp = TeamService.recruteCharacter(9, -1, 4, 3490);
			if (temp == null) {
				return;
			}

			TeamService.EquipItemOnWarrior(120, temp, Place.BELT);

			displayInformation(Strings.Get("GET_ROSE"),TeamService.getFaceOfClasse(9));
			playGetNewCharacterSound();
			return;
		}

		if (specialEvent.Equals("GET_ROSE_CAMPAIGN")){

			// Calculate the average level of the team
			var average = 0;
			var warriorAmount = 0;
			foreach(Warrior w in PlayerModel.Instance.team.warriorList) {
				average += w.level;
				warriorAmount ++;
			}
			// Integer division truncates: levels 3, 4 and 4 give 11 / 3 = 3. Requires a non-empty
			// team list, since its count is the divisor.
			var averageLevel = average / warriorAmount;

			Warrior temp = TeamService.recruteCharacter(9, -1, averageLevel, 0);
			if (temp == null) {
				return;
			}
			
			TeamService.EquipItemOnWarrior(120, temp, Place.BELT);

			displayInformation(Strings.Get("GET_ROSE"), TeamService.getFaceOfClasse(9));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a magicien for the campaign
		if (specialEvent.Equals("GET_ANEMHUTEP")){

			Warrior temp = TeamService.recruteCharacter(7, -1, 7, 16275);
			if (temp == null) {
				return;
			}

			TeamService.EquipItemOnWarrior(104, temp, Place.RING);

			displayInformation(Strings.Get("GET_ANEMHUTEP"),TeamService.getFaceOfClasse(7));
			playGetNewCharacterSound();
			return;
		}

		// Recruit a multiplicateur for the campaign
		if (specialEvent.Equals("GET_ELVIRE")){

			Warrior temp = TeamService.recruteCharacter(8, -1, 8, 25800);
			if (temp == null) {
				return;
			}
			
			TeamService.EquipItemOnWarrior(105, temp, Place.HELMET);

			displayInformation(Strings.Get("GET_ELVIRE"), TeamService.getFaceOfClasse(8));
			playGetNewCharacterSound();
			return;
		}

		// Open locked door of the campaign day 1 on the boss corridor
		if (specialEvent.Equals("OPEN_DOOR")){
			// OPEN_DOOR and GET_KEY do not return, so they continue to the checks below.
			Debug.Log ("open door at the end of dialog !!!");
			PlayerModel.Instance.exploMain.openDoor(1);
		}

		// Get key of the campaign day 1 area 3
		if (specialEvent.Equals("GET_KEY")){
			Debug.Log ("get key at the end of dialog !!!");
			PlayerModel.Instance.exploMain.showGetAKey();
		}

		// Every non-empty event that reached this point logs here, including OPEN_DOOR, GET_KEY
		// and LAUNCH_INDIVIDUAL_EPILOGUES.
		if (specialEvent != String.Empty) {
			Debug.Log("event not managed : "+specialEvent);
		}

		// Checked after the log, so the epilogue launch still runs.
		if (specialEvent.Equals("LAUNCH_INDIVIDUAL_EPILOGUES")){
			PlayerModel.Instance.campaignMain.launchIndividualEpilogues();
		}
	}

	public static void displayInformation(string information, string imgPath) {
		// Passes a default duration of 4 to showInfoDuring.
		displayInformation(information, 4, imgPath);
	}

	public static void displayInformation(string information, float delay, string imgPath) {
		infoContainer.showInfoDuring(information, delay, imgPath);
	}

	public static void playGetNewCharacterSound() {
		SoundHelper.Instance.play("exploration/new_member");
	}
}
