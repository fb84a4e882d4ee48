/*
 * Fills one fight-history row in one of two modes. loadForSpellLaunch shows the spell side and
 * describes what the launcher did on its turn: an effect ticking, a resisted effect, a position
 * switch, a potion or a spell. The other public loaders switch to the damage side through
 * initializeRowForDamage and describe what happened to a target: damage or healing with crit or
 * parade, a buff or debuff with its duration, a summon, or a resurrection. Every text comes from a
 * Strings key whose placeholders, such as %char, %value and %effect, are replaced by localized
 * names and numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HistoryRow : MonoBehaviour {


	//border when it's the last actif row
    public GameObject borderImage;
	// File to enable on spell Text

	public GameObject spellTextContainer;
	public Image spellImage;
    public Image faceImage;

    public Text spellLaunchText;
	
	// File to enable on damage Text
	public GameObject damageTextContainer;
    
	public Image damagedFaceImage;
	//crit or parade big icones
	public GameObject critOrParadeContainer;
	public Image critOrParadeImage;

	public Image effectImage;

	public Text damageTookText;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Puts the row in spell mode first, hiding the border, damage container, effect icon and
	/// target face, so only the launcher side shows whatever the row held before. The three
	/// branches are exclusive and checked in order: an effect applied this turn, then an effect
	/// resisted, then a spell. Only the first branch turns the border back on.
	/// </summary>
	public void loadForSpellLaunch (FightHistoryTurn fightHistoryTurn) {
        
        borderImage.gameObject.SetActive(false);
		spellTextContainer.gameObject.SetActive (true);
		damageTextContainer.gameObject.SetActive (false);
        effectImage.gameObject.SetActive(false); 
        damagedFaceImage.gameObject.SetActive(false); 
        // The launcher's localized name fills %char in every branch except the position switch,
        // which names fighters by their class instead.
        string launcherName = Strings.Get(fightHistoryTurn.launcher.getNameKey());

        faceImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(fightHistoryTurn.launcher.getFaceName());

		if (fightHistoryTurn.effectApplied != null) {

			string text = string.Empty;
			string effectName = string.Empty;
            
            // Sleep and stun are tested before damage over time, so a sleep effect that also deals
            // damage per turn is shown with the WAKE_UP text.
            if (fightHistoryTurn.effectApplied.effect.isSleep()) {
                text = Strings.Get("WAKE_UP");
                text = text.Replace("%char", launcherName);
            } else if (fightHistoryTurn.effectApplied.effect.isStunned()) {
                text = Strings.Get("IS_STUNNING");
                text = text.Replace("%char", launcherName);
            } else if (fightHistoryTurn.effectApplied.getDamagePerTurn() > 0) { 
				effectName = Strings.Get(fightHistoryTurn.effectApplied.effect.name) + Strings.Get("COLONS") + " ";
				text = Strings.Get("TOOK");
                text = text.Replace("%char", launcherName).Replace("%value", fightHistoryTurn.effectApplied.getDamagePerTurn().ToString());
            }else { 
					// For any other applied effect only this error is logged; text and effectName
					// stay empty, yet the icon and the empty text are still set below.
					Debug.LogError ("Warning, this event isn't implemented in History");
			}

			spellImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(fightHistoryTurn.effectApplied.effect.getSpriteName());
            spellLaunchText.text = effectName + text;
            spellLaunchText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.LIFE;
            borderImage.SetActive(true);

		} else if (fightHistoryTurn.effectResisted != null) {
			string text = Strings.Get("RESIST_TO_EVENT");

			text = text.Replace ("%char", launcherName).Replace ("%effect", Strings.Get(fightHistoryTurn.effectResisted.name));

			spellImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(fightHistoryTurn.effectResisted.getSpriteName());
			spellLaunchText.text = text;

		} else {

            // Without a spell the method stops after the log, so the spell icon and text keep
            // whatever they held before this call.
            if(fightHistoryTurn.spell == null) {
                Debug.LogError("problem with spell for launcher : " + launcherName);
                return;
            }

			spellImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(fightHistoryTurn.spell.getSpriteName());

			if (fightHistoryTurn.switchPosition) {

                string text = Strings.Get("USE_SWITCH_POSITION");

                // When a second fighter exists the _WITH key is used and %char2 is filled as well;
                // %char1 and %char2 take the "char_" key built from each fighter's class id.
                if (fightHistoryTurn.switchFighter2 != null) {
                    text = Strings.Get("USE_SWITCH_POSITION_WITH");
                }

                text = text.Replace("%char1", Strings.Get("char_"+fightHistoryTurn.switchFighter1.warrior.getClasse().classeId));

                if (fightHistoryTurn.switchFighter2 != null) {
                    text = text.Replace("%char2", Strings.Get("char_" + fightHistoryTurn.switchFighter2.warrior.getClasse().classeId));
                }

				spellLaunchText.text = text;
			} else if (fightHistoryTurn.takePotion) {
				// The potion name goes through Strings, and the line ends with the COLONS text,
				// like the plain spell line below.
				string text = Strings.Get("USE_POTION");
				string potion_name = Strings.Get (fightHistoryTurn.potionUsed.name);

				text = text.Replace ("%char", launcherName).Replace ("%potion", potion_name);

				spellLaunchText.text = text + Strings.Get("COLONS");
			
			} else {

				string text = Strings.Get("USE_SPELL");
				string spell_name = Strings.Get (fightHistoryTurn.spell.name);

				text = text.Replace ("%char", launcherName).Replace ("%spell", spell_name);

				spellLaunchText.text = text + Strings.Get("COLONS");
			}
		}
	}
	
	//used to load damage OR effect (heal / resurrect / damages)
	public void loadForDamageResult(HistoryDamageResult historyDamageResult, bool isLast) {

		// isLast decides whether the border is shown on this row.
		initializeRowForDamage (historyDamageResult, isLast);

		critOrParadeContainer.gameObject.SetActive (true);
		effectImage.gameObject.SetActive (false);

		string text = string.Empty;

        // Zero damage clears crit and parade on the passed result object itself, so the caller
        // sees the flags changed; no damage text is added either, which leaves the row text empty.
        if (historyDamageResult.damage == 0) {
            historyDamageResult.crit = false;
            historyDamageResult.parade = false;
        }

		damagedFaceImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(historyDamageResult.target.getFaceName());

        // Crit takes precedence over parade when both are set. Each adds its localized word, the
        // EXCLAMATION text and a space before the damage text; with neither, the big icon
        // container is hidden.
        if (historyDamageResult.crit) {
            critOrParadeImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/crit");
            text = text + Strings.Get("Crit") + Strings.Get("EXCLAMATION") + " ";
        } else if (historyDamageResult.parade) {
            critOrParadeImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/parade");
            text = text + Strings.Get("Parade") + Strings.Get("EXCLAMATION") + " ";
        } else {
            critOrParadeContainer.gameObject.SetActive(false);
        }


        //gestion affichage des dégâts et des soins
        if (historyDamageResult.damage != 0) {
			
			string textDamage = string.Empty;

			int actionPoint = 0;

			// Positive values use TOOK and negative ones use GET_HEALED with the sign removed: a
			// damage of -12 fills %value with "12" under the heal text.
			if (historyDamageResult.damage > 0) {
				textDamage = Strings.Get("TOOK");
				actionPoint = historyDamageResult.damage;
			} else if (historyDamageResult.damage < 0) {
				textDamage = Strings.Get("GET_HEALED");
				actionPoint = historyDamageResult.damage * -1;
			}

			textDamage = textDamage.Replace ("%char", Strings.Get(historyDamageResult.target.getNameKey())).Replace ("%value", actionPoint.ToString());

			text += textDamage;
        }

		damageTookText.text = text;
	}

	public void loadAffectedByEffect (HistoryDamageResult historyDamageResult, bool isLast) {
        // Fixed at 1 and passed to getTurnDuration when the duration suffix is built.
        int realEffectTurn = 1;

		initializeRowForDamage (historyDamageResult, isLast);

		critOrParadeContainer.gameObject.SetActive (false);
		effectImage.gameObject.SetActive (true);
		effectImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(historyDamageResult.effect.getSpriteName());

		string target = Strings.Get(historyDamageResult.target.getNameKey());
 
        
		damagedFaceImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(historyDamageResult.target.getFaceName());

		string text = string.Empty;
		
		// Buffs and debuffs differ only in the key used; both fill %char with the target name and
		// %effect with the effect name.
		if (historyDamageResult.effect.buff) {

			text = Strings.Get("IS_AFFECTED_BY_BUFF");

			text = text.Replace ("%char", target).Replace ("%effect", Strings.Get(historyDamageResult.effect.name));
		
		}else {

			text = Strings.Get("IS_AFFECTED_BY_DEBUFF");

			text = text.Replace ("%char", target).Replace ("%effect", Strings.Get(historyDamageResult.effect.name));
		}

        string duration = string.Empty;
        // The suffix is added only for a positive turnDuration. It is a space, an opening
        // parenthesis, the value of getTurnDuration(1), a space, the TURN text and a closing
        // parenthesis.
        if (historyDamageResult.effect.turnDuration > 0) {
			string textTurn = Strings.Get ("TURN");
            duration = " (" + historyDamageResult.effect.getTurnDuration(realEffectTurn) + " "+ textTurn + ")";
        }


        damageTookText.text = text + duration;
	}


	//fonction qui s'occupe de tout ce qui concerne les invocations
	public void loadForInvocation(HistoryDamageResult  historyDamageResult, bool isLast){
		Debug.Log ("isInvocation"); 

		initializeRowForDamage (historyDamageResult, isLast);
        
		critOrParadeContainer.gameObject.SetActive (false);
		effectImage.gameObject.SetActive (false);

        // invocationId is used as a position in monsterList through ElementAt, not looked up as an
        // id, so it must lie between 0 and Count-1 or ElementAt throws.
        Monster monster =  GameModel.Instance.monsterList.ElementAt<Monster>(historyDamageResult.invocationId); //monsterId nous permet de passer le montre en fonction de la liste de monstre de GameModel Instance
        
		damagedFaceImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(monster.getFaceName());

        string text = string.Empty;
		
		text = Strings.Get("IS_COMING_TO_THE_FIGHT");

		text = text.Replace ("%monster", Strings.Get(monster.name));

		damageTookText.text = text;

	}

    //fonction qui s'occupe des résurrections

    public void loadForResurrection(HistoryDamageResult historyDamageResult, bool isLast) {

        initializeRowForDamage(historyDamageResult, isLast);

        critOrParadeContainer.gameObject.SetActive(false);
        effectImage.gameObject.SetActive(false);

        // Same positional lookup, here with resurrectionId; the healed amount then fills %value.
        Monster monster = GameModel.Instance.monsterList.ElementAt<Monster>(historyDamageResult.resurrectionId); //monsterId nous permet de passer le montre en fonction de la liste de monstre de GameModel Instance

        damagedFaceImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(monster.getFaceName());

        string text = string.Empty;
        
        
        text = Strings.Get("COMES_BACK_TO_LIFE"); 
        text = text.Replace("%monster", Strings.Get(monster.name)).Replace("%value", historyDamageResult.heal.ToString()); 

        
        damageTookText.text = text;
    }

    /// <summary>
    /// Every damage-side loader calls this first and then sets the crit-or-parade container and the
    /// effect icon itself.
    /// </summary>
    public void initializeRowForDamage (HistoryDamageResult historyDamageResult, bool isLast) {
		spellTextContainer.gameObject.SetActive (false);
		damageTextContainer.gameObject.SetActive (true);
        borderImage.gameObject.SetActive(isLast);
	}
		
}
