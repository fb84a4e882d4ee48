/*
 * Builds the admin quest editor list. On start, and on each call to loadList, it removes every row
 * object tagged questEditorRow. It then instantiates one QuestRowEditor row per quest, taking the
 * quests from the heroic list or the normal list as isEditingHeroic selects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class QuestEditorMain : MonoBehaviour {

    public GameObject list;

    public bool isEditingHeroic = false;

	// Use this for initialization
	void Start () {
        loadList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void loadList()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("questEditorRow");
        foreach (GameObject go in objs)
        {
            Destroy(go);
        }

        if (isEditingHeroic)
        {
            loadForQuestList(GameModel.Instance.GetHeroicQuestList());
        }
        else
        {
            loadForQuestList(GameModel.Instance.GetQuestList());
        }
    }


    public void loadForQuestList(List<Quest> questList)
    {
        foreach (Quest quest in questList)
        {
            GameObject goDungeonCreatedRow = (GameObject)Instantiate(Resources.Load("prefabs/admin/questEditorRow"));

            // The dungeon and the quest must both be set before refreshInfos, which reads
            // linkedQuest and the row's dungeonCreated.dungeon.
            goDungeonCreatedRow.GetComponent<QuestRowEditor>().addDungeon(quest.dungeon);
            goDungeonCreatedRow.GetComponent<QuestRowEditor>().linkedQuest = quest;
            goDungeonCreatedRow.GetComponent<QuestRowEditor>().refreshInfos();

            goDungeonCreatedRow.transform.SetParent(list.transform);
            // SetParent keeps the world transform by default, so scale and position are reset
            // afterwards to fit the list layout.
            goDungeonCreatedRow.transform.localScale = new Vector3(1, 1, 1);
            goDungeonCreatedRow.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
}
