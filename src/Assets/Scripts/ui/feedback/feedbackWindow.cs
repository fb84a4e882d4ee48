/*
 * Feedback dialog that sends text, an optional email and an optional screenshot through
 * FeedbackService. Turning the screenshot toggle on hides the panel and captures the screen to
 * feedback.png under persistentDataPath; two seconds later that file is loaded as a preview and
 * the panel returns. Sending reads the same file back as Base64. On success the email is stored on
 * the player and the window closes, and on failure the buttons are unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class feedbackWindow : MonoBehaviour {
	
	public InputField feedbackField = null;
	public InputField emailField = null;
	
	public Toggle screenshotToggle = null;
	
	public Button closeButton = null;
	public Button sendButton = null;

	public GameObject loader = null;

	public Image screenshotPreview;

	public GameObject shortcutText;

	private FeedbackService feedbackService = null;

	private string filename = "feedback.png";

	// Use this for initialization
	void Start () {
		this.loader.SetActive (false);
		RectTransform rectTransform = this.GetComponent<RectTransform> ();
		rectTransform.localPosition = new Vector3 (0, 0, 0);

		// Prefills the field with the stored player email, which SendFeedbackSuccess sets.
		if (PlayerModel.Instance.player.email != null) {
			Debug.Log("preload with email : " + PlayerModel.Instance.player.email);
			this.emailField.text = PlayerModel.Instance.player.email;
		}

		shortcutText.SetActive(!DevUtils.isMobile ());
	}
	
	// Update is called once per frame
	void Update () {
		if (this.feedbackService != null && this.feedbackService.Update ()) {
						this.feedbackService = null;		
				}


		// Recomputed every frame, so Send stays disabled while the feedback text is empty, even
		// after SendFeedbackFailed enables it.
		sendButton.interactable = !feedbackField.text.Equals (string.Empty);
	}

	public void Close () {
		this.gameObject.SetActive (false);
	}

	public void SendFeedback () {

		closeButton.interactable = false;
		sendButton.interactable = false;

		this.loader.SetActive (true);

		FeedbackRequest request = new FeedbackRequest (this.feedbackField.text, 0, this.GetScreenshotBase64(), emailField.text);
		this.feedbackService = new FeedbackService (SendFeedbackSuccess, SendFeedbackFailed, request);
		this.feedbackService.Start (); 
	}

	public void SendFeedbackSuccess () {

		loader.SetActive (false);
		Debug.Log ("success feedback");

        if (!emailField.text.Equals(string.Empty))
        {
            PlayerModel.Instance.player.email = emailField.text;
            PlayerModel.Instance.player.Save();
        }

        this.gameObject.SetActive(false);
	}

	public void SendFeedbackFailed () {

		loader.SetActive (false);
		closeButton.interactable = true;
		sendButton.interactable = true;

		Debug.LogError ("impossible save the feedback !!");
	}
	

	public void OnToggleScreenshotChanged () {

		Debug.Log (screenshotToggle.isOn);

		if (screenshotToggle.isOn) {
			// The panel is hidden first so it does not appear in the captured frame.
			this.gameObject.SetActive (false);
			this.TakeScreenshot();
		} else 
		screenshotPreview.gameObject.SetActive (false);
	}

	public void TakeScreenshot () {
		Debug.Log ("take screenshot : " + Application.persistentDataPath + "/" + filename);
		Application.CaptureScreenshot (Application.persistentDataPath + "/" + filename); 
		// The screenshot file is not ready right away, so ShowBack reads it two seconds later.
		Invoke ("ShowBack", 2);
	}

	public void ShowBack () {

		Debug.Log ("show back");
		Sprite image = null;
		string screenshotPath = GetPathOfScreenshot ();
		if (screenshotPath != null) {
			// The 2x2 size is only a starting size; LoadImage resizes the texture to the image's
			// dimensions.
			Texture2D texture = new Texture2D (2, 2);
			if (texture.LoadImage (File.ReadAllBytes (screenshotPath))) {
				image = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
			}
		}

		if (image != null) {
			this.screenshotPreview.gameObject.SetActive (true);
			this.screenshotPreview.sprite = image;
		} else {
			Debug.LogError ("can't load as resources : " + GetPathOfScreenshot ());	
		}

		this.gameObject.SetActive (true);
	}

	public string GetPathOfScreenshot () {
		string path =  Application.persistentDataPath + "/" + filename;
		if (File.Exists (path)) {
			return path;	
		}
		
		path = Application.dataPath + "/" + filename;
		
		if (File.Exists (path)) {
			return path;	
		}

		Debug.LogError ("path not found for filename : " + this.filename);
		return null;
	}

	public string GetScreenshotBase64 () {

		// With the toggle off, no image is sent and the request gets an empty string.
		if (!screenshotToggle.isOn) {
			return string.Empty;	
		}

		this.HidePanel ();


		Debug.Log (Application.persistentDataPath);
		if (this.GetPathOfScreenshot () == null) {
			Debug.LogError ("impossible to get the screenshot !!");	
			this.gameObject.SetActive (true);
			return string.Empty;
		}
		
		byte[] bytes = File.ReadAllBytes (this.GetPathOfScreenshot ());
		
		string byString = System.Convert.ToBase64String (bytes);
		

		this.gameObject.SetActive (true);

		return byString;
	}

	private void HidePanel () {

		this.gameObject.SetActive (false);
	}

	
}
