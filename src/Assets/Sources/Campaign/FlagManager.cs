/*
 * Runs the campaign world map. loadFlags walks the game's quest list and binds each accessible
 * quest to the flag at the same position under questPrefabList. It reveals the path leading into
 * that flag and records the flag both by quest number and in load order. Selection is kept on each
 * flag's selected field. Gamepad arrows move it to the nearest flag in the pressed direction, and
 * showNext and showPrevious step through the load-order list. Pinch gestures and the zoom buttons
 * scale the worldmap, clamped between zoomMin and zoomMax.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class FlagManager : MonoBehaviour {
	public FlagObject flagPrefab;
	public GameObject worldmap;
	public GameObject shopButton;
	public GameObject workshopButton;
	public GameObject questPrefabList;
	public GameObject pathPrefabList;

	public CampaignButtonsForGamePad campaignButtonsForGamePad;

	public int currentSelectedFlagIndex = 0;

	/// <summary>
	/// Keyed by quest number and created only by loadFlags, so unselectAll needs loadFlags to have
	/// run first.
	/// </summary>
	private Dictionary<int,FlagObject> flags;
	/// <summary>
	/// Holds accessible flags in the order loadFlags added them. Hidden quests are left out, so a
	/// position here can differ from the quest's position in the quest list.
	/// </summary>
	private List<FlagObject> flagObjectList = new List<FlagObject>();

	private float zoomMax = 0.8f;
	private float zoomMin = 0.3f;
	public float currentZoom = 0.5f;
	private float scrollSpeed = 0.1f;

	void Awake(){
		this.worldmap.GetComponent<RectTransform> ().localScale = new Vector3(currentZoom, currentZoom, 1f);
	}

	void Update(){
	}

	void LateUpdate(){
		if (RaycastDetector.isAnyPopupWithFocusOpened ()) {
			return;
		}
		
		if (DevUtils.hasAGamePad()) {
			handleMoveWithGeometry ();
		}

		if (Input.touchCount == 2) {
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

			// Positive when the fingers moved closer together, negative when they spread apart.
			float deltaMagnitudeDiff = prevMagnitude - currentMagnitude;

			Debug.Log ("deltaMagnitudeDiff = " + deltaMagnitudeDiff);

			float speedModifierBecausePlatform = 1;
			if (DevUtils.isAndroid ()) {
				speedModifierBecausePlatform = 5;
			}

			// Example: fingers 300 apart last frame and 250 apart now give a diff of 50, so 50 /
			// 5000 = 0.01 is taken off currentZoom (0.05 on Android).
			float speedSmoothing = deltaMagnitudeDiff / 5000 * speedModifierBecausePlatform;

			// Spreading the fingers zooms in and pinching zooms out; Abs hands both calls a
			// positive step.
			if (deltaMagnitudeDiff < 0) {
				zoomMore (System.Math.Abs(speedSmoothing));
			} else {
				zoomLess (System.Math.Abs(speedSmoothing));
			}

			Debug.Log ("speed = " + speedSmoothing + "current zoom : " + currentZoom);
		}
	}

	public void handleMoveWithGeometry(){
		FlagObject currentSelect = this.GetCurrentSelectedFlagObject ();
		FlagObject anotherFlag = null;
		if (currentSelect == null) {
			return;
		}
		Vector2 selectedPos =  currentSelect.transform.GetComponent<RectTransform> ().localPosition;
		// Each check overwrites anotherFlag, so when several directions are pressed in one frame
		// the last one, Right, wins. Up looks for flags with a larger y and Left for flags with a
		// smaller x.
		if (PlayerBindings.Instance.bindings.move.Up.WasPressed) {
			anotherFlag = this.GetNearestFlag (0, -1, selectedPos);
		}

		if (PlayerBindings.Instance.bindings.move.Down.WasPressed) {
			anotherFlag = this.GetNearestFlag (0, 1, selectedPos);
		}
			
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed) {
			anotherFlag = this.GetNearestFlag (1, 0, selectedPos);
		}

		if (PlayerBindings.Instance.bindings.move.Right.WasPressed) {
			anotherFlag = this.GetNearestFlag (-1, 0, selectedPos);
		}

		if (anotherFlag != null) {
			currentSelect.selected = false;
			anotherFlag.selected = true;

			// Stores the list position of the newly selected flag, opens it as if clicked, and
			// moves the gamepad cursor back to the first campaign button.
			int index = 0;
			foreach (FlagObject flagObject in this.flagObjectList) {
				if (flagObject.selected) {
					this.currentSelectedFlagIndex = index;
					this.flagObjectList.ElementAt (index).OnMouseDown ();
					this.campaignButtonsForGamePad.selectedIndex = 0;
					this.campaignButtonsForGamePad.refreshSelection ();
				}
				index++;
			}
			Debug.Log ("new currentSelectedFlagIndex = " + this.currentSelectedFlagIndex);
		}
	}

	/// <summary>
	/// Scores every unselected flag by |dx| + |dy| from selectedPos and returns the lowest, or null
	/// if none lies in that direction. The non-zero argument gives the sign that selectedPos minus
	/// the candidate must share; zero counts as matching.
	/// </summary>
	public FlagObject GetNearestFlag (int x, int y, Vector2 selectedPos){
		float currentMinValue = 99999f;
		FlagObject nearestFlag = null;
		foreach (FlagObject flagObject in this.flagObjectList) {
			if (flagObject.selected) {
				continue;
			}
			float f = selectedPos.x - flagObject.transform.GetComponent<RectTransform>().localPosition.x;

			if (! haveSameSign (f, x) && x != 0 ) {
				continue;
			}
			float f2 = selectedPos.y - flagObject.transform.GetComponent<RectTransform>().localPosition.y;

			if (! haveSameSign (f2, y) && y != 0 ) {
				continue;
			}

			// Flags in the same column (horizontal moves) or row (vertical moves) are excluded,
			// and the off-axis distance counts triple. Example for Right from (0,0): a flag at
			// (100,50) scores 100 + 150 = 250 and one at (150,0) scores 150, so the level flag
			// wins. A flag at (-10,0) fails the sign test.
			if (x != 0) {
				if (f == 0) {
					continue;
				}
				f2 *= 3; // we do that to take a priority on this axe
			}

			if (y != 0) {
				if (f2 == 0) {
					continue;
				}
				f *= 3; // we do that to take a priority on this axe
			}

			float currentValue = Mathf.Abs(f) + Mathf.Abs(f2);

			if (currentValue < currentMinValue) {
				nearestFlag = flagObject;
				currentMinValue = currentValue;
			}
		}
		return nearestFlag;
	}

	public FlagObject GetCurrentSelectedFlagObject(){
		foreach (FlagObject flagObject in this.flagObjectList) {
			if (flagObject.selected) {
				return flagObject;
			}
		}
		return null;
	}

	private bool haveSameSign(float num1, float num2){
		if (num1 > 0 && num2 < 0) {
			return false;
		}
		if (num1 < 0 && num2 > 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// questSelected is used directly as a flagObjectList position. Past the end it wraps to the
	/// first entry, and the gamepad cursor resets.
	/// </summary>
	public void showNext(){
		int index = PlayerModel.Instance.campaignMain.questSelected + 1;
		if (index >= this.flagObjectList.Count) {
			index = 0;
		}
		this.flagObjectList.ElementAt (index).OnMouseDown ();
		this.campaignButtonsForGamePad.selectedIndex = 0;
		this.campaignButtonsForGamePad.refreshSelection ();
	}

	public void showPrevious(){
		int index = PlayerModel.Instance.campaignMain.questSelected - 1;
		// When questSelected is 69, the step goes to the current quest id instead of 68.
		if (index + 1 == 69) {
			index = PlayerService.getCurrentQuestId ();
		}
		if (index < 0) {
			index = this.flagObjectList.Count - 1;
		}
		this.flagObjectList.ElementAt (index).OnMouseDown ();
		this.campaignButtonsForGamePad.selectedIndex = 0;
		this.campaignButtonsForGamePad.refreshSelection ();
	}

	public void zoomLess(){
		this.zoomLess (scrollSpeed);
	}

	/// <summary>
	/// Clamps at the floor; for example 0.35 - 0.1 = 0.25 becomes 0.3.
	/// </summary>
	public void zoomLess(float speed){
		currentZoom -= speed;
		if (currentZoom < zoomMin) {
			currentZoom = zoomMin;
		}
		this.worldmap.GetComponent<RectTransform> ().localScale = new Vector3(currentZoom, currentZoom, 1f);
	}

	public void zoomMore(){
		this.zoomMore (scrollSpeed);
	}
	public void zoomMore(float speed){
		currentZoom += speed;
		if (currentZoom > zoomMax) {
			currentZoom = zoomMax;
		}
		this.worldmap.GetComponent<RectTransform> ().localScale = new Vector3(currentZoom, currentZoom, 1f);
	}

	public void loadFlags(){
		this.flags = new Dictionary<int, FlagObject> ();
		// index is both the quest's position in the list and the child index of its flag. The path
		// into quest n is path child n - 1, so the first quest has no path.
		int index = -1;
		foreach (Quest quest in GameModel.Instance.GetQuestList()) {
			index++;
			int indexPath = index - 1;
			// Running out of flag children ends the whole method, which also skips the shop,
			// workshop and gamepad refresh below.
			if (this.questPrefabList.transform.childCount <= index) {
				Debug.Log ("dungeon icon for quest " + index + " not found in questPrefabList");
				return;
			}

			FlagObject flagObject = this.questPrefabList.transform.GetChild (index).GetComponent<FlagObject> ();

			PathBetweenFlag pathBetweenFlag = null;
			if (indexPath != -1 && this.pathPrefabList.transform.childCount > indexPath ) {
				pathBetweenFlag = this.pathPrefabList.transform.GetChild (indexPath).GetComponent<PathBetweenFlag> ();
				pathBetweenFlag.done = false;
			}

			// A quest following an optional one animates in while the current quest is the one
			// just before it. Its path animation plays once, tracked on the player, and is shown
			// as done afterwards.
			if (quest.previousQuestIsOptional) {
				if (PlayerService.getCurrentQuestId () == quest.number - 1) {
					flagObject.GetComponent<Animator>().SetTrigger("coming");
					if (!PlayerModel.Instance.player.animationForSecondaryFlagHasBeenPlayed) {
						PlayerModel.Instance.player.animationForSecondaryFlagHasBeenPlayed = true;
						pathBetweenFlag.showPathWithAnimation();
					} else {
						pathBetweenFlag.showPathDone();
					}
				}
			}

			// Inaccessible quests are hidden and left out of both collections. The exception is an
			// infinite dungeon, when that mode is enabled and the current quest id is past the
			// number of quests in theme 1.
			if (!PlayerService.canAccessQuest (quest)) {
				if (quest.isInfiniteDungeon) {
					if (DevUtils.isInfiniteDungeonEnabled && PlayerService.getCurrentQuestId () > DRUtils.getNumberOfQuestPerTheme (1)) {
						// continue
					} else {
						flagObject.gameObject.SetActive (false);
						continue;
					}
				} else {
					flagObject.gameObject.SetActive (false);
					continue;
				}
			}
			flagObject.gameObject.SetActive (true);

			flagObject.SetQuest (quest);
			flagObject.loadForQuestFinished (PlayerService.getQuestFinishedInformation (quest.number));

			this.flags.Add (quest.number, flagObject);
			this.flagObjectList.Add (flagObject);

			// The current quest's arrival animation plays only on the first load, tracked by
			// animationForFlagHasBeenPlayed. Every other incoming path is simply shown as done.
			if (quest.number == PlayerService.getCurrentQuestId () && !quest.previousQuestIsOptional) {
				if (!PlayerModel.Instance.player.animationForFlagHasBeenPlayed) {  
					PlayerModel.Instance.player.animationForFlagHasBeenPlayed = true;
					flagObject.GetComponent<Animator>().SetTrigger("coming");
					if(pathBetweenFlag != null){
						pathBetweenFlag.showPathWithAnimation();
					}
				} else {
					if(pathBetweenFlag != null){
						pathBetweenFlag.showPathDone();
					}							
				}
			} else {
				if(pathBetweenFlag != null){
					pathBetweenFlag.showPathDone();
				}						
			}
				
			// The current quest's flag starts selected, giving gamepad navigation its starting
			// point.
			if (PlayerService.getCurrentQuestId () == quest.number) {
				flagObject.selected = true;
				if (PlayerModel.Instance.campaignMain != null) {					
					PlayerModel.Instance.campaignMain.loadQuestInfo (quest);
				}
			}
		}

		if (MenuService.canAccessShop ()) {
			this.shopButton.SetActive (true);
		}

		if (MenuService.canAccessWorkshop ()) {
			this.workshopButton.SetActive (true);
		}

		if (DevUtils.hasAGamePad()) {
			this.campaignButtonsForGamePad.refreshSelection ();
		}
	}

	public void unselectAll(){
		foreach (KeyValuePair<int,FlagObject> entry in this.flags) {
			entry.Value.selected = false;
		}
	}

	public void customMapForChinese () {
		if (DevUtils.isInChinese ()) {
			this.worldmap.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("sprites/campaign/worldmap_CN");
		} else {
			this.worldmap.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("sprites/campaign/worldmap");
		}
	}

}
