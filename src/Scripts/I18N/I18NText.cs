/*
 * Sets the Text on the same object to the localized string for key. This happens at Start when a
 * Text is present, and again whenever changeKey or reloadText is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class I18NText : MonoBehaviour {
	public string key;

	// Use this for initialization
	public void Start () {
		if (GetComponent<Text>() != null) {
			reloadText();
		}
	}
	public void changeKey(string _key) {
		this.key = _key;
		reloadText();
	}
	public void reloadText() {
		GetComponent<Text>().text = Strings.Get(key);
	}
}
