/*
 * Edits one quest's dungeon in the admin quest editor, reusing MyDungeonPrefab's labels.
 * refreshInfos fills the treasure and theme fields from linkedQuest. editDungeon strips repeated
 * rooms and opens the creation scene with this quest marked as modified. save parses the fields
 * back into the quest and writes it as JSON. Its refreshInfos and editDungeon hide the base
 * versions rather than overriding them, so callers holding a QuestRowEditor reference get these.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class QuestRowEditor : MyDungeonPrefab
{

    public Quest linkedQuest;
    public InputField goldInput;
    public InputField itemInput;
    public InputField itemLevelInput;
    public InputField themeInput;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void LateUpdate()
    {
        // Runs every frame after refreshInfos, so the label shown is the quest number plus its
        // localised name key, e.g. "12 - " followed by the text for QUEST_12_NAME.
        nameText.text = linkedQuest.number + " - " + Strings.Get("QUEST_" + linkedQuest.number + "_NAME");
    }

    public void addDungeon(Dungeon dungeon)
    {
        dungeonCreated = new DungeonCreated();
        dungeonCreated.dungeon = dungeon;
    }

    public void refreshInfos()
    {
        //we don't need dungeoncreated infos here
        this.nameText.GetComponent<Text>().text = Strings.Get("QUEST_" + linkedQuest.number);
        if (linkedQuest.isManor)
        {
            editButton.interactable = false;
        }
        if (linkedQuest != null && linkedQuest.dungeon.treasure != null)
        {

            goldInput.text = "" + linkedQuest.getGoldWin();
            itemInput.text = "" + linkedQuest.dungeon.treasure.numberOfItems;
            itemLevelInput.text = "" + linkedQuest.dungeon.treasure.itemLevel;

            themeInput.text = "" + linkedQuest.dungeon.theme;
            // A stored theme of 0 is shown as 1.
            if (linkedQuest.dungeon.theme == 0)
                themeInput.text = "1";
        }

        //A cause d'un bug, des quetes ont pu avoir un meme objet 2 fois. NullPointerException.
        List<Room> noDuplicateRoomList = new List<Room>();
        // Repeated rooms are only logged here, with the quest number; the dungeon's room list
        // itself is left as it is.
        foreach (Room room in linkedQuest.dungeon.roomList)
        {
            if (noDuplicateRoomList.Contains(room))
            {
                Debug.Log("----- refresh quest : QUEST_" + linkedQuest.number);
                Debug.Log("big error : " + room.ToString());
                Debug.Log("compare : " + noDuplicateRoomList.ElementAt(noDuplicateRoomList.IndexOf(room)));
            }
            noDuplicateRoomList.Add(room);
        }

        this.refreshDungeonInfos();
    }

    public void editDungeon()
    {
        //WARNING : bug pour les quêtes, s'il y a deux objets en bdd avec le meme id, un null reference argh !
        //on fixe le problème avec toute cette merde ci dessous :

        DungeonModel.Instance.currentQuestModified = linkedQuest;
        List<Room> noDuplicateRoomList = new List<Room>();
        // Contains uses Room equality, so the first occurrence is kept and later ones dropped. For
        // example rooms [A, B, A] become [A, B], and the result replaces the dungeon's room list
        // before the scene loads.
        foreach (Room room in linkedQuest.dungeon.roomList)
        {
            if (noDuplicateRoomList.Contains(room))
            {
                Debug.Log("big error : " + room.ToString());
                Debug.Log("compare : " + noDuplicateRoomList.ElementAt(noDuplicateRoomList.IndexOf(room)));
            }
            else
            {
                noDuplicateRoomList.Add(room);
            }
        }

        dungeonCreated.dungeon.roomList = noDuplicateRoomList;

        DungeonModel.Instance.dungeonCreated = dungeonCreated;
        DungeonModel.Instance.dungeon = dungeonCreated.dungeon;
        SceneTransition.LoadScene("DungeonCreationScene");
    }

    public void save()
    {
        if (linkedQuest.dungeon.treasure == null)
        {
            linkedQuest.dungeon.treasure = new Treasure();
        }
        // int.Parse throws on empty or non-numeric text before anything is written, so a bad field
        // stops the save. The gold field is only displayed and is not read back here.
        linkedQuest.dungeon.treasure.numberOfItems = int.Parse(itemInput.text);
        linkedQuest.dungeon.treasure.itemLevel = int.Parse(itemLevelInput.text);

        linkedQuest.dungeon.theme = int.Parse(themeInput.text);


        string jsonQuest = JsonMapper.ToJson(linkedQuest);
        // The directory is created first (a no-op if it exists), then the quest is written to
        // quests_generated/quest-<number>.json, e.g. quest-12.json.
        System.IO.Directory.CreateDirectory(ContextWriter.getPathOfFile("quests_generated"));
        ContextWriter.WriteInFilePath(ContextWriter.getPathOfFile("quests_generated/quest-" + linkedQuest.number + ".json"), jsonQuest);
    }
}
