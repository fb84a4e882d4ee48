/*
 * Fills a trap info panel for a given trap id and level from GameModel.Instance.trapList. It shows
 * the name, picture, mechanical or magical type, the amount it takes away, the description, the
 * target count and an optional effect block. Texts come from Strings, using the trap's name as the
 * base key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TrapDetail : MonoBehaviour {

	/** Trap Name */
	public Text trapName;
	/** Trap picture */
	public Image trapPic;

	public Text trapType;


	public Text trapDesc;

	public Text trapDmg;
	public Image trapDmgTypeImg;
	
	public Text trapTarget;
	public GameObject effectContainer;


	public void loadUI(int trapId, int trapLevel){
		Trap currentTrap = GameModel.Instance.trapList[trapId];
		((this.trapName).GetComponent<Text> ()).text = Strings.Get (currentTrap.name);
		((this.trapPic).GetComponent<Image> ()).sprite = Resources.Load<Sprite> ("sprites/traps/" + currentTrap.name);
		trapDmgTypeImg.sprite = Resources.Load<Sprite> ("sprites/stats/life");
		// For PUR damage only a log line is written, so trapType keeps whatever text it showed
		// before.
		switch (currentTrap.damageType) {
			case DamageType.PHYSICAL :
				trapType.text = Strings.Get("MECA_TRAP");
				break;
			case DamageType.MAGICAL :
				trapType.text = Strings.Get("MAGIC_TRAP");
				break;
			case DamageType.PUR :
				Debug.Log("this trap shoudn't exist");
				break;
		}

		((this.trapDmg).GetComponent<Text> ()).text = "-" + currentTrap.getDamage(trapLevel).ToString();

		// Stamina is checked after mana, so a trap with both shows the stamina value and icon.
		// With neither, the life damage from getDamage stays.
		if(currentTrap.mana != 0) {
			trapDmgTypeImg.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite ("sprites/stats/mana");
			((this.trapDmg).GetComponent<Text> ()).text = "-" + currentTrap.mana.ToString();
		}

		if(currentTrap.stamina != 0) {
			trapDmgTypeImg.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite ("sprites/stats/stamina");
			((this.trapDmg).GetComponent<Text> ()).text = "-" + currentTrap.stamina.ToString();
		}


		trapDesc.text = Strings.Get (currentTrap.name + "_DESC");

		// A target of 0 means all characters; a target of 2 shows "2 " followed by the CHARS
		// string.
		if (currentTrap.target == 0) {
			((this.trapTarget).GetComponent<Text> ()).text = Strings.Get("TARGET_ALL");
		}else{
			((this.trapTarget).GetComponent<Text> ()).text = currentTrap.target + " "+Strings.Get("CHARS");
		}

		// effectId is used directly as a position in effectList through ElementAt; ids of 0 or
		// less hide the effect block.
		if (currentTrap.effectId > 0) {
			effectContainer.SetActive (true);
			effectContainer.GetComponent<EffectInformation>().loadForEffect(GameModel.Instance.effectList.ElementAt(currentTrap.effectId),trapLevel);
		} else {
			effectContainer.SetActive(false);
		}


	}
}
