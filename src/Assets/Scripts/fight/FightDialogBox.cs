/*
 * Shows a localized message on the fight screen and runs callbacks once the player dismisses it.
 * showDialog stores the callbacks and links the fight's raycast object to this box. close hides
 * the box; half a second later it runs the close callback, then the optional delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using InControl;

public class FightDialogBox : MonoBehaviour {

    public Text dialogText;
    private Action callbackOnClose;
    public Action delegateAction;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate () {
        // While another focused popup is open, the A press is left to that popup.
        if( RaycastDetector.isAnyPopupWithFocusOpened(this.gameObject) ){
            return;
        }
        if (PlayerBindings.Instance.bindings.A.WasPressed) { this.close(); }
    }

    /*
     *  ACTION
     */
    public void showDialog(string tag, Action closeAction, Action delegateAction){
        dialogText.text = Strings.Get(tag);
        this.gameObject.SetActive(true);
        this.callbackOnClose = closeAction;
        this.delegateAction = delegateAction;
        FightDialogBoxRaycast raycast = FightModel.Instance.fightMain.fightDialogBoxRaycast;
        raycast.linkedDialogBox = this;
        raycast.gameObject.SetActive(true);
    }

    public void close(){
        // An already hidden box returns here, so a repeated close queues no second callback.
        if (!this.gameObject.activeSelf) { return; }
        this.gameObject.SetActive(false);
        // Invoked by method name, so renaming callOnDelegateActions breaks this call.
        this.Invoke("callOnDelegateActions",0.5f);
    }

    public void callOnDelegateActions(){
        // Called without a null check, so showDialog needs a non-null closeAction.
        this.callbackOnClose();
        if(this.delegateAction != null){
            this.delegateAction();
        }
    }
}
