/*
 * Every LateUpdate, copies isLocked to the lock icon and, inverted, to the Button's interactable
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour {
	public bool isLocked;
	public GameObject lockIcon;

	void LateUpdate() {
		GetComponent<Button>().interactable = !isLocked;
		lockIcon.SetActive(isLocked);
	}
}
