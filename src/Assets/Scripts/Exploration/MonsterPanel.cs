/*
 * Fills one monster card. A discovered monster gets its name, level, face, boss crown and
 * resistance icons; an undiscovered one gets a bush and "???". loadEmpty switches the card to its
 * empty state instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class MonsterPanel : MonoBehaviour {

	public GameObject content;
	public GameObject empty;
	public Text monsterName;
	public Text monsterLevel;
	public GameObject monsterFace;
	public Image crown;
	public GameObject resistanceLabel;
	public GameObject resistanceList;
	public GameObject bush;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void loadForMonster(Monster monster, bool isDiscover) {
		content.SetActive(true);
		empty.SetActive(false);

		var toDestroy = new List<GameObject>();
		// Only direct children of this panel tagged resistIcon are collected and destroyed here.
		foreach(Transform child in transform) {
			if (child.CompareTag("resistIcon")) {
				toDestroy.Add(child.gameObject);
			}
		}
		
		foreach (GameObject obj in toDestroy) {
			Destroy(obj);
		}

		bush.SetActive(!isDiscover);
		monsterFace.SetActive(isDiscover);

		// Returns before the crown and resistance list are touched, so those keep whatever a
		// previous call left.
		if (!isDiscover) {
			monsterName.GetComponent<Text>().text = "???";
			monsterLevel.GetComponent<Text>().text = "???";
			return;
		}

		// Level & name
		monsterName.GetComponent<Text>().text = Strings.Get(monster.name);
		monsterName.color = ColorsUtil.darkYellowTitle;
		monsterLevel.GetComponent<Text>().text = Strings.Get("LEVEL") + " " + monster.level;

		// Sprite
		monsterFace.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(monster.getFaceName());

		// Crown
		crown.gameObject.SetActive(monster.isABoss);

		// Destroy old ElementIcon
		foreach(Transform child in resistanceList.transform) {
			Destroy(child.gameObject);
		}

		// Create Element Resistance icon
		resistanceLabel.SetActive (monster.effectResistanceList.Count >= 1);
		foreach(var effectResistance in monster.effectResistanceList) {
			GameObject efr = (GameObject)Instantiate (Resources.Load("prefabs/fight/resistIcon"));
			EffectInformation effectInformation = efr.GetComponent<EffectInformation>();
			// Each resistance entry is an index into GameModel's effect list.
			effectInformation.loadAsResistance(GameModel.Instance.effectList.ElementAt<Effect>(effectResistance));
			effectInformation.notInOverlay = false;
			effectInformation.preferedWidth = 16;
			effectInformation.preferedHeight = 16; 
			// The icon is parented first and then has its scale and position reset to identity
			// inside resistanceList.
			efr.transform.SetParent (resistanceList.transform);
			efr.transform.localScale = new Vector3(1, 1, 1);
			efr.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	public void loadEmpty() {
		content.SetActive(false);
		empty.SetActive(true);
	}
}
