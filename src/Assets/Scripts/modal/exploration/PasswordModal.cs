/*
 * Gates an action behind a typed password. showPasswordModal stores the expected text and the
 * callback, LateUpdate enables the open button only while the input matches, and open runs the
 * callback and hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordModal : MonoBehaviour
{
    public InputField passwordField;
    public Button openButton;

    private System.Action actionIfSuccess;
    private string password;


    public void LateUpdate()
    {
        // string.Equals is an exact, case-sensitive comparison, checked every frame.
        if (passwordField.text.Equals(password))
        {
            openButton.interactable = true;
        }
        else
        {
            openButton.interactable = false;
        }
    }

    public void showPasswordModal(string password, System.Action actionIfSuccess)
    {
        this.password = password;
        this.actionIfSuccess = actionIfSuccess;
        gameObject.SetActive(true);
    }

    public void open()
    {
        actionIfSuccess.Invoke();
        hide();

    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
