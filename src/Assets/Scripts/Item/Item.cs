/*
 * Describes an item of one of three types (potion, equipment, resource) with flags for shop, sale
 * and effects, and derives its sprite path, equip sound and potion heal behaviour from them.
 * Equality and hashing both use item_id alone.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Item : ObjectWithCaract
{
	/// <summary>
	/// The type codes are mutable statics excluded from XML; refresh writes the same values back.
	/// </summary>
	[XmlIgnore]
	public static int TYPE_POTION = 1;
	[XmlIgnore]
	public static int TYPE_EQUIPEMENT = 2;
	[XmlIgnore]
	public static int TYPE_RESOURCE = 3;

	public bool needDesc;
	public SubCategory subCategory;
	public PotionCategory potionCategory;
	[XmlIgnore]
	public bool bow;
	[XmlIgnore]
	public bool spear;
	[XmlIgnore]
	public bool shield;
	[XmlIgnore]
	public bool mojo;
	public int removeBadEffects;

	/// <summary>
	/// New items default to a sellable potion at effect level 1 with no gold or experience bonus.
	/// </summary>
	public Item ()
	{
		this.type = TYPE_POTION;
		this.canSell = true;
		this.isHeroic = false;
		this.isEnchanted = false;
		this.effectLevel = 1;
		this.isPirate = false;
		this.goldBonus = 0;
		this.expBonus = 0;

	}

	#region PROPERTIES
	public int item_id {
		get;
		set;
	}

	public string name {
		get;
		set;
	}

	public int price {
		get;
		set;
	}

	public int lvl_req {
		get;
		set;
	}

	public bool ignoreLevel {
		get;
		set;
	}

	public int type {
		get;
		set;
	}

	public bool isSuperPotion {
		get;
		set;
	}

	public Place place {
		get;
		set;
	}
	
	public bool onlyAvailableInDrop {
		get;
		set;
	}
	
	public bool notInShop {
		get;
		set;
	}
	
	public bool canSell {
		get;
		set;
	}
	
	public bool isHeroic {
		get;
		set;
	}
	
	public bool isEnchanted {
		get;
		set;
	}
	
	public bool isPirate {
		get;
		set;
	}
	
	public bool twoHandedWeapon {
		get;
		set;
	}
	
	public bool global {
		get;
		set;
	}
	
	public bool removeAllEffects {
		get;
		set;
	}

	public int effectId {
		get;
		set;
	}
	
	public int effectLevel {
		get;
		set;
	}
	
	public bool applyDrunk {
		get;
		set;
	}
	
	public bool resetSkills {
		get;
		set;
	}

	public string customEquipSound {
		get;
		set;
	}

	public bool isStartingItem {
		get;
		set;
	}

	public int goldBonus {
		get;
		set;
	}

	public int expBonus {
		get;
		set;
	}
	#endregion

	/// <summary>
	/// The folder follows the type code; enchanted items lose the last ten characters of the path,
	/// so an enchanted item of unknown type turns ERROR_TYPE into an empty string.
	/// </summary>
	public string getSpriteName(){
		string filePath = "";
		switch (this.type){
			case 2:
				filePath = "sprites/items/equipements/"+this.name;
				break;
			case 3:
				filePath = "sprites/items/resources/"+this.name;
				break;
			case 1:
				filePath = "sprites/items/potions/"+this.name;
				break;
			default:
				filePath = "ERROR_TYPE";
				break;
		}
		if (this.isEnchanted){
			filePath = filePath.Substring(0, filePath.Length-10);
		}
		return filePath;
	}

	public void refresh(){
		Item.TYPE_POTION = 1;
		Item.TYPE_EQUIPEMENT = 2;
		Item.TYPE_RESOURCE = 3;
	}

	/// <summary>
	/// Only objects whose runtime type is exactly Item can be equal, so an instance of a derived
	/// class never equals an Item.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj == null) {
			return false;
		}
		if (obj.GetType() == typeof(Item))
		{
			Item newItem = obj as Item;
			return newItem.item_id == this.item_id;
		} 
		return false;
	}
	public override int GetHashCode ()
	{
		return item_id;
	}

	public bool isAvailableInShop(){
		return (!notInShop && !onlyAvailableInDrop);
	}

	/// <summary>
	/// A custom sound overrides everything; otherwise weapons, and rings and amulets, get their own
	/// defaults, and every other slot gets the armor sound.
	/// </summary>
	public string getSoundForEquip (){
		if (customEquipSound != null) {
			return customEquipSound;
		}
		if (this.place == Place.WEAPON) {
			return "default_sound_weapon";
		} else if (this.place == Place.RING || this.place == Place.AMULET) {
			return "default_sound_jewel";
		}
		return "default_sound_armor";
	}

	/// <summary>
	/// Checks drunk, life, mana, stamina in that order and returns the first that applies; a
	/// non-potion only logs an error and continues, and a potion with none of them falls back to
	/// HEAL.
	/// </summary>
	public HealType getHealType(){
		if (this.type != Item.TYPE_POTION) {
			Debug.LogError("try to get heal type on a non-potion");
		}
		if (this.applyDrunk) {
			return HealType.BEER;
		} else if (this.life > 0) {
			return HealType.HEAL;
		} else if (this.mana > 0) {
			return HealType.MANA_REGEN;
		} else if (this.stamina > 0) {
			return HealType.STAMINA_REGEN;
		} else {
			Debug.LogError("Heal type not manage on potion : " + this.name);
			return HealType.HEAL;
		}
	}

	/// <summary>
	/// Uses the same life, mana, stamina priority as getHealType but ignores applyDrunk, and
	/// returns 0 when none is positive.
	/// </summary>
	public int getHealValue(){
		if (this.life > 0) {
			return this.life;
		} else if (this.mana > 0) {
			return this.mana;
		} else if (this.stamina > 0) {
			return this.stamina;
		} else {
			return 0;
		}
	}

}
