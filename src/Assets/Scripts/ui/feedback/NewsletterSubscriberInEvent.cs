/*
 * Offline email sign-up. Valid-looking addresses are appended to a local text file as a
 * semicolon-separated list, and F5 or Ctrl+N shows that file's path in a text field. ResetTheGame
 * erases player data and reloads the splash scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace feedback {
	/** Specifically for event where we still haven't server functionnality for saving adresse */
	public class NewsletterSubscriberInEvent : MonoBehaviour {

		public InputField emailInputField;
		
		public Button registerButton;

		public InputField secretPathText;

		public void Start () {
			emailInputField.gameObject.SetActive (true);
			registerButton.gameObject.SetActive (true);

			RectTransform rectTransform = this.GetComponent<RectTransform> ();
			rectTransform.localPosition = new Vector3 (0, 0, 0);

			if (DevUtils.hasAGamePad()) {
				emailInputField.Select();
				emailInputField.ActivateInputField();
			}

		}

		void Update () {
			// Register is enabled only for text that contains both "@" and ".", is not empty, and
			// is not the "saved" marker left after a save.
			registerButton.interactable = !emailInputField.text.Equals(string.Empty) && !emailInputField.text.Equals("saved") && emailInputField.text.Contains("@") && emailInputField.text.Contains(".");


			if (Input.GetKeyDown (KeyCode.F5)) {
				this.ShowSecretPath();
			}

			if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {

				if(Input.GetKeyDown(KeyCode.N)) {
					this.ShowSecretPath();
				}
			}
		}

		public void ShowSecretPath () {
			secretPathText.text = ContextWriter.getPathOfFile("adressMailing.txt");

			secretPathText.gameObject.SetActive (true);
		}

		public void ResetTheGame () {
			PlayerService.eraseAllDatas ();
			SceneTransition.LoadScene("SplashScene");
		}
		

		public void SaveMail () {


			registerButton.interactable = false;
			registerButton.interactable = false;

			// The button is re-enabled after two seconds, whether or not the save goes ahead.
			this.Invoke("buttonBack",2);

			string mail = emailInputField.text;

			if (mail.Equals (string.Empty)) {
				return;	
			}

			Debug.Log ("save adresse : " + emailInputField.text);

			string emailSaved = ContextWriter.ReadWithPath(ContextWriter.getPathOfFile("adressMailing.txt"));

			Debug.Log("path of file : " + ContextWriter.getPathOfFile("adressMailing.txt"));
			if (emailSaved.Equals (string.Empty)) {
				emailSaved += mail;
			} else {
				emailSaved += ";" + mail;
			}

			ContextWriter.WriteInFilePath(ContextWriter.getPathOfFile("adressMailing.txt"), emailSaved);

			// Putting "saved" in the field keeps Register disabled through Update until the text
			// is changed.
			emailInputField.text = "saved";
		}

		public void buttonBack () {
			registerButton.interactable = true;
		}
	}
	

}
