/*
 * Fills the monster detail panel: name, face, level and threat, then one stat viewer per displayed
 * stat, one spell viewer per spell and one resistance icon per resistance. Each list is cleared
 * before it is rebuilt. Each new item is parented to its container with scale and position reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class MonsterDetailPanel : MonoBehaviour {

  public Text monsterName;
  public Image monsterFace;
  public Text levelText;
  public Text threatText;

  public GameObject statContainer;
  public GameObject spellInfoList;
  public GameObject resistanceList;


  public void loadForMonster(Monster monster) {
    // A null monster leaves the panel as it is, shown or hidden.
    if (monster == null) {
      return;
    }

    this.gameObject.SetActive(true);

    monsterName.text = Strings.Get(monster.name);
    monsterFace.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(monster.getFaceName());
    this.levelText.text = Strings.Get("LEVEL") + Strings.Get("COLONS") + " " + monster.level;
    this.threatText.text = Strings.Get("THREAT") + Strings.Get("COLONS") + " " + monster.threat;

    // Old stats are found by tag over the whole scene, not only inside statContainer.
    foreach(GameObject oldStat in GameObject.FindGameObjectsWithTag("statPrefab")) {
      GameObject.Destroy(oldStat);
    }

    List<string> caracts = StatsListing.orderedStatListForDisplay();
    // Stats are created in reverse display order, parade first and life last.
    // orderedStatListForDisplay builds a new list on each call, so reversing it changes nothing
    // shared.
    caracts.Reverse();

    foreach(string caract in caracts) {
      GameObject stat = (GameObject)Instantiate(Resources.Load("prefabs/fight/statPrefab"));
      stat.GetComponent<CaractViewer>().loadWithCaract(monster.getCaractValue(caract), caract, null);
      stat.transform.SetParent(statContainer.transform);
      stat.transform.localScale    = new Vector3(1, 1, 1);
      stat.transform.localPosition = new Vector3(0, 0, 0);
    }

    foreach(GameObject oldSpellPrefab in GameObject.FindGameObjectsWithTag("spellViewer")) {
      GameObject.Destroy(oldSpellPrefab);
    }

    // The spell ids are copied first, so reversing does not reorder the monster's own list.
    List<int> spells = new List<int>(monster.spellList);
    spells.Reverse();
    foreach(int monsterSpellId in spells) {
      GameObject spellPrefab = (GameObject)Instantiate(Resources.Load("prefabs/dungeonCreation/cellEdition/spellViewer"));
      spellPrefab.GetComponent<SpellViewer>().loadSpellInfos(monsterSpellId, monster);
      spellPrefab.transform.SetParent(spellInfoList.transform);
      spellPrefab.transform.localScale    = new Vector3(1, 1, 1);
      spellPrefab.transform.localPosition = new Vector3(0, 0, 0);
    }
    loadResistances(monster);
  }

  private void loadResistances(Monster monster) {
    List<GameObject> children = new List<GameObject>();
    // Children are collected before any are destroyed, rather than being destroyed while walking
    // the transform.
    foreach(Transform child in resistanceList.transform) {
      children.Add(child.gameObject);
    }
    children.ForEach(child => GameObject.Destroy(child));


    foreach(int resistanceId in monster.effectResistanceList) {
      GameObject effectPrefab = (GameObject)Instantiate(Resources.Load("prefabs/fight/resistIcon"));
      effectPrefab.GetComponent<EffectInformation>().loadAsResistance(GameModel.Instance.effectList.ElementAt(resistanceId));
      // notInOverlay stops the hover panel from being offset next to the icon.
      effectPrefab.GetComponent<EffectInformation>().notInOverlay = true;
      effectPrefab.transform.SetParent(resistanceList.transform);
      effectPrefab.transform.localScale    = new Vector3(1, 1, 1);
      effectPrefab.transform.localPosition = new Vector3(0, 0, 0);
    }
  }
}
