/*
 * Newsletter prompt that sends the typed address through SaveMailService. A loader is shown and
 * the close button locked while the request runs; success swaps the input for a thank-you message,
 * and failure just unlocks the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsletterSubscriber : MonoBehaviour {

	private SaveMailService saveMailService;

	public Text thankYou;

	public InputField emailInputField;

	public GameObject loader;

	public Button closeButton;

	// Use this for initialization
	public void Start () {
		loader.SetActive (false);
		emailInputField.gameObject.SetActive (true);
		thankYou.gameObject.SetActive (false);

		this.emailInputField.Select ();

		RectTransform rectTransform = this.GetComponent<RectTransform> ();
		rectTransform.localPosition = new Vector3 (0, 0, 0);
	}

	void Update () {
		// The service is ticked here each frame and dropped once its Update returns true.
		if (saveMailService != null && saveMailService.Update()) {
			this.saveMailService = null;		
		}

		// The A binding runs the same path as SaveAndContinue, which saves the address and hides
		// the panel.
		if (PlayerBindings.Instance.bindings.A.WasPressed) {
			this.SaveAndContinue();
		}
	}

	public void Continue () {
		this.gameObject.SetActive(false);
	}

	public void SaveMail () {

		closeButton.interactable = false;
		loader.SetActive (true);

		SaveMailRequest request = new SaveMailRequest(emailInputField.text);
		this.saveMailService = new SaveMailService (SendMailSuccess, SendMailFail, request);
		this.saveMailService.Start ();
	}

	public void SaveAndContinue () {
		this.SaveMail ();

		this.Continue ();
	}

	public void SendMailSuccess () {
		loader.SetActive (false);

		this.emailInputField.gameObject.SetActive (false);

		this.thankYou.gameObject.SetActive (true);
		closeButton.interactable = true;
	}

	public void SendMailFail () {
		loader.SetActive (false);
		closeButton.interactable = true;
	}


}
