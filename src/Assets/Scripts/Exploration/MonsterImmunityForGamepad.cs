/*
 * Lets a gamepad move a highlight across the resistance icons of several monster panels.
 * RefreshEffectInformationList gathers the icons, SetAsActive enables the mode, the X button
 * toggles whether the highlight is shown, and directional presses move it to the nearest icon in
 * that direction. The highlighted icon is found by reading each icon's over object, so OnMouseOver
 * and OnMouseExit are what actually move the selection. currentSelectedEffectIndex remembers the
 * position so the highlight can be restored after hiding.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using InControl;

public class MonsterImmunityForGamepad : MonoBehaviour {

	public GameObject xToDisplay;
	public GameObject selectorMonsterPanel;
	public List<EffectInformation> effectInformationList = new List<EffectInformation>();
	
	public bool isActive = false;
	public bool isDisplaying = false;
	public bool onlyImmunityAvailable = false;
	public List<GameObject> monsterDetailList;

	/// <summary>
	/// Index into effectInformationList of the highlighted icon; RefreshSelectedElement clamps it
	/// to the list size.
	/// </summary>
	public int currentSelectedEffectIndex;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void LateUpdate() {
		if (!this.isActive) {
			return;
		}

		// X toggles the highlight on and off; directional input is ignored while it is hidden.
		if (PlayerBindings.Instance.bindings.X.WasPressed) {
			isDisplaying = !isDisplaying;
			RefreshSelectedElement();
		}

		if (!isDisplaying) {
			return;
		}

		if (DevUtils.hasAGamePad()) {
			HandleMoveWithGeometry();
		}
	}

	/// <summary>
	/// Moves the highlight one step in the pressed direction, and does nothing when no icon is
	/// highlighted yet. Up passes y = -1 and Left passes x = 1 because GetNearestEffect measures
	/// the offset as selected minus candidate.
	/// </summary>
	public void HandleMoveWithGeometry() {
		EffectInformation defaultInfo = GetCurrentSelectedEffectInformation();
		EffectInformation nearestInfo = null;
		if (defaultInfo == null){
			return;
		}
		Vector2 defaultPos = defaultInfo.transform.GetComponent<RectTransform>().position;
		
		if (PlayerBindings.Instance.bindings.move.Up.WasPressed) {
			nearestInfo = GetNearestEffect(0, -1, defaultPos);
		}
		if (PlayerBindings.Instance.bindings.move.Down.WasPressed) {
			nearestInfo = GetNearestEffect(0, 1, defaultPos);
		}
		if (PlayerBindings.Instance.bindings.move.Left.WasPressed) {
			nearestInfo = GetNearestEffect(1, 0, defaultPos);
		}
		if (PlayerBindings.Instance.bindings.move.Right.WasPressed) {
			nearestInfo = GetNearestEffect(-1, 0, defaultPos);
		}

		if (nearestInfo != null){
			defaultInfo.OnMouseExit();

			nearestInfo.OnMouseOver();
		
			// Re-reads which icon now has its over object active, so the stored index follows the
			// new highlight.
			int index = 0;
			foreach (EffectInformation effectInfo in effectInformationList)	{
				if (effectInfo.over.activeInHierarchy) {
					currentSelectedEffectIndex = index;
				}
				index ++;
			}
		}
	}

	/// <summary>
	/// Chooses the icon closest to selectedPos on the requested side, using a Manhattan distance
	/// with the off-axis offset weighted three times. Moving right from (0,0), an icon at (50,0)
	/// scores 50 and one at (20,20) scores 20 + 60 = 80, so (50,0) wins. Icons level with the
	/// selection on the movement axis are skipped, and the already highlighted icon is never
	/// returned.
	/// </summary>
	public EffectInformation GetNearestEffect(int x, int y, Vector2 selectedPos) {
		float currentMin = 99999;
		EffectInformation nearestElement = null;

		foreach (EffectInformation effectInfo in effectInformationList)	{
			// Skips the icon that is currently highlighted.
			if (effectInfo.over.activeInHierarchy) {
				continue;
			}
			var effectInfoPos = effectInfo.transform.GetComponent<RectTransform>().position;
			
			float posX = selectedPos.x - effectInfoPos.x;
			// Drops candidates on the wrong side; HaveSameSign treats zero as matching, so aligned
			// icons pass here and are filtered by the zero checks below.
			if ((HaveSameSign(posX, x) == false) && (x != 0))
			{
				continue;
			}
			float posY = selectedPos.y - effectInfoPos.y;
			if ((HaveSameSign(posY, y) == false) && (y != 0))
			{
				continue;
			}
			if (x != 0) {
				if (posX == 0) {
					continue;
				}
				posY *= 3;
			}
			if (y != 0) {
				if (posY == 0) {
					continue;
				}

				posX *= 3;
			}

			float distance = Mathf.Abs(posX) + Mathf.Abs(posY);
			if (distance < currentMin) {
				nearestElement = effectInfo;
				currentMin = distance;
			}
		}
		return nearestElement;
	}

	public EffectInformation GetCurrentSelectedEffectInformation() {
		foreach (EffectInformation effectInfoItem in effectInformationList) {

			if (effectInfoItem.over.activeInHierarchy) {
				return effectInfoItem;
			}
		}

		return null;
	}

	/// <summary>
	/// Reports false only when one value is strictly positive and the other strictly negative.
	/// </summary>
	private bool HaveSameSign(float num1, float num2)  {

		if (num1 > 0 && num2 < 0)
			return false;
		if (num1 < 0 && num2 > 0)
			return false;

		return true;
	}

	/// <summary>
	/// Rebuilds the list from the direct children of each panel's resistanceList, in panel order.
	/// Entries without a MonsterPanel or EffectInformation are skipped.
	/// </summary>
	public void RefreshEffectInformationList() {
		this.effectInformationList = new List<EffectInformation>();

		for (int i = 0; i < this.monsterDetailList.Count; i++) {
			MonsterPanel monsterPanel = this.monsterDetailList[i].GetComponent<MonsterPanel>();
			if (monsterPanel != null) {
				for (int j = 0; j < monsterPanel.resistanceList.transform.childCount; j++) {
					EffectInformation effectInfo = monsterPanel.resistanceList.transform.GetChild(j).GetComponent<EffectInformation>();
					if (effectInfo != null) {
						this.effectInformationList.Add(effectInfo);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clamps the stored index, for example to 1 when only two icons remain, then highlights that
	/// icon only while the mode is active and displaying, and un-highlights it otherwise.
	/// </summary>
	public void RefreshSelectedElement() {
		if (effectInformationList.Count == 0) {
			return;
		}
		if (currentSelectedEffectIndex >= effectInformationList.Count) {
			currentSelectedEffectIndex = effectInformationList.Count - 1;
		}
		if (isActive && isDisplaying) {
			effectInformationList.ElementAt<EffectInformation>(currentSelectedEffectIndex).GetComponent<EffectInformation>().OnMouseOver();
		}
		else {
			effectInformationList.ElementAt<EffectInformation>(currentSelectedEffectIndex).GetComponent<EffectInformation>().OnMouseExit();
		}
	}

	public void SetAsActive() {
		this.isActive = true;
		RefreshSelectedElement();
		xToDisplay.SetActive(true);
		selectorMonsterPanel.SetActive(!onlyImmunityAvailable);
		// Starts hidden even after activation; the monster selector panel is shown only when
		// onlyImmunityAvailable is false.
		isDisplaying = false;
	}

	public void SetAsUnactive() {
		this.isActive = false;
		RefreshSelectedElement();
		xToDisplay.SetActive(false);
		selectorMonsterPanel.SetActive(false);
		isDisplaying = false;
	}
}
