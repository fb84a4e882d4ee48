/*
 * Shows how a secondary effect affected one warrior: its face, plus the effect's icon and name.
 * The result text is localized and names the warrior's class.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventResultOnChar : MonoBehaviour {

	public Image charFace;
	public Text result;

	public GameObject effectContainer;
	public Image effectImage;
	public Text effectName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// With a null effect only the face is updated. Otherwise success shows the effect container
	/// and the "result" text, while failure hides it and shows the "avoid" text.
	/// </summary>
	public void loadEffectResultOnWarrior(Effect effect, Warrior warrior, bool applyEffectSuccess) {
		
		//show avatar of the char
		charFace.sprite = Resources.Load<Sprite>(warrior.getFaceName());
		
		// Load effect
		if (effect != null) {
			
			effectImage.sprite = Resources.Load<Sprite>(effect.getSpriteName());
			effectName.text = Strings.Get(effect.name);
			
			if (applyEffectSuccess) {
				effectContainer.SetActive(true);
				// Replaces the %CHAR% placeholder with the localized class name, not the warrior's
				// own name.
				result.text = Strings.Get("SECONDARY_RESULT_TEXT").Replace("%CHAR%", Strings.Get(warrior.getClasse().name));
				
			}
			else {
				effectContainer.SetActive(false);
				result.text = Strings.Get("SECONDARY_AVOID_TEXT").Replace("%CHAR%", Strings.Get(warrior.getClasse().name));
			}
		}
	}
}
