/*
 * Shows a Dialog one sentence at a time in one of two panels: dialogStep1 for speaker 1,
 * dialogStep2 otherwise. In play, Enter, Return, a left click or the A binding first completes the
 * animated text, then fires the sentence's event and advances. Past the last sentence, the dialog
 * id is recorded as viewed, the player is saved, the modal is hidden and endDialogAction runs.
 * With isEdition set, input is ignored and the editor panel uses one instance per sentence for
 * preview, removal and editing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DialogModal : SoundPlayer
{
    public GameObject dialogModalGameObject;
    public GameObject dialogStep1;
    public GameObject dialogStep2;
    public GameObject dialogViewerList;

    private DialogStep currentDialogStep;

    public bool isEdition { get; set; }
    private Dialog dialog;
    private int currentStep;

    public Action endDialogAction { get; set; }

    private InfoContainer infoContainer;
    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    // Update is called once per framebool
    void Update()
    {
        if (isEdition) return;
        if (actionPressed())
        {
            NextStep();
        }
        else
        {
            stop();
        }
    }
    

    public bool actionPressed()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0))
        {
            return true;
        }

        if (PlayerBindings.Instance.bindings.A.WasPressed)
        {
            return true;
        }

        return false;
    }

    /*** DIALOG EDITOR  ***/
    public void removeStep()
    {
        // Removes this viewer's sentence from the shared list. Other viewers keep their old step
        // index until the editor reloads the list.
        dialog.dialogSentenceList.RemoveAt(currentStep);
        Destroy(this.gameObject);
    }

    public void editStep()
    {
        // The cast requires the edition screen's current panel to be a dialogEditionPanel. The
        // portrait sprite currently shown is passed along.
        dialogEditionPanel dialogEditionPanel = (dialogEditionPanel)PlayerModel.Instance.dungeonCreationMain.cellEdition.GetComponent<CellEdition>().currentPanel;
        dialogEditionPanel.edit(dialog.dialogSentenceList.ElementAt(currentStep), currentDialogStep.faceSprite.sprite);
    }

    /*** END DIALOG EDITOR  ***/

    public void loadDialog(Dialog dialog)
    {
        // Reuses the infoContainer from the previous load; it is null before any load.
        loadDialog(dialog, infoContainer);
    }

    public void loadDialog(Dialog dialog, InfoContainer infoContainer)
    {
        // Resets to step 0 and shows the first sentence with animated text.
        GetComponent<BoxCollider2D>().enabled = !isEdition;
        gameObject.SetActive(true);
        play("exploration/dialogue_open");
        currentStep = 0;
        this.dialog = dialog;
        this.infoContainer = infoContainer;
        displayCurrentStep();
    }

    public void loadStep(int stepNumber)
    {
        this.currentStep = stepNumber;
        // Shows the step without text animation, as the editor previews do.
        displayCurrentStep(false);
    }

    public void displayCurrentStep()
    {
        displayCurrentStep(true);
    }

    public void displayCurrentStep(bool textAnimated)
    {
        // An index past the end finishes the dialog, which is how advancing after the last
        // sentence ends it.
        if (currentStep >= dialog.dialogSentenceList.Count)
        {
            PlayerModel.Instance.player.dialogAlreadyViewed.Add(dialog.getDialogId());
            PlayerModel.Instance.player.Save();
            hide();
            return;
        }

        // Both panels are cleared and hidden first, so only the current speaker's panel stays
        // visible.
        dialogStep1.GetComponent<DialogStep>().clear();
        dialogStep1.SetActive(false);
        dialogStep2.GetComponent<DialogStep>().clear();
        dialogStep2.SetActive(false);

        GameObject currentDialogInterface;
        DialogSentence dialogSentence = dialog.dialogSentenceList.ElementAt(currentStep);
        if (dialog.dialogSentenceList.ElementAt(currentStep).speaker == 1)
        {
            currentDialogInterface = dialogStep1;
        }
        else
        {
            currentDialogInterface = dialogStep2;
        }

        currentDialogInterface.SetActive(true);
        currentDialogInterface.GetComponent<DialogStep>().loadStep(dialogSentence, textAnimated);

        this.currentDialogStep = currentDialogInterface.GetComponent<DialogStep>();
    }

    /*
     * APPARITION
     */
    public void Appear()
    {
    }

    /*
     * DISPARITION
     */
    public void hide()
    {
        RaycastDetector.addSecInTimer(.3);
        dialogModalGameObject.SetActive(false);

        // Runs after the modal is hidden, so the callback sees it closed.
        if (endDialogAction != null)
        {
            endDialogAction();
        }
    }

    private void NextStep()
    {
        if (currentDialogStep == null) return;

        //finish text or not
        if (currentDialogStep.finalText.Length <= currentDialogStep.dialogText.text.Length)
        {
            string specialEvent;
            specialEvent = dialog.dialogSentenceList.ElementAt(currentStep).specialEvent;
            if (specialEvent != null && !specialEvent.Equals(string.Empty))
            {
                Debug.Log("manage special event : " + specialEvent);

                // A sentence with a special event fires only that event. Without one, the listed
                // text keys trigger GET_KEY or OPEN_DOOR instead.
                SpecialEventManager.playSpecialEvent(specialEvent, infoContainer);
            }
            else
            {
                if (dialog.dialogSentenceList.ElementAt(currentStep).text.Equals("TEXT_Q18_KEYV2_6") || dialog.dialogSentenceList.ElementAt(currentStep).text.Equals("TEXT_Q18_KEYV1_5"))
                {
                    SpecialEventManager.playSpecialEvent("GET_KEY", infoContainer);
                }

                if (dialog.dialogSentenceList.ElementAt(currentStep).text.Equals("TEXT_Q18_DOORV2_7"))
                {
                    Debug.Log("we open the door, but it's cheated in code ...");
                    SpecialEventManager.playSpecialEvent("OPEN_DOOR",  infoContainer);
                }
            }
            //black magic
            if (currentStep == dialog.dialogSentenceList.Count)
            {
                hide();
            }
            else
            {
                // Advancing past the last sentence makes displayCurrentStep mark the dialog viewed
                // and hide the modal.
                currentStep++;

                displayCurrentStep();
            }
        }
        else
        {
            currentDialogStep.dialogText.text = currentDialogStep.finalText;
        }

    }
}
