/*
 * Shows a modal text dialog. load sets the label from a string key, passes the same key to any
 * I18NText on the label, hooks the close button and activates the dialog; close only deactivates
 * it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InfoDialog : MonoBehaviour {

	public Text contentText;
    public Button closeButton;
    void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void load(string textKey)
    {
        contentText.text = Strings.Get(textKey);
        Debug.Log("set text to : " + Strings.Get(textKey));
        // The text set above stays as it is when the label has no I18NText component.
        if (contentText.GetComponent<I18NText>() != null)
        {
            contentText.GetComponent<I18NText>().key = textKey;
            contentText.GetComponent<I18NText>().reloadText();
        }
        closeButton.onClick.AddListener(delegate ()
        {
            this.close();
        });
        gameObject.SetActive(true);

    }

    public void changeContentText(string text)
    {
        contentText.GetComponent<I18NText>().enabled = false;
        contentText.text = text;
    }

    public void close()
    {
        gameObject.SetActive(false);
    }
}
