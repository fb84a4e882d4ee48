/*
 * Applies a consumable item to a warrior and returns the message to show. Checks run in order
 * (stock, living warrior, dungeon type, potion cap), and each failure returns a localized message
 * before anything is consumed. Restoring items heal or regenerate mana or stamina; others cleanse
 * debuffs, add an effect or may make the warrior drunk. Only after an effect is applied is the
 * item removed, the dungeon's potion count raised and an event named after the warrior's class
 * sent.
 */
using UnityEngine;
using System;
using System.Linq;

public class PotionServices {

	public static String usePotion(Item item, Warrior warrior, SoundPlayer soundPlayer, InfoContainer infoContainer){

		if (InventoryService.GetNumberOfItem(item.item_id) < 1) {
			Debug.Log ("not enought potion to use it");
			return Strings.Get("NOT_ENOUGH_ITEM");
		}

		if (warrior.isDead ()) {
			return Strings.Get ("THIS_CHAR_IS_DEAD");
		}

		HelpService.setHelpAsRead ("tutoPotionInFight");

		if (DungeonModel.Instance.dungeonType == DungeonType.FRIEND_MATCH || DungeonModel.Instance.dungeonType == DungeonType.ARENA || DungeonModel.Instance.isHeroic || DungeonModel.Instance.dungeonType == DungeonType.INFINITE || DungeonModel.Instance.dungeonType == DungeonType.PIRATE) {
			string potionNotAvailableMessage = Strings.Get ("CANT_TAKE_POTION_IN_MULTI");
			if (infoContainer != null) {
				infoContainer.showInfo (potionNotAvailableMessage);
			}
			return potionNotAvailableMessage;
		}

		if(!DungeonService.canTakeAnotherPotion ()){
			PlayerModel.Instance.equipmentMain.infoContainer.showInfo(Strings.Get("MAXIMUM_POTION_REACHED"));
			return Strings.Get ("MAXIMUM_POTION_REACHED");
		}

		String message = string.Empty;

		int effectValue = 0;	
		string caract = string.Empty;						
		string charName = Strings.Get(warrior.getClasse().name);
		// If several restore values are set, all are applied, but the message reports the last:
		// stamina over mana over life.
		if (item.life > 0) {
			warrior.getHealed (item.life);
			effectValue = item.life;
			caract = "life";
		}
		if (item.mana > 0) {
			warrior.regenMana (item.mana);
			effectValue = item.mana;
			caract = "mana";
		}
		if (item.stamina > 0) {
			warrior.regenStamina (item.stamina);
			effectValue = item.stamina;
			caract = "stamina";
		}
		if(effectValue > 0){
			message = Strings.Get("USE_POTION_TEXT_REGEN");
			message = message.Replace ("%CHAR%", charName);
			message = message.Replace ("%i", string.Empty + effectValue);
			message = message.Replace ("%caract", Strings.Get(caract));
			Debug.Log("play sound drink potion");
			soundPlayer.play ("potion");
		}else{
			if(item.removeAllEffects){
				warrior.effectManager.removeAllDebuff ();
				message = Strings.Get("CLEANSE");
			}
			if(item.removeBadEffects >=1){
				warrior.effectManager.removeDebuff (item.removeBadEffects);
				message = Strings.Get("CLEANSE");
			}
			// If neither cleanse ran, message is still empty here.
			message = message.Replace ("%char", charName);

			if(item.effectId != 0){
				warrior.effectManager.addEffect(item.effectId, item.effectLevel);
				// The effect is looked up by list position, so effectId must match its index in
				// effectList.
				Effect effect = GameModel.Instance.effectList.ElementAt(item.effectId);
				message = Strings.Get("IS_AFFECTED_BY_BUFF");
				message = message.Replace("%char", charName).Replace("%effect", Strings.Get (effect.name)); 
			}

			if(item.applyDrunk){
				if(!SkillsServices.resistToDrunk(warrior)){
					warrior.effectManager.addEffect(14, item.effectLevel);
					string message2 = Strings.Get("IS_AFFECTED_BY_DEBUFF");
					message2 = message2.Replace("%char", charName).Replace("%effect", Strings.Get ("DRUNK")); 
					// The drunk text is appended after any earlier message with a " | " separator.
					if(message != string.Empty){
						message += " | ";
					}
					message += message2;
				}
				soundPlayer.play ("beer");
			}else{
				Debug.Log("play sound drink potion");
				soundPlayer.play ("potion");
			}
		}

		InventoryService.RemoveItem (item.item_id);
		DungeonModel.Instance.numberOfPotionUsed ++;
		EventsManager.Instance.sendEvent("TAKE_POTION_"+warrior.getClasse().name);

		return message;
	}

	
}
