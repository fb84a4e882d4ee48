/*
 * Buttons inside a help window: next, previous and close all forward to the parent HelpWindow, and
 * next and previous play a click sound first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpWindowButton : MonoBehaviour
{
    public GameObject paginatorContainer;
    public Text paginator;
    public Image blur;

    public GameObject previousButton;
    public GameObject nextButton;
    public GameObject passButton;

    void Start()
    {
        //if we are on the first window, don't let the user navigate 
        if (GetComponentInParent<HelpWindow>().previousWindow == null)
        {
            transform.Find("paginatorContainer").Find("previousButton").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Passes the same flag to all three buttons, so each needs a TutoButton component.
    /// </summary>
    public void setNotInOverlay(bool notInOverlay)
    {
        previousButton.GetComponent<TutoButton>().notInOverlay = notInOverlay;
        nextButton.GetComponent<TutoButton>().notInOverlay = notInOverlay;
        passButton.GetComponent<TutoButton>().notInOverlay = notInOverlay;
    }

    /**
     * Customize OnMouseUp to manage what's happens when you click the button
     */
    public void OnMouseUp()
    {
        Debug.Log("on mouse up");
        // A click on the button itself is handled as going to the next page.
        Next();
    }

    public void Next()
    {
		SoundHelper.Instance.play("button_click");
        GetComponentInParent<HelpWindow>().next();
    }

    public void Previous()
    {
		SoundHelper.Instance.play("button_click");
        GetComponentInParent<HelpWindow>().previous();
    }

    /// <summary>
    /// Closing plays no sound, unlike the navigation buttons.
    /// </summary>
    public void Close()
    {
        GetComponentInParent<HelpWindow>().close();
    }
}
