/*
 * Lets the player rebind the keys of one shortcut action. PlayerShortcut holds up to two key codes
 * and the action they trigger. A Shortcut component starts capture in editShortcut, then reads
 * held keys over several frames in Update. A first key outside CTRL_KEYS ends capture at once,
 * while a key inside it waits for a second key held with it. The result is shown, then saved
 * through ShortcutsService, unless an identical shortcut already exists, in which case the
 * previous keys are restored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShortcut : LocalDataObject
{
    /// <summary>
    /// KeyCode.None in key2 means the shortcut uses a single key.
    /// </summary>
    public KeyCode key1 { get; set; }
    public KeyCode key2 { get; set; }
    public ShortcutAction action;

    public PlayerShortcut()
    {
        this.key1 = KeyCode.None;
        this.key2 = KeyCode.None;
    }
}

public class Shortcut : MonoBehaviour
{

    /*****************/
    /* Parameters    */
    /*****************/
    public I18NText labelShortcutText;
    public Text shortcutText;
    public PlayerShortcut playerShortcut = new PlayerShortcut();


    /*****************/
    /* Properties    */
    /*****************/
    private bool isHandlingKeys = false;
    private bool editingShortcut = false;
    private string shortcut;
    private KeyCode firstkey;
    private KeyCode secondKey;
    private KeyCode previousFirstKey;
    private KeyCode previousSecondKey;
    public ShortcutAction action;

    /// <summary>
    /// Keys that, when pressed first, keep capture open so that a second key can be combined with
    /// them.
    /// </summary>
    public static List<KeyCode> CTRL_KEYS = new List<KeyCode>() { KeyCode.LeftControl, KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.RightAlt, KeyCode.AltGr, KeyCode.LeftApple, KeyCode.RightApple, KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftCommand, KeyCode.RightCommand, KeyCode.LeftWindows, KeyCode.RightWindows };

    // Use this for initialization
    void Start()
    {
        this.isHandlingKeys = false;
        this.editingShortcut = false;

        // Copies the inspector-set action into the data object before any edit, so saved shortcuts
        // carry their action.
        this.playerShortcut.action = this.action;
    }

    // Update is called once per frame
    void Update()
    {
        // Capture phase, entered by editShortcut: the first detected key is stored, and capture
        // ends at once unless it is in CTRL_KEYS.
        if (this.isHandlingKeys)
        {
            KeyCode fetchKey = FetchKey();

            // premiere entrée d'une touche
            if (this.firstkey == KeyCode.None)
            {
                if (fetchKey != KeyCode.None)
                {
                    this.firstkey = fetchKey;
                    if (!CTRL_KEYS.Contains(firstkey))
                    {
                        this.isHandlingKeys = false;
                    }
                }
                return;
            }

            // deuxieme entrée d'une touche
            if (Input.GetKey(firstkey))
            {
                if (this.firstkey != fetchKey && fetchKey != KeyCode.None)
                {
                    this.secondKey = fetchKey;
                    this.isHandlingKeys = false;
                }
            }
            else
            {
                this.isHandlingKeys = false;
            }

        }
        else if (this.editingShortcut && this.firstkey != KeyCode.None)
        {
            this.editingShortcut = false;
            this.shortcut = firstkey.ToString();
            if (secondKey != KeyCode.None)
            {
                this.shortcut = this.shortcut + " + " + secondKey.ToString();
            }
            this.shortcutText.text = shortcut;
            this.playerShortcut.key1 = this.firstkey;
            this.playerShortcut.key2 = this.secondKey;
            this.firstkey = KeyCode.None;
            this.secondKey = KeyCode.None;

            // A duplicate of an existing shortcut is rejected. The text and keys go back to the
            // values saved when editing began, and nothing is saved.
            if (ShortcutsService.Exist(this.playerShortcut))
            {
                this.shortcut = this.previousFirstKey.ToString();
                if (previousSecondKey != KeyCode.None)
                {
                    this.shortcut = this.shortcut + " + " + this.previousSecondKey.ToString();
                }
                this.shortcutText.text = shortcut;
                this.playerShortcut.key1 = this.previousFirstKey;
                this.playerShortcut.key2 = this.previousSecondKey;
            }
            else
            {
                ShortcutsService.SaveOrEditShortcut(playerShortcut);
            }
        }
    }

    /// <summary>
    /// Probes Input.GetKey for each integer from 0 up to the number of KeyCode names. It returns
    /// the first held key that is not firstkey, or None when no key is held.
    /// </summary>
    public KeyCode FetchKey()
    {
        int enumLength = Enum.GetNames(typeof(KeyCode)).Length;
        for (int i = 0; i < enumLength; i++)
        {
            if (Input.GetKey((KeyCode)i) && i != (int)this.firstkey)
            {
                return (KeyCode)i;
            }
        }
        return KeyCode.None;
    }

    /// <summary>
    /// The "-" text marks that the component is waiting for input. The previous keys are kept so
    /// that a rejected duplicate can be rolled back.
    /// </summary>
    public void editShortcut()
    {
        this.shortcutText.text = "-";
        this.isHandlingKeys = true;
        this.editingShortcut = true;
        this.previousFirstKey = this.playerShortcut.key1;
        this.previousSecondKey = this.playerShortcut.key2;
    }
}
