/*
 * Shows a sign's text in a modal and hides it after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignModal : MonoBehaviour {

    public Text signText;

    public void loadSignText(SignPanel signPanel)
    {

        // Tags are looked up as localized keys, and other text is shown as written.
        if(signPanel.isATag)
        {
            signText.text = Strings.Get(signPanel.text);
        }
        else
        {
            signText.text = signPanel.text;
        }


        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        PlayerModel.Instance.exploMain.justDidAnAction();
        //avoid the update to double action for hidding this window
        this.Invoke("Close", 0.1f);
    }

    private void Close()
    {
        this.gameObject.SetActive(false);
    }
}
