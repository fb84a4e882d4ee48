/*
 * Shows a message panel with an optional icon, and hides it when the A binding is pressed. Each
 * show method sets the text, activates the panel and places the text; the sprite overload first
 * runs the plain one, then moves the text right and shows the given sprite. LateUpdate schedules
 * hide, which deactivates the panel, then runs and clears actionAfterHide.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class InfoContainer : MonoBehaviourAdaptedOnMobile {

	public Text infoText;
  	public Image infoImage;
	public Action actionAfterHide;

	public InfoContainer(){
	}

	protected void Start () {
		base.Start ();
		gameObject.SetActive (true);
	}
	
	protected void Update () {

	} 

	protected void LateUpdate () {

		if(PlayerBindings.Instance.bindings.A.WasPressed){
			// Invoke by name calls hide 0.1 seconds later rather than in this frame.
			Invoke("hide" , 0.1f);
		}
	}

	public void showInfo(String info){
		showInfoDuring (info, 3.5f);
	}

	public void showInfo(String info, String spritePath){
		showInfoDuring (info, 3.5f, spritePath);
	}

	public void showInfoDuring(String info, float duration){
		infoText.text = info;
		gameObject.SetActive (true);
		infoText.transform.localPosition = new Vector2 (0f, 0.27f * 100);  // text localPosition x & y
		if (infoImage != null) {
			infoImage.gameObject.SetActive(false);
			infoImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/infoIcon");
	    }
	}
	
	public void showInfoDuring(String info, float duration, String spritePath){
		showInfoDuring (info, duration);
		infoText.transform.localPosition = new Vector2 (0.45f * 100, 0.27f * 100);  // text localPosition x & y

		if (infoImage != null) {
			infoImage.gameObject.SetActive(true);
			infoImage.sprite =  SpriteCacheGetter.GetSpriteCache().GetSprite(spritePath);
		}
	}

	public void setInfoWindowAsBlocker (){
		// After this, the next hide quits the application.
		actionAfterHide = quitApplication;
	}

	public void quitApplication(){
		Application.Quit ();
	}

	public void hide(){
		gameObject.SetActive (false);

		if(actionAfterHide != null){
			actionAfterHide ();
			// Cleared after running, so each assigned callback fires once.
			actionAfterHide = null;
		}
	}
}
