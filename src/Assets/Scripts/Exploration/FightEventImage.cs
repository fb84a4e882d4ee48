/*
 * Fills a fight-event card from its event type, using one localization key for the title, the key
 * plus "_DESC" for the description and the same key for the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightEventImage : MonoBehaviour {

	public Text eventName;
	public Text eventDescription;

	public void LoadForEventType(FightEventType type){
		string keyString = FightEventTypeUtils.getFightEventTypeKey(type);

		eventName.text = Strings.Get(keyString);
		eventDescription.text = Strings.Get(keyString + "_DESC");
		
		this.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/events/"+keyString);
		
		this.gameObject.SetActive(true);
	}
}
