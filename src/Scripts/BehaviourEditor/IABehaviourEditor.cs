/*
 * One editable row of the behaviour editor. loadBehaviour fills the fields from a behaviour and
 * keeps a reference to it; updateBehaviour writes the fields back into that same object;
 * deleteBehaviour removes it from GameModel. Each change calls the owner's export so the saved
 * file matches memory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class IABehaviourEditor : MonoBehaviour {

	public Image spellImage;
	public Text spellName;
	public InputField conditionValue;
	public BehaviourConditionDropdown dropdown;
	public InputField priorityBonus;

	private IABehaviour linkedBehaviour;

	private BehaviourEditorMain delegateHandler;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void loadBehaviour(IABehaviour behaviour, BehaviourEditorMain delegateHandler) {
		this.delegateHandler = delegateHandler;
		linkedBehaviour = behaviour;
		// Name and icon are set only when spellId is a valid index into the spell list; otherwise
		// the prefab's defaults stay.
		if (behaviour.spellId >= 0 && behaviour.spellId < GameModel.Instance.spellList.Count()) {
			Spell s = GameModel.Instance.spellList.ElementAt(behaviour.spellId);
			spellName.text = Strings.Get(s.name);
			spellImage.sprite = Resources.Load<Sprite>(s.getSpriteName());
		}

		conditionValue.text = behaviour.priorityChange.conditionValue.ToString();
		dropdown.Load();
		dropdown.changeValue(-1);
		// An enum's hash code is its underlying int, and that int equals the option index, because
		// BehaviourConditionDropdown adds options in enum order.
		dropdown.changeValue(behaviour.priorityChange.condition.GetHashCode());
		priorityBonus.text = behaviour.priorityChange.priorityBonus.ToString();
	}
	public void updateBehaviour() {
		PriorityChange pc = new PriorityChange();
		// Both int.Parse calls run before the assignment below, so non-numeric text throws and
		// leaves the linked behaviour unchanged.
		pc.condition = (PriorityCondition)dropdown.getValue();
		pc.conditionValue = int.Parse(conditionValue.text);
		pc.priorityBonus = int.Parse(priorityBonus.text);
		linkedBehaviour.priorityChange = pc;
		delegateHandler.export();
	}
	public void deleteBehaviour() {
		GameModel.Instance.IABehaviourList.Remove(linkedBehaviour);
		delegateHandler.export();
		delegateHandler.reloadList();
	}
}
