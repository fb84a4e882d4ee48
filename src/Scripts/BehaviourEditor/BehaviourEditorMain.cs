/*
 * Admin screen that lists each IABehaviour held in GameModel as an editor row, sorted by spellId,
 * and saves the whole list to admin/IABehaviours.json. Rows and the new-behaviour window keep this
 * object as their delegate and call export and reloadList after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using LitJson;

public class BehaviourEditorMain : MonoBehaviour {

	public GameObject behaviourList;

	public NewBehaviourWindow newBehaviourWindow;

	// Use this for initialization
	void Start () {
		// Links the window back to this editor before the list is first drawn.
		newBehaviourWindow.delegateHandler = this;
		reloadList();
	}

	// Update is called once per frame
	void Update () {

	}

	public void reloadList() {
		Debug.Log("refresh list");
		// Old rows are destroyed first, but Destroy is deferred to the end of the frame, so they
		// stay under the parent until then.
		foreach (Transform child in behaviourList.transform) {
			GameObject.Destroy(child.gameObject);
		}
		// Sorts the shared GameModel list in place, so export writes the list in this same order.
		GameModel.Instance.IABehaviourList.Sort(new IABehaviourComparator());
		foreach (IABehaviour ia in GameModel.Instance.IABehaviourList) {
			GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/admin/IABehaviourEditor"));
			prefab.GetComponent<IABehaviourEditor>().loadBehaviour(ia, this);
			prefab.transform.SetParent(behaviourList.transform);
			prefab.transform.localScale = new Vector3(1, 1, 1);
			prefab.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	public void export() {
		//save
		string jsonString = JsonMapper.ToJson(new IABehaviourList() { list = GameModel.Instance.IABehaviourList });
		// Creates the admin folder first so the write does not depend on that folder already
		// existing.
		Directory.CreateDirectory(ContextWriter.getPathOfFile("admin"));
		Debug.Log("saved at : " + ContextWriter.getPathOfFile("admin/IABehaviours.json"));
		ContextWriter.WriteInFilePath(ContextWriter.getPathOfFile("admin/IABehaviours.json"), jsonString);
	}

	public void newBehaviour() {
		newBehaviourWindow.gameObject.SetActive(true);
	}

}
