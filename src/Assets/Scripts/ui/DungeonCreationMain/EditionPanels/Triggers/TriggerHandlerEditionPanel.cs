/*
 * Edits the trigger links of the selected room: whether it owns a toggle switch, which switch it
 * reacts to and how, whether it owns a portal, and which portal it links to. Start fills the
 * switch-type dropdown, then refresh copies the room's current data into the widgets. After that,
 * every LateUpdate writes widget state back into the room in four steps: create or drop the
 * switch, validate the switch id field, create or drop the portal and set its colour, then
 * validate the portal id field. If the selected room changes without refresh, the old widget
 * values are written onto the new room.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

public class TriggerHandlerEditionPanel : GenericEditionPanel
{

    //switch area

    public Toggle switchToggle;
    /// <summary>
    /// Shows "Id : n" only while the room owns a switch.
    /// </summary>
    public Text toggleSwitchIdText;
    /// <summary>
    /// Holds the id of the switch this room reacts to; it counts only when it parses to an int
    /// above zero.
    /// </summary>
    public InputField idInputField;
    public ToggleSwitchTypeDropdown toggleSwitchDropdown;

    /// <summary>
    /// Holds the valid and error marks and the message for the switch id field; it is hidden while
    /// the field is empty or not a positive int.
    /// </summary>
    public GameObject validatorContainer;
    public Image validCoche, errorCoche;
    public TextWithColorTheme textValidation;


    /// <summary>
    /// Tinted with the dungeon's colour for this room's portal id, and grey when the room has no
    /// portal.
    /// </summary>
    public Image portalColor;

    public Toggle portalToggle;
    public Text portalIdText;
    /// <summary>
    /// Holds the id of a portal to link to; linkedToPortalId is 0 whenever this field holds no
    /// positive int.
    /// </summary>
    public InputField portalIdInputField;

    public GameObject portalValidatorContainer;
    public Image portalValidCoche, portalErrorCoche;
    public TextWithColorTheme portalTextValidation;

    private void Start()
    {
        // The dropdown must have its entries before refresh calls changeValue on it.
        toggleSwitchDropdown.Load();
        refresh();
    }

    private void Update()
    {
    }

    private void LateUpdate()
    {
        // These steps run every frame, so the room keeps following the widgets and both id fields
        // are checked again even when unchanged.
        displayOrHideSwitchId();
        checkSwitchValidity();
        displayOrHidePortalId();
        checkPortalValidity();
    }

    #region switch
    public void displayOrHideSwitchId()
    {
        if (switchToggle.isOn)
        {
            // A switch is created only when missing, so its id is taken once from
            // getNextToggleSwitchId and kept across frames.
            if (!getRoomSelected().hasAToggleSwitch())
            {
                getRoomSelected().toggleSwitch = new ToggleSwitch(DungeonModel.Instance.dungeon.getNextToggleSwitchId());
                toggleSwitchIdText.gameObject.SetActive(true);
                toggleSwitchIdText.text = "Id : " + getRoomSelected().toggleSwitch.toggleId;
            }
        }
        else
        {
            // Turning the toggle off throws the switch object away; turning it back on later
            // creates one with a fresh id, not the old one.
            getRoomSelected().toggleSwitch = null;
            toggleSwitchIdText.gameObject.SetActive(false);
        }


    }

    public void checkSwitchValidity()
    {
        int parsedSwitchId;
        // The empty check and TryParse turn away "", "abc", "0" and "-2", which hide the validator
        // and clear the link. Input like "7" passes and links the room to switch 7.
        if((!string.Empty.Equals(idInputField.text)) && int.TryParse(idInputField.text, out parsedSwitchId) && parsedSwitchId>0)
        {
            int toggleSwitchId = int.Parse(idInputField.text);

            if (!getRoomSelected().hasAToggleSwitchAction())
            {
                getRoomSelected().toggleSwitchActionLinked = new ToggleSwitchAction();
            }

            getRoomSelected().toggleSwitchActionLinked.toggleSwitchId = toggleSwitchId;
            // The dropdown's current value is cast straight to ToggleSwitchType, so its entries
            // must follow the enum's value order.
            getRoomSelected().toggleSwitchActionLinked.toggleSwitchType = (ToggleSwitchType)toggleSwitchDropdown.getValue();


            validatorContainer.SetActive(true);

            // A null key means the room's action passed its checks; any other value is both the
            // error and the i18n key of the message shown.
            string errorKey = getRoomSelected().getToggleActionErrorKey();
            if (errorKey == null)
            {

                 textValidation.gameObject.GetComponent<I18NText>().key = "SWITCH_INSTALLED";
                textValidation.themeColor = TextThemeColor.GREEN;
            }
            else
            {
                textValidation.gameObject.GetComponent<I18NText>().key = errorKey;
                textValidation.themeColor = TextThemeColor.RED;
            }

            // Reloading after the key changes makes the label show the new message at once.
            textValidation.gameObject.GetComponent<I18NText>().reloadText();
            validCoche.gameObject.SetActive(errorKey == null);
            errorCoche.gameObject.SetActive(!(errorKey == null));


        }
        else
        {
            // An empty or invalid field removes the room's linked action entirely, so clearing the
            // text unlinks the room.
            validatorContainer.SetActive(false);
            this.getRoomSelected().toggleSwitchActionLinked = null;
        }
    }

    #endregion

    public override void refresh()
    {

        //loading switch
        bool hasAToggle = getRoomSelected().hasAToggleSwitch();

        switchToggle.isOn = hasAToggle;

        toggleSwitchIdText.gameObject.SetActive(hasAToggle);
        if (hasAToggle)
            toggleSwitchIdText.text = "Id : " + getRoomSelected().toggleSwitch.toggleId;

        if (getRoomSelected().hasAToggleSwitchAction())
        {
            idInputField.text = getRoomSelected().toggleSwitchActionLinked.toggleSwitchId.ToString();
            Debug.Log("old type : " + getRoomSelected().toggleSwitchActionLinked.toggleSwitchType);
            // GetHashCode on an enum value returns its underlying integer, which is used here as
            // the dropdown value, the reverse of the cast in checkSwitchValidity.
            toggleSwitchDropdown.changeValue(getRoomSelected().toggleSwitchActionLinked.toggleSwitchType.GetHashCode());
        }
        else
        {
            idInputField.text = string.Empty;
            toggleSwitchDropdown.changeValue(1);
            toggleSwitchDropdown.changeValue(-1);

        }

        //loading portals
        
        bool hasAPortal = getRoomSelected().portal != null;

        portalToggle.isOn = hasAPortal;

        portalIdText.gameObject.SetActive(hasAPortal);
        if (hasAPortal)
            portalIdText.text = "Id : " + getRoomSelected().portal.portalId;

        
        // Only ids above zero count as links; 0 means unlinked, which matches what
        // checkPortalValidity writes for an invalid field.
        if (getRoomSelected().linkedToPortalId> 0)
        {
            portalIdInputField.text = getRoomSelected().linkedToPortalId.ToString();
        }else
        {
            portalIdInputField.text = string.Empty;
        }

    }

    public void displayOrHidePortalId()
    {
        if (portalToggle.isOn)
        {
            // As with switches, a portal is created only when missing, so the id from
            // getNextPortalId stays fixed until the toggle is turned off.
            if (getRoomSelected().portal == null)
            {
                Debug.Log("add new portal !!");
                getRoomSelected().portal = new Portal(DungeonModel.Instance.dungeon.getNextPortalId());
                portalIdText.gameObject.SetActive(true);
                portalIdText.text = "Id : " + getRoomSelected().portal.portalId;
            }
        }
        else
        {
            getRoomSelected().portal = null;
            portalIdText.gameObject.SetActive(false);
        }

        // This runs after the toggle step, so the colour already reflects a portal created or
        // removed in this frame.
        if (getRoomSelected().hasAPortal())
        {
            portalColor.color = DungeonModel.Instance.dungeon.getPortalColor(getRoomSelected().getPortalId());
        }else
        {
            portalColor.color = Color.grey;
        }


    }

    public void checkPortalValidity()
    {
        Debug.Log("checkPortalValidity");
        int parsedPortalId;
        // Uses the same rule as the switch id: the text must parse to an int above zero, or the
        // link is cleared.
        if ((!string.Empty.Equals(portalIdInputField.text)) && int.TryParse(portalIdInputField.text, out parsedPortalId) && parsedPortalId > 0)
        {
            int portalId = int.Parse(portalIdInputField.text);


            portalValidatorContainer.SetActive(true);

            string errorKey = null;

            

            // The id is valid only if some room in the dungeon currently owns a portal with it.
            if(DungeonModel.Instance.dungeon.getRoomWithPortalId(portalId) == null)
            {
                errorKey = "NO_PORTAL_WITH_THIS_ID";
            }else
            {
                errorKey = null;
            }

            if (errorKey == null)
            {

                portalTextValidation.gameObject.GetComponent<I18NText>().key = "PORTAL_INSTALLED";
                portalTextValidation.themeColor = TextThemeColor.GREEN;

                // The link is stored only on success. An id with no matching portal leaves the
                // earlier linkedToPortalId in place while the red message shows.
                getRoomSelected().linkedToPortalId = portalId;
            }
            else
            {
                portalTextValidation.gameObject.GetComponent<I18NText>().key = errorKey;
                portalTextValidation.themeColor = TextThemeColor.RED;
            }

            portalTextValidation.gameObject.GetComponent<I18NText>().reloadText();
            portalValidCoche.gameObject.SetActive(errorKey == null);
            portalErrorCoche.gameObject.SetActive(!(errorKey == null));


        }
        else
        {
            portalValidatorContainer.SetActive(false);
            // Empty or non-positive input resets the link to 0, the unlinked value that refresh
            // checks for.
            getRoomSelected().linkedToPortalId = 0;
        }
        Debug.Log("end checkPortalValidity");
    }
}
