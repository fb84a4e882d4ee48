/*
 * Yes/no dialog: load opens it with a message and a confirm callback, and confirm or cancel closes
 * it. Every load clears cancelAction, so a cancel callback has to be assigned after loading.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : MonoBehaviourAdaptedOnMobile {

    public Text contentText;
    public Button cancelButton;
	public Button confirmButton;	

    public Action confirmAction;
    public Action cancelAction;

	void Start () {
        base.Start();
        // Sets the focused-popup tag at start, whatever tag the object had in the scene.
        this.tag = "PopupWindowWithFocus";
    }
	
	// Update is called once per frame
	void Update () {
				
	}

	void LateUpdate(){
		if (RaycastDetector.isAnyPopupWithFocusOpened (this.gameObject)) {
			return;
		}
	}

    public void load(string textKey, Action _confirmAction){
        this.gameObject.SetActive(true);
        confirmAction = _confirmAction;
        cancelAction = null;
        this.contentText.text = Strings.Get(textKey);
    }

    public void load(string textKey, string cancelTextKey,string confirmTextKey, Action _confirmAction){
        this.gameObject.SetActive(true);
        confirmAction = _confirmAction;
        cancelAction = null;
        // Turns the localized text component back on, since changeContentText turns it off, then
        // shows the given key.
        this.contentText.GetComponent<I18NText>().enabled = true;
        this.contentText.GetComponent<I18NText>().key = textKey;
        this.contentText.GetComponent<I18NText>().reloadText();
        this.cancelButton.GetComponentsInChildren<I18NText>().ElementAt(0).changeKey(cancelTextKey);
        this.confirmButton.GetComponentsInChildren<I18NText>().ElementAt(0).changeKey(confirmTextKey);
    }

    public void changeContentText(string text){
        // The localizing component is switched off before the literal text is set.
        this.contentText.GetComponent<I18NText>().enabled = false;
        this.contentText.text = text;
    }

    public void changeCancelTextKey(string cancelTextKey){
        this.cancelButton.GetComponentsInChildren<I18NText>().ElementAt(0).changeKey(cancelTextKey);
    }

	public void confirm(){
        Debug.Log("confirm !! ");
		// Hidden before the callback runs, so a callback that loads the dialog again leaves it
		// open. confirmAction must be set.
		this.gameObject.SetActive (false);
		this.confirmAction ();
    }

    public void cancel(){
        // cancelAction is optional, and the dialog hides after it runs.
        if(cancelAction != null){
            this.cancelAction();
        }
		this.gameObject.SetActive (false);
	}
		

}
