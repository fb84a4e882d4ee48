/*
 * Shows one characteristic in the stats popup and recomputes it every LateUpdate. With a
 * linkedFighter it reads that fighter. Otherwise it reads EquipmentMain's selected warrior and
 * adds the equipment and flat effect bonus through loadBonus. On hover it shows the base value
 * with the signed bonus beside it; on exit it shows the displayed value, colored by the bonus
 * sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatContainer : CaractViewer {

	public Fighter linkedFighter;
	/// <summary>
	/// Set only by loadBonus, so on the linkedFighter path it keeps whatever value it last had.
	/// </summary>
	public int bonusValue;

	public Text caractLabel;
	public GameObject bonusLabel;

	public void Start() {
		base.Start ();
		bonusLabel.SetActive (false);
	}

	public void Update() {
		base.Update ();
	}

	public void LateUpdate () {
		base.LateUpdate ();

		if (linkedFighter == null) {
			if( EquipmentMain.selectedWarrior == null) {
				return;
			}
			value = EquipmentMain.selectedWarrior.getCaractValue(caract);
			loadWithCaract (value, caract, EquipmentMain.selectedWarrior.effectManager.effectAppliedList);
			loadBonus();
		} else {
			value = linkedFighter.getFighter().getCaractValue(caract);
			loadWithCaract (value, caract, linkedFighter.getEffectManager().effectAppliedList);
		}

		// Reapplies the hover or exit presentation after this frame's reload, so the hovered view
		// persists.
		if (isCurrentHover) {
			OnMouseEnter();
		} else {
			OnMouseExit();
		}
	}

	public void OnMouseEnter() {
		if (bonusValue == 0) {
			bonusLabel.SetActive (false);
			return;
		}
		valueText.GetComponent<Text>().color = Color.white;
		// Shows the value without the bonus, e.g. value 12 with bonus 3 shows 9 next to a green
		// "+3".
		int nonBonusValue = value - bonusValue;
		valueText.text = nonBonusValue + "";
		bonusLabel.SetActive (true);
		if (bonusValue > 0) {
			bonusLabel.GetComponent<Text>().color = Color.green;
			bonusLabel.GetComponent<Text>().text = "+" + bonusValue;
		} else if (bonusValue < 0) {
			bonusLabel.GetComponent<Text>().color = ColorsUtil.redColor;
			bonusLabel.GetComponent<Text>().text = "" + bonusValue;
		}
		// The description key is the caract with its first letter upper-cased plus "Desc", e.g.
		// "armor" gives "ArmorDesc".
		hoverText.GetComponent<I18NText> ().key = DRStringUtil.FirstCharToUpper (caract) + "Desc";
		hoverText.GetComponent<I18NText> ().reloadText ();
	}

	public void OnMouseExit() {
		base.OnMouseExit ();
		valueText.text = displayedValue;
		bonusLabel.SetActive (false);
		if (bonusValue > 0) {
			valueText.GetComponent<Text>().color = Color.green;
		} else if (bonusValue < 0) {
			valueText.GetComponent<Text>().color = Color.red;
		} else {
			valueText.GetComponent<Text>().color = Color.white;
		}
	}

	public void loadBonus() {

		// Without equipment bonus data, bonusValue keeps its previous value.
		if (EquipmentMain.equipmentBonus == null) {
			return;
		}

		int caractBonusValue = EquipmentMain.equipmentBonus.getCaractValue (caract);

		// Flat bonuses from the warrior's active effects are added on top of the equipment bonus.
		caractBonusValue += EquipmentMain.selectedWarrior.effectManager.getFlatBonusForCaract(caract);

		bonusValue = caractBonusValue;

		// Only armor and mr reload with the bonus added to the shown value. For other caracts the
		// bonus appears only through hover and the exit coloring.
		if (caract == "armor" || caract == "mr") {
			loadWithCaract(value+caractBonusValue, caract, EquipmentMain.selectedWarrior.effectManager.effectAppliedList);
			if(caractBonusValue > 0) {valueText.color = Color.green;}
			else if(caractBonusValue < 0) {valueText.color = Color.red;}
			else {valueText.color = Color.white;}
		} else {
			valueText.color = Color.white;
		}
	}
}
