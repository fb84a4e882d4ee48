/*
 * Shows a number over a fighter for one second. Damage gets the crit or parry colour with an
 * appended exclamation string; a heal, mana or stamina amount gets its matching icon and colour.
 * Each display activates the object and schedules cleanDamageSprites, which hides it again along
 * with every icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageTextDisplayer : TextWithColorTheme
{
	public GameObject criticalSprite;
	public GameObject paradeSprite;
	public GameObject lifeSprite;
	public GameObject manaSprite;
	public GameObject staminaSprite;


	// Use this for initialization
	void Start ()
	{
		base.Start();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		
	}

	public void displayDamage(int damage, bool crit, bool parade)
	{
		// A zero amount shows nothing and schedules no cleanup.
		if(damage == 0){
			return;
		}
		GetComponent<Text>().text = damage.ToString();
		this.themeColor = TextThemeColor.NONE;



		if(crit)
		{
			this.themeColor = TextThemeColor.CRIT;
			GetComponent<Text>().text += Strings.Get("EXCLAMATION");
		}
		

		if(parade)
		{
			// Parry is applied after crit, so its colour wins when both are set, and the
			// exclamation string is then appended twice.
			this.themeColor = TextThemeColor.PARADE;
			GetComponent<Text>().text += Strings.Get("EXCLAMATION");
		}
		
		reloadColor();
		gameObject.SetActive(true);

		Invoke("cleanDamageSprites",1f);
	}

	public void displayHeal(HealType healType, int healValue)
	{
		if(healValue == 0){
			return;
		}
		GetComponent<Text>().text = healValue.ToString();

		switch(healType)
		{
		case HealType.HEAL :
			lifeSprite.SetActive(true);
			this.themeColor = TextThemeColor.HEAL;
			break;
		case HealType.MANA_REGEN :
			manaSprite.SetActive(true);
			this.themeColor = TextThemeColor.MANA;
			break;
		case HealType.STAMINA_REGEN:
			staminaSprite.SetActive(true);
			this.themeColor = TextThemeColor.STAMINA;
			break;

		}

		reloadColor();
		gameObject.SetActive(true);

		Invoke("cleanDamageSprites",1f);
	}

	public void cleanDamageSprites()
	{
		gameObject.SetActive(false);

		criticalSprite.SetActive(false);
		paradeSprite.SetActive(false);
		lifeSprite.SetActive(false);
		manaSprite.SetActive(false);
		staminaSprite.SetActive(false);

	}


}
