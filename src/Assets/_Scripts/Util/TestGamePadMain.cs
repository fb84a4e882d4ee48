/*
 * Test behaviour that logs controller input. OnEnable builds its own Bindings with defaults and
 * overlays data saved under the key "Bindings". Update, however, reads the shared
 * PlayerBindings.Instance, whose data lives under a different key. Each frame at most one press is
 * logged, checked in a fixed order: face buttons, left stick, right stick, bumpers, then triggers.
 */
using UnityEngine;
using GamepadBinding;
using InControl;

public class TestGamePadMain : MonoBehaviour {

    Bindings playerActions;
    private string saveData;

    void OnEnable()
    {
        // The defaults must exist before LoadBindings runs, because Load is called on this
        // instance. Reversing the two lines would dereference null.
        playerActions = Bindings.CreateWithDefaultBindings();
        LoadBindings();
    }

    void SaveBindings()
    {
        saveData = playerActions.Save();
        PlayerPrefs.SetString("Bindings", saveData);
    }

    void LoadBindings()
    {
        // With no saved key, the default bindings stay unchanged.
        if (PlayerPrefs.HasKey("Bindings"))
        {
            saveData = PlayerPrefs.GetString("Bindings");
            playerActions.Load(saveData);
        }
    }

	// Use this for initialization
	public void Start () 
    {
        Debug.Log("### Device : " + InputManager.ActiveDevice.Name);
    }
	
	// Update is called once per frame
	public void Update () 
    {
        // The first access creates the shared instance and loads it from PlayerPrefs. Because this
        // is an else-if chain, pressing A and up in the same frame logs only "button A".
        if (PlayerBindings.Instance.bindings.A.WasPressed)
        {
            Debug.Log("button A");
        }
        else
        if (PlayerBindings.Instance.bindings.B.WasPressed)
        {
            Debug.Log("button B");
        }
        else if (PlayerBindings.Instance.bindings.X.WasPressed)
        {
            Debug.Log("button X");
        }
        else if (PlayerBindings.Instance.bindings.Y.WasPressed)
        {
            Debug.Log("button Y");
        }
        else
        if (PlayerBindings.Instance.bindings.move.Up.WasPressed)
        {
            Debug.Log("Up");
        }
        else if (PlayerBindings.Instance.bindings.move.Down.WasPressed)
        {
            Debug.Log("Down");
        }
        else if (PlayerBindings.Instance.bindings.move.Left.WasPressed)
        {
            Debug.Log("left");
        }
        else if (PlayerBindings.Instance.bindings.move.Right.WasPressed)
        {
            Debug.Log("right");
        }
        else
        if (PlayerBindings.Instance.bindings.rightMove.Up.WasPressed)
        {
            Debug.Log("rightMove Up");
        }
        else if (PlayerBindings.Instance.bindings.rightMove.Down.WasPressed)
        {
            Debug.Log("rightMove Down");
        }
        else if (PlayerBindings.Instance.bindings.rightMove.Left.WasPressed)
        {
            Debug.Log("rightMove left");
        }
        else if (PlayerBindings.Instance.bindings.rightMove.Right.WasPressed)
        {
            Debug.Log("rightMove right");
        }
        else
        if (PlayerBindings.Instance.bindings.leftBumper.WasPressed)
        {
            Debug.Log("bumperLeft");
        }
        else if (PlayerBindings.Instance.bindings.rightBumper.WasPressed)
        {
            Debug.Log("bumperRight");
        }
        else if (PlayerBindings.Instance.bindings.leftTrigger.WasPressed)
        {
            Debug.Log("leftTrigger");
        }
        else if (PlayerBindings.Instance.bindings.rightTrigger.WasPressed)
        {
            Debug.Log("rightTrigger");
        }
    }
}
