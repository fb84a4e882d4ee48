/*
 * Admin editor panel for the dialog of the currently selected room. The side toggle, text field,
 * special-event field and portrait picker fill in a DialogSentence. addDialogSentence appends a
 * new sentence and creates the Dialog if there is none. edit and endEditing change an existing
 * sentence, handed over by a DialogModal preview. After each change loadDialogList rebuilds one
 * DialogViewer per sentence. The picker is filled by the category chosen in the ListBox, and
 * PickerButton calls select back with the chosen id and image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//On Desactive et active les element et on load tt les cases
public class dialogEditionPanel : GenericEditionPanel, PickerInterface
{
    /// <summary>
    /// Category indexes used both as ListBox option values and as switch cases in
    /// loadPickListForChoice.
    /// </summary>
    private const int LIST_CHAR = 0;
    private const int LIST_MONSTER = 1;
    private const int LIST_PNJ = 2;

    /// <summary>
    /// Portrait id copied into each sentence's charImage. The picker sets it to "char_" plus a
    /// class id, "monster_" plus a monster id, or an NPC name.
    /// </summary>
    public string faceName = "char_0";
    public GameObject pickerWindow;
    public GameObject dialogViewerList;
    public GameObject noDialogText;
    /// <summary>
    /// The sentence being changed in edit mode; null otherwise. endEditing writes into it, so edit
    /// must come first.
    /// </summary>
    public DialogSentence currentEditingStep;

    public Image charImage;
    public Button pickerButton;
    public InputField textKey;
    public InputField specialEvent;
    public Toggle isLeft;

    public ListBox listBox;
    public GameObject pickerList;
    public List<GameObject> pickerButtonList = new List<GameObject>();

    public Button addButton;
    public Button editButton;
    public Button cancelButton;

    /// <summary>
    /// Fills the category box and loads character portraits; the special-event field is shown only
    /// inside the Unity editor.
    /// </summary>
    private void Start()
    {
        loadListBox();
        loadPickListForChoice(LIST_CHAR);
        specialEvent.gameObject.SetActive(Application.isEditor);
    }
	
	private void Update ()
    {
	}

    /// <summary>
    /// Removes every object tagged DialogViewer anywhere in the scene, then shows the placeholder
    /// text when the selected room has no dialog.
    /// </summary>
    public override void refresh()
    {
	    GameObject[] dialogViewerList = GameObject.FindGameObjectsWithTag("DialogViewer");
        foreach (GameObject go in dialogViewerList)
        {
            Destroy(go);
        }

	    if (getRoomSelected().dialog == null)
	    {
		    noDialogText.SetActive(true);
		    return;
	    }

        noDialogText.SetActive(false);
        loadDialogList();
    }

    /// <summary>
    /// Needs the selected room to have a dialog. refresh checks this, and addDialogSentence creates
    /// one.
    /// </summary>
    public void loadDialogList()
    {
        //clear box
        GameObject[] dialogViewerList = GameObject.FindGameObjectsWithTag("DialogViewer");
        foreach(GameObject go in dialogViewerList)
        {
            Destroy(go);
        }


        Dialog dialog = getRoomSelected().dialog;
        Debug.Log("nombre de dialogues : " + dialog.dialogSentenceList.Count);

        int idStep = 0;
        foreach(DialogSentence step in dialog.dialogSentenceList)
        {
            GameObject dialogViewerGameObject = (GameObject)Instantiate(Resources.Load("prefabs/admin/DialogViewer"));
            // isEdition is set before loadDialog, so the viewer's collider is disabled. loadDialog
            // displays step 0 with animation, then loadStep replaces it with this viewer's own
            // step without animation.
            dialogViewerGameObject.GetComponent<DialogModal>().isEdition = true;
            dialogViewerGameObject.GetComponent<DialogModal>().loadDialog(dialog, null);
            dialogViewerGameObject.GetComponent<DialogModal>().loadStep(idStep);
            dialogViewerGameObject.transform.SetParent(this.dialogViewerList.transform);
            dialogViewerGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            dialogViewerGameObject.transform.localPosition = new Vector3(0, 0, 0);
            idStep++;
        }
    }

    public void addStep()
    {
        addDialogSentence();
    }

    /// <summary>
    /// Only the text field is cleared afterwards, so speaker side, portrait and special event carry
    /// over to the next sentence.
    /// </summary>
    public void addDialogSentence()
    {
        DialogSentence dialogSentence = new DialogSentence();
        LoadAllInfoInStep(dialogSentence);


        if (getRoomSelected().dialog == null)
            getRoomSelected().dialog = new Dialog();

        getRoomSelected().dialog.dialogSentenceList.Add(dialogSentence);

        loadDialogList();
        textKey.text =string.Empty;
    }

    /// <summary>
    /// Speaker 1 is the left side and 2 the right side. Outside the Unity editor the sentence is
    /// flagged isBrutText; inside it the flag is left unchanged.
    /// </summary>
    public void LoadAllInfoInStep(DialogSentence step)
    {
        int speaker = 2;
        if (isLeft.isOn) speaker = 1;
        
        if (!Application.isEditor) step.isBrutText = true;
        step.speaker = speaker;
        step.charImage = faceName;
        step.text = textKey.text;
        step.specialEvent = specialEvent.text;
    }

    /// <summary>
    /// Called from DialogModal.editStep with a sentence from the room's list. It swaps the add
    /// button for edit and cancel and loads the sentence's fields and portrait.
    /// </summary>
    public void edit(DialogSentence step, Sprite sprite)
    {
        addButton.gameObject.SetActive(false);
        editButton.gameObject.SetActive(true);
        cancelButton.gameObject.SetActive(true);
        isLeft.isOn = (step.speaker == 1);
        faceName = step.charImage;
        textKey.text = step.text;
        specialEvent.text = step.specialEvent;
        charImage.sprite = sprite;
        currentEditingStep = step;
    }

    /// <summary>
    /// Leaves faceName and the portrait image unchanged, so the last chosen portrait stays
    /// selected.
    /// </summary>
    public void cancelEdition()
    {
        addButton.gameObject.SetActive(true);
        editButton.gameObject.SetActive(false);
        cancelButton.gameObject.SetActive(false);
        currentEditingStep = null;
        textKey.text = string.Empty;
        specialEvent.text = string.Empty;
        isLeft.isOn = true;
    }

    public void endEditing()
    {
        // The sentence is the same object held in the room's dialog list, so writing the fields
        // changes the dialog in place before the previews are rebuilt.
        LoadAllInfoInStep(currentEditingStep);
        cancelEdition();
        loadDialogList();
    }

    /// <summary>
    /// Loads text, event and side only, without switching the buttons into edit mode.
    /// </summary>
    public void setDialogSentenceAsEdition(DialogSentence dialogSentence)
    {
        textKey.text = dialogSentence.text;
        specialEvent.text = dialogSentence.specialEvent;
        isLeft.isOn = (dialogSentence.speaker == 1);
    }

    public void showPicker()
    {
        if (pickerWindow.activeSelf)
        {
            hidePicker();
        }
        else
        {
            pickerWindow.SetActive(true);
        }
    }

    public void hidePicker()
    {
        pickerWindow.SetActive(false);
    }

    /// <summary>
    /// PickerInterface callback: stores the picked id and shows its sprite from the sprite cache.
    /// </summary>
    public void select(string id, string imagePath)
    {
        Debug.Log("select");
        faceName = id;
        charImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(imagePath);
        hidePicker();
    }

    /// <summary>
    /// Builds the three category options with localized labels and no sprites, then selects the
    /// character list.
    /// </summary>
    public void loadListBox()
    {
        List<int> lstInts = new List<int>();
        List<string> lstStrings = new List<string>();
        List<Sprite> lstSprites = new List<Sprite>();

        for (int i = 0; i < 3; i++)
        {
            lstInts.Add(i);
            switch (i)
            {
                case LIST_CHAR:
                    lstStrings.Add(Strings.Get("DIALOG_CHARACTERS"));
                    break;
                case LIST_MONSTER:
                    lstStrings.Add(Strings.Get("DIALOG_MONSTERS"));
                    break;
                case LIST_PNJ:
                    lstStrings.Add(Strings.Get("DIALOG_NPCS"));
                    break;
            }

        }

        listBox.optionInts = lstInts.ToArray();
        listBox.optionStrings = lstStrings.ToArray();
        listBox.optionSprites = lstSprites.ToArray();

        listBox.onValueChanged = (aListBox) => listBoxChanged(aListBox);
        listBox.SetSelectedIndex(LIST_CHAR);
    }

    public void listBoxChanged(ListBox aListBox)
    {
        loadPickListForChoice(aListBox.valueInt);
    }

    /// <summary>
    /// Classes marked lockInEditor are listed only inside the Unity editor. Character portraits use
    /// face 0 of the class.
    /// </summary>
    public void loadPickListForChoice(int choice)
    {
        //clear list
        foreach (GameObject pickerButton in pickerButtonList)
        {
            Destroy(pickerButton);
        }

        switch (choice)
        {
            //character
            case LIST_CHAR:
                Debug.Log("number of classe : " + GameModel.Instance.classeList.Count);
                foreach (Classe classe in GameModel.Instance.classeList)
                {
                    if (classe.lockInEditor && !Application.isEditor) continue;

                    GameObject pickerButton = (GameObject)Instantiate(Resources.Load("prefabs/utils/pickerButton"));
                    pickerButton.GetComponent<PickerButton>().load("char_" + classe.classeId, classe.getFaceName(0), (PickerInterface)this);

                    pickerButton.transform.SetParent(pickerList.transform);

                    pickerButton.transform.localScale = new Vector3(1f,1f,1f);
                    pickerButton.transform.localPosition = new Vector3(0,0,0);

                    pickerButtonList.Add(pickerButton);
                }
                break;
            case LIST_MONSTER:
                foreach (Monster monster in GameModel.Instance.monsterList)
                {
                    GameObject pickerButton = (GameObject)Instantiate(Resources.Load("prefabs/utils/pickerButton"));
                    pickerButton.GetComponent<PickerButton>().load("monster_" + monster.monsterId, monster.getFaceName(), (PickerInterface)this);

                    pickerButton.transform.SetParent(pickerList.transform);

                    pickerButton.transform.localScale = new Vector3(1f, 1f, 1f);
                    pickerButton.transform.localPosition = new Vector3(0, 0, 0);

                    pickerButtonList.Add(pickerButton);
                }
                break;
            case LIST_PNJ:
                foreach (String pnj in GameModel.Instance.usablePNJ)
                {
                    GameObject pickerButton = (GameObject)Instantiate(Resources.Load("prefabs/utils/pickerButton"));
                    pickerButton.GetComponent<PickerButton>().load(pnj, "sprites/exploration/dialogs/" + pnj, (PickerInterface)this);

                    pickerButton.transform.SetParent(pickerList.transform);

                    pickerButton.transform.localScale = new Vector3(1f, 1f, 1f);
                    pickerButton.transform.localPosition = new Vector3(0, 0, 0);

                    pickerButtonList.Add(pickerButton);
                }
                break;
        }
    }

}
