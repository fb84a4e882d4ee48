/*
 * Form that builds a new IABehaviour from a typed spell id, condition, value and bonus. It appends
 * the behaviour to GameModel's list, has the owner export and redraw, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourWindow : MonoBehaviour {

	public InputField spellId;
	public InputField conditionValue;
	public BehaviourConditionDropdown dropdown;
	public InputField priorityBonus;

	public BehaviourEditorMain delegateHandler;

	// Use this for initialization
	void Start () {
		// Start runs once per component, so the zeroed fields and NONE selection are set only the
		// first time. Reopening the window later keeps the last values that were typed.
		clean();
		dropdown.Load();
		dropdown.changeValue(0);
	}

	// Update is called once per frame
	void Update () {

	}

	public void clean() {
		spellId.text = "0";
		priorityBonus.text = "0";
		conditionValue.text = "0";
	}
	public void addNewBehaviour() {
		Debug.Log("add new behaviour");
		IABehaviour ia = new IABehaviour();
		// All parsing happens before the list is touched, so bad text throws without adding
		// anything.
		ia.spellId = int.Parse(spellId.text);
		PriorityChange pc = new PriorityChange();
		pc.condition = (PriorityCondition)dropdown.getValue();
		pc.conditionValue = int.Parse(conditionValue.text);
		pc.priorityBonus = int.Parse(priorityBonus.text);
		ia.priorityChange = pc;
		GameModel.Instance.IABehaviourList.Add(ia);
		Debug.Log("new number : " + GameModel.Instance.IABehaviourList.Count);
		delegateHandler.export();
		delegateHandler.reloadList();
		close();
	}
	public void close() {
		gameObject.SetActive(false);
	}
}
