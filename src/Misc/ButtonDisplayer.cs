/*
 * Shows a controller button icon next to a UI button and lets the matching gamepad button click
 * it. Start picks the icon sprite once, from the PlayStation or Xbox set. On each LateUpdate the
 * inherited logic shows the icon only while a gamepad is present. Unless a focused popup is open,
 * a press of the bound face button then invokes the target button's onClick. The icon is
 * elementTodisable, declared in GamePadOnlyGameObject.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is used to configure controls in button depending if a gamepad is connected or not
/// </summary>
public class ButtonDisplayer : GamePadOnlyGameObject
{
    /// <summary>
    /// Drives both the binding polled in LateUpdate and the sprite suffix; for example B polls
    /// bindings.B and loads ButtonB.
    /// </summary>
    public ControllerButtonType buttonType;
    /// <summary>
    /// When false the icon is still shown and hidden, but gamepad presses never click the button.
    /// </summary>
    public bool enableAction;
    public Button linkedButton;
    public GameObject gameObjectToIgnoreInRaycast;
    public Text textToAlignLeft;

    // Start is called before the first frame update
    public void Start()
    {
        loadImage();
    }

    public void LateUpdate()
    {
        // Called explicitly because this LateUpdate hides the base one, and the base one is what
        // toggles the icon with gamepad presence.
        base.LateUpdate();
        if (textToAlignLeft != null && DevUtils.hasAGamePad())
        {
            textToAlignLeft.alignment = TextAnchor.MiddleLeft;
        }

        // While RaycastDetector reports a focused popup, presses are ignored this frame so they
        // don't click a button behind it; the alignment and icon updates above have already run.
        if (RaycastDetector.isAnyPopupWithFocusOpened(this.gameObject, gameObjectToIgnoreInRaycast))
        {
            return;
        }
        if (enableAction)
        {
            switch (buttonType)
            {
                case ControllerButtonType.A:
                    if (PlayerBindings.Instance.bindings.A.WasPressed)
                    {
                        launchAction();
                    }
                    break;
                case ControllerButtonType.B:
                    if (PlayerBindings.Instance.bindings.B.WasPressed)
                    {
                        launchAction();
                    }
                    break;
                case ControllerButtonType.X:
                    if (PlayerBindings.Instance.bindings.X.WasPressed)
                    {
                        launchAction();
                    }
                    break;
                case ControllerButtonType.Y:
                    if (PlayerBindings.Instance.bindings.Y.WasPressed)
                    {
                        launchAction();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Find the element to click on if enableActionTest is done
    /// </summary>
    /// <returns></returns>
    public Button getButton()
    {
        if (linkedButton != null)
        {
            return linkedButton;
        }
        return GetComponent<Button>();
    }

    public void launchAction()
    {
        Button button = getButton();
        if (button != null)
        {
            // A non-interactable button is never clicked from the gamepad, the same way it ignores
            // pointer clicks.
            if (!button.interactable)
                return;
            button.onClick.Invoke();
        }
    }

    public void loadImage()
    {
        // Only Start calls this, so plugging in a different controller later keeps the first
        // sprite set.
        if (InputHelper.isAPlayStationController())
        {
            loadImageOnPlaystation();
        }
        else
        {
            loadImageOnXBOX();
        }
    }

    public string getButtonCode()
    {

        return buttonType.ToString();
    }

    public void loadImageOnXBOX()
    {
        if (elementTodisable == null)
        {
            // Nothing to do
            return;
        }
        Image image = elementTodisable.GetComponent<Image>();
        // For buttonType Y this asks the sprite cache for sprites/controls/xbox/ButtonY; the
        // PlayStation variant differs only by the ps folder.
        string path = "xbox/Button" + getButtonCode();
        image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/controls/" + path);
    }

    public void loadImageOnPlaystation()
    {
        if (elementTodisable == null)
        {
            // Nothing to do
            return;
        }
        Image image = elementTodisable.GetComponent<Image>();
        string path = "ps/Button" + getButtonCode();
        image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/controls/" + path);
    }
}
