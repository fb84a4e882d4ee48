/*
 * Shows one player-built dungeon in a list and acts on it. refreshInfos fills the labels, and
 * activate saves the dungeon as the player's online dungeon through a SaveDungeonService that
 * Update polls. editDungeon hands the dungeon to DungeonModel and opens the creation scene, and
 * deleteDungeon removes it after a confirm dialog. QuestRowEditor reuses this row for quests.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyDungeonPrefab : MonoBehaviour
{
    public GameObject content;

    public Text nameText;
    public Text roomText;
    public Text threatText;
    public Text trapText;
    public Text categoryText;
    public Text reviewText;

    public GameObject dungeonActiveOrUnactiveSprite;

    public Image previewSprite;

    public GameObject createNewDungeonButton;
    public Button editButton;

    public DungeonCreated dungeonCreated;
    public int dungeonIndiceInList;

    public SaveDungeonService service;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The service is polled each frame until its Update returns true, then dropped so polling
        // stops; activate starts a new one.
        if (service != null)
        {
            if (service.Update())
            {
                service = null;
            }
        }
    }


    public void refreshInfos()
    {
        content.SetActive(true);
        if (createNewDungeonButton != null)
        {
            createNewDungeonButton.SetActive(false);
        }
        // A non-empty workshop title selects the workshop look: the title plus a preview sprite
        // chosen by previewType, with the active/inactive marker hidden. Otherwise the plain
        // dungeon name and the marker are shown.
        if (dungeonCreated != null && dungeonCreated.workshopTitle != null && !dungeonCreated.workshopTitle.Equals(string.Empty))
        {
            nameText.text = dungeonCreated.workshopTitle;
            previewSprite.sprite = (Sprite)Resources.Load<Sprite>(PreviewWorkshopUtils.getLocalPathForPreview(dungeonCreated.previewType));
            previewSprite.gameObject.SetActive(true);
            dungeonActiveOrUnactiveSprite.SetActive(false);
        }
        else
        {
            nameText.text = dungeonCreated.dungeonName;
            previewSprite.gameObject.SetActive(false);
            dungeonActiveOrUnactiveSprite.SetActive(true);
        }

        this.refreshDungeonInfos();

        if (dungeonCreated != null)
        {
            categoryText.text = (Strings.Get("CATEGORY") + " " + Strings.Get(dungeonCreated.category.ToString()));
            reviewText.gameObject.SetActive(false);
        }

        if (dungeonActiveOrUnactiveSprite == null)
        {
            return;
        }
    }//refreshInfos

    public void refreshDungeonInfos()
    {
        roomText.text = "" + dungeonCreated.dungeon.roomList.Count;
        threatText.text = "" + dungeonCreated.dungeon.getThreat();
        trapText.text = "" + dungeonCreated.dungeon.getNumberOfTraps();
    }//refreshDungeonInfos

    public void activate()
    {
        // The profile is updated before the save service is created and started;
        // changeDungeonSuccess then refreshes the builder screen and changeDungeonFail only logs.
        PlayerModel.Instance.player.onlineProfile.dungeon = dungeonCreated.dungeon;

        service = new SaveDungeonService(
            new System.Action(changeDungeonSuccess)
          , new System.Action(changeDungeonFail)
        );
        service.Start();
    }//activate

    public void changeDungeonSuccess()
    {
        Debug.Log("change dungeon success");
        PlayerModel.Instance.builderMain.refreshAllInfos();
    }

    public void changeDungeonFail()
    {
        Debug.Log("can't switch");
    }

    public void editDungeon()
    {
        // A null currentQuestModified and isArenaDungeon set to false mark this as a normal player
        // dungeon edit; QuestRowEditor sets the quest here instead.
        DungeonModel.Instance.currentQuestModified = null;
        DungeonModel.Instance.isArenaDungeon = false;
        DungeonModel.Instance.dungeonCreated = dungeonCreated;
        DungeonModel.Instance.dungeon = dungeonCreated.dungeon;
        SceneTransition.LoadScene("DungeonCreationScene");
    }//editDungeon

    public void deleteDungeon()
    {
        GameObject confirmWindow = (GameObject)Instantiate(Resources.Load("prefabs/dialogs/ConfirmDialog"));
        confirmWindow.transform.SetParent(GameObject.Find("Canvas").transform);
        confirmWindow.transform.localPosition = new Vector3(0, 0, 0);
        confirmWindow.transform.localScale = new Vector3(1, 1, 1);
        // confirmDelete is passed as the dialog callback, so the dungeon is removed only from that
        // callback, not here.
        confirmWindow.GetComponent<ConfirmDialog>().load("ARE_YOU_SURE_YOU_WANT_TO_DELETE_THIS_DUNGEON", "CANCEL", "CONFIRM", this.confirmDelete);
    }

    private void confirmDelete()
    {
        // List.Remove drops the first entry equal to dungeonCreated, and the builder screen is
        // then refreshed to show the shorter list.
        PlayerModel.Instance.builderInformations.listDungeonCreated.Remove(dungeonCreated);
        PlayerModel.Instance.builderMain.refreshAllInfos();
    }
}//class MyDungeonPrefab
