/*
 * Edits the mechanisms of the selected room. refresh points every MechanismRow at its type and
 * reloads the sign text and password fields from the room, and LateUpdate then copies those fields
 * back into the room every frame. Because of that copy, refresh must load the fields whenever the
 * selection changes, or the previous room's text would be written into the new one. The three door
 * rows share the DOOR type, so refreshInfos tells them apart by each row's numberOfKeyRequired.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MechanismEditionPanel : GenericEditionPanel {

  public MechanismRow entranceRow;
  public MechanismRow treasureRow;
  public MechanismRow keyRow;
  public MechanismRow doorRow;
  public MechanismRow doorRow2keys;
  public MechanismRow doorRow3keys;
  public MechanismRow magicDoorRow;
  public GameObject   passwordContainer;
  public InputField   passwordField;


  public MechanismRow signPanelRow;
  public GameObject   signPanelEdition;
  public InputField   signPanelText;

  public GameObject   lockKeyDoor;
  public GameObject   lockSignPanel;

  public InputField vaseTextBox;

  // Use this for initialization
  void Start () {
    Debug.Log("start mecanism panel");

    // Both lock overlays are shown only for arena dungeons.
    this.lockKeyDoor.SetActive(DungeonModel.Instance.isArenaDungeon);
    this.lockSignPanel.SetActive(DungeonModel.Instance.isArenaDungeon);

    this.refresh();
  }

  // Update is called once per frame
  void Update () {
  }

  public void LateUpdate() {

    if (getRoomSelected().hasASignPanel()) {
      signPanelEdition.gameObject.SetActive(true);
      getRoomSelected().signPanel.text  = this.signPanelText.text;
      // The sign is flagged as a tag only when running in the Unity editor.
      getRoomSelected().signPanel.isATag = Application.isEditor;
    } else {
      signPanelEdition.gameObject.SetActive(false);
    }

    if (getRoomSelected().hasMagicDoor) {
      passwordContainer.SetActive(true);
      getRoomSelected().password = passwordField.text;
    }

    vaseTextBox.gameObject.SetActive(Application.isEditor);
    // The vase field is editor-only. An empty field leaves the room's vase unchanged; otherwise
    // its integer is cast to VaseType.
    if (Application.isEditor && vaseTextBox.text != null && !vaseTextBox.text.Equals(string.Empty)) {
      int vase = int.Parse(vaseTextBox.text);
      getRoomSelected().vase = (VaseType)vase; 
    }
  }

  public override void refresh() {
    ////////////
    // ROW ENTRANCE
    ////////////
    entranceRow.mechanismType = MechanismType.ENTRANCE;
    // refresh infos on entrance
    entranceRow.refreshInfos(getRoomSelected());

    ////////////
    // ROW TREASURE
    ////////////
    treasureRow.mechanismType = MechanismType.TREASURE;
    treasureRow.refreshInfos(getRoomSelected());

    ////////////
    // ROW KEY
    ////////////
    keyRow.mechanismType = MechanismType.KEY;
    keyRow.refreshInfos(getRoomSelected());

    ////////////
    // ROW DOOR
    ////////////
    doorRow.mechanismType = MechanismType.DOOR;
    doorRow.refreshInfos(getRoomSelected());

    doorRow2keys.mechanismType = MechanismType.DOOR;
    doorRow2keys.refreshInfos(getRoomSelected());

    doorRow3keys.mechanismType = MechanismType.DOOR;
    doorRow3keys.refreshInfos(getRoomSelected());


    magicDoorRow.mechanismType = MechanismType.MAGIC_DOOR;
    magicDoorRow.refreshInfos(getRoomSelected());

    signPanelRow.mechanismType = MechanismType.SIGN_PANEL;
    signPanelRow.refreshInfos(getRoomSelected());

    // Fields are cleared first, so a room without a sign or magic door shows an empty box instead
    // of the last room's value.
    if (signPanelText != null) {
      signPanelText.text = string.Empty;
      if (getRoomSelected().hasASignPanel()) {
        Debug.Log("the room has sign text : " + getRoomSelected().signPanel.text);
        signPanelText.text = getRoomSelected().signPanel.text;
      }
    }

    if (passwordField != null) {
      passwordField.text = string.Empty;
      if (getRoomSelected().hasMagicDoor) {
        passwordField.text = getRoomSelected().password;
      }
    }
  }
}
