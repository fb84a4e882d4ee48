/*
 * Runs four validity checks on the current dungeon, plays one success-target animation per check
 * staggered half a second apart, and saves through a service two seconds later if all pass outside
 * demo mode. The confirm button unlocks only when the animations finish; with a failed check it
 * then leaves for the builder scene without saving. The save service is polled every frame until
 * it reports completion, and its callbacks update the buttons, the local save and the profile
 * dungeon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using AssemblyCSharp;
using System.Linq;
using LitJson;

public class ValidityDungeonWindow : GenericExplorationModal {

    public Text dungeonName;
    public GameObject windowGameObject;
    public List<SuccessTarget> successTargetList;
    public List<bool> conditions;
    public List<Room> visitedRoomByAlgo = new List<Room>(); 
    public Button modifyButton;
    public Text modifyButtonText;
    public Text confirmButtonText;
    public GameObject saveSuccess;
    public GameObject saveFailed;
    public SocialButtonContainer shareContainer;
    public SaveDungeonService service;
    // Use this for initialization
    void Start () {
        validButton.interactable = false;
		shareContainer.gameObject.SetActive(DevUtils.isMobile());
	}

    void Update()
    {
        if (service != null)
        {
            // Update returning true means the service is done; clearing the field stops further
            // polling.
            if (service.Update())
            {
                service = null;
            }
        }
    }

    public void reset()
    {
        foreach (SuccessTarget s in successTargetList)
        {
            s.reset();
        }
    }

    public void checkConditions()
    {
        
        saveSuccess.SetActive(false);
        saveFailed.SetActive(false);
        // animateTargets pairs each entry with the success target at the same index, so this list
        // must not grow longer than successTargetList.
        conditions = new List<bool>();
        conditions.Add(DungeonValidator.hasWayBetweenEntranceAndTreasure(DungeonModel.Instance.dungeon));
        conditions.Add(DungeonValidator.isAllWaysValid(DungeonModel.Instance.dungeon));
        conditions.Add(DungeonValidator.doesRespectLimitation(DungeonModel.Instance.dungeon));
        conditions.Add(DungeonValidator.hasOnlyOneBoss(DungeonModel.Instance.dungeon));
        validButton.interactable = false;
        confirmButtonText.text = Strings.Get("LEAVE_WITHOUT_SAVING");
        animateTargets();
        // Any failed check returns here, so neither the save nor the modify-button change happens.
        foreach (bool condition in conditions)
        {
            if (!condition)
            {
                return;
            }
        }
        if (DevUtils.IS_DEMO)
        {
            modifyButton.interactable = true;
        } else { 
            modifyButton.interactable = false;
            // The delay matches the animations: four checks at 0.5 s each finish at 2 s.
            Invoke("save", 2f);
        }

    }

    public void animateTargets()
    {
        for (int i = 0; i < conditions.Count; i++)
        {
            // Target i starts after i*0.5 s, so with four checks the delays are 0, 0.5, 1 and 1.5
            // s.
            successTargetList.ElementAt(i).GetComponent<SuccessTarget>().animationForSuccess(conditions.ElementAt(i), i*0.5f);
        }
        // Fires after conditions.Count*0.5 s, which is 2 s for four checks.
        Invoke("hasFinishAnimation", conditions.Count * 0.5f);
    }

    public void hasFinishAnimation()
    {
        validButton.interactable = true;
        foreach (bool condition in conditions)
        {
            if (!condition)
            {
                // With a failed check the confirm button exits without saving and keeps the leave
                // label set in checkConditions.
                validButton.onClick.AddListener(() => exitWithoutSave());
                return;
            }
        }
        confirmButtonText.text = Strings.Get("SAVE");
    }

    public void save()
    {
        // Non-arena dungeons are only logged here; the save still goes ahead.
        if(!DungeonModel.Instance.isArenaDungeon){
            Debug.LogError("can't save free dungeon like that");
        }
		//rustine for dungeon name
		PlayerModel.Instance.player.onlineProfile.dungeon = DungeonModel.Instance.dungeon;
        // One room is always the entrance, so two or more rooms mark the dungeon as created.
        if (DungeonModel.Instance.dungeon.roomList.Count >= 2)
        { //1 room always add as entrance
          //set to display correctly on new Main Menu

            Debug.Log("set dungeon as created");
            PlayerModel.Instance.player.onlineProfile.created = 1;
        }	
        // Update polls this service until it finishes, and the callbacks take the success or
        // failure path.
        service = new SaveDungeonService(saveDungeonSuccess, saveDungeonFail);
        service.Start();

    }

    public void exitWithoutSave()
    {
        SceneTransition.LoadScene("BuilderScene");
    }

    public void cancel()
    {
        windowGameObject.SetActive(false);
    }

    public void saveDungeonSuccess()
    {
        PlayerModel.Instance.saveAll();
        if (!DevUtils.isMobile())
        {
            saveSuccess.SetActive(true);
        }
        modifyButton.interactable = true;
        modifyButtonText.text = Strings.Get("CONTINUE");
    }

    public void saveDungeonFail()
    {
        saveSuccess.SetActive(false);
        Debug.Log("error save dungeon");
        modifyButton.interactable = true;
        modifyButtonText.text = Strings.Get("LEAVE_WITHOUT_SAVING");

        //restore json on previewEnd and not save
        PlayerModel.Instance.player.onlineProfile.dungeon = JsonMapper.ToObject<Dungeon>(PlayerModel.Instance.dungeonCreationMain.initialDungeonJSON);
    }
}
