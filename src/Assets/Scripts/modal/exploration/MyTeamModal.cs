/*
 * Lets the player rearrange the team during exploration. loadTeam rebuilds one TrapResultOnChar
 * item for each fight position from 0 to 4 on a fixed layout. switchPositionWith swaps the
 * positions of two warriors, and also trades them between team and bench when one of them is
 * benched. The warrior being moved comes from a dragged item or, with a gamepad, from
 * selectedWarriorForTheSwitch. Every change ends in saveAndRefresh, which rebuilds the team,
 * bench, selectors and side menu and then saves.
 */
using InControl;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyTeamModal : GenericExplorationModal
{
    public GameObject characterListContainer;

    /// <summary>
    /// Set while an item is dragged. When it is non-null, it takes precedence over
    /// selectedWarriorForTheSwitch as the warrior to move.
    /// </summary>
    public GameObject draggedItem;

    public Image backgroundImage;

    public MenuWithSelectableElements warriors;
    public MenuWithSelectableElements benchWarriors;

    public GameObject leftBumperButton;
    public GameObject rightBumperButton;

    public BenchManager benchManager;

    public bool isDraging;
    /// <summary>
    /// Holds a warrior picked with a gamepad for a swap; pressing B clears it.
    /// </summary>
    public Warrior selectedWarriorForTheSwitch;

    // Use this for initialization
    private void Start()
    {
        base.Start();
        if (DevUtils.hasAGamePad() == true)
        {
            reloadSelectors();
        }
        // With no dungeon, the background keeps its default sprite.
        if (DungeonModel.Instance.dungeon == null)
        {
            return;
        }
        int theme = DungeonModel.Instance.dungeon.theme;
        // Theme 0 also keeps the default; any other theme loads a themed trap background by
        // number.
        if (theme != 0)
            backgroundImage.sprite = Resources.Load<Sprite>("sprites/exploration/background_trap/background_trap_theme_" + theme);
    }

    /// <summary>
    /// After a reload, the team selector always gets focus back and the bench selector is made
    /// inactive.
    /// </summary>
    public void reloadSelectors()
    {
        warriors.SetAsActive();
        warriors.ReloadNumberOfElements();
        benchWarriors.SetAsUnactive();
        benchWarriors.ReloadNumberOfElements();
    }

    public void loadTeam()
    {
        // Creates the dungeon team if it is missing before positions are displayed.
        if (DungeonModel.Instance.team == null)
        {
            DungeonModel.Instance.instantiateTeam();
        }
        DungeonModel.Instance.team.displayPositions();
        // Old items are removed before new ones are built. Unity defers Destroy until the end of
        // the frame.
        foreach (Transform child in characterListContainer.transform)
        {
            Destroy(child.gameObject);
        }

        // Positions 0 to 4 inclusive give five slots. Each slot gets an item whatever
        // getWarriorAtPosition returns.
        for (int i = 0; i <= 4; i++)
        {
            Warrior warrior = PlayerModel.Instance.team.getWarriorAtPosition(i);
            GameObject item = (GameObject)Instantiate(Resources.Load("prefabs/team/TrapResultOnChar"));
            item.transform.SetParent(characterListContainer.transform);
            // Scale is reset after parenting because SetParent keeps world scale by default.
            item.transform.localScale = new Vector3(1, 1, 1);
            item.GetComponent<RectTransform>().anchoredPosition = getAnchoredPositionForInFightPosition(i);
            item.GetComponent<TrapResultOnChar>().loadForWarrior(warrior);
            item.GetComponent<TrapResultOnChar>().position = i;
            item.GetComponent<TrapResultOnChar>().switchable = true;
            // Hides the permanent-effect and trap FX animators of the reused trap result item.
            item.GetComponent<TrapResultOnChar>().permaEffectAnimator.gameObject.SetActive(false);
            item.GetComponent<TrapResultOnChar>().trapFXAnimator.gameObject.SetActive(false);
        }

        warriors.ReloadNumberOfElements();
    }

    /// <summary>
    /// The layout is mirrored: 0 and 4 sit at x ±140 and y 50, 1 and 3 at x ±80 lower down, and 2
    /// at the center top. Any other value logs an error and falls back to (0, 0).
    /// </summary>
    public Vector2 getAnchoredPositionForInFightPosition(int inFightPosition)
    {
        switch (inFightPosition)
        {
            case 0:
                return new Vector2(-140, 50);
            case 1:
                return new Vector2(-80, -30);
            case 2:
                return new Vector2(0, 65);
            case 3:
                return new Vector2(80, -30);
            case 4:
                return new Vector2(140, 50);
            default:
                Debug.LogError("position in fight not found : " + inFightPosition);
                return new Vector2(0, 0);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }

    private void LateUpdate()
    {
        // Bumper hints and focus switching are active only while the bench holds someone. Right
        // bumper moves focus to the bench, left bumper back to the team.
        if (benchWarriors.numberOfElements == 0)
        {
            leftBumperButton.SetActive(false);
            rightBumperButton.SetActive(false);
        }
        else
        {
            leftBumperButton.SetActive(true);
            rightBumperButton.SetActive(true);

            if (PlayerBindings.Instance.bindings.rightBumper.WasPressed)
            {
                warriors.isActive = false;
                warriors.refreshSelectedElement();
                benchWarriors.isActive = true;
                benchWarriors.refreshSelectedElement();
            }

            if (PlayerBindings.Instance.bindings.leftBumper.WasPressed)
            {
                warriors.isActive = true;
                warriors.refreshSelectedElement();
                benchWarriors.isActive = false;
                benchWarriors.refreshSelectedElement();
            }
        }

        // B first drops any pending switch selection. The same press also calls disableModal after
        // 0.2 seconds through Invoke.
        if (PlayerBindings.Instance.bindings.B.WasPressed && selectedWarriorForTheSwitch != null)
        {
            selectedWarriorForTheSwitch = null;
        }

        if (PlayerBindings.Instance.bindings.B.WasPressed)
        {
            Invoke("disableModal", 0.2f);
        }
    }

    public void moveSelectedCharToPos(Warrior warriorSelected, int pos)
    {
        if (pos < 0)
        {
            Debug.LogError("can't move to the bench like that !");
        }
        warriorSelected.position = pos;

        saveAndRefresh();
    }

    public void switchPositionWith(Warrior warrior)
    {
        Warrior warriorDragged = null;
        // With neither a dragged item nor a gamepad selection, there is nothing to swap.
        if (draggedItem == null && selectedWarriorForTheSwitch == null)
        {
            return;
        }
        if (draggedItem != null)
        {
            warriorDragged = draggedItem.GetComponent<TrapResultOnChar>().warrior;
        }
        else
        {
            warriorDragged = selectedWarriorForTheSwitch;
        }

        // Two benched warriors are never swapped; at least one side must be on the team.
        if (PlayerModel.Instance.bench.warriorList.Contains(warriorDragged) && PlayerModel.Instance.bench.warriorList.Contains(warrior))
        {
            Debug.Log("both character are in bench");
            return;
        }
        // Example: dragging the warrior at position 1 onto the one at 3 leaves the dragged warrior
        // at 3 and the other at 1.
        int tmp = warrior.position;
        int draggedPos = warriorDragged.position;
        warriorDragged.position = tmp;
        warrior.position = draggedPos;

        // Effects tied to position or form are refreshed on both warriors, since both positions
        // changed.
        warrior.refreshEffectsLinkedToPositionOrForm();
        warriorDragged.refreshEffectsLinkedToPositionOrForm();

        // When one side was benched, the two also trade lists, so the team and bench sizes stay
        // the same. Two team members only trade positions.
        if (PlayerModel.Instance.bench.warriorList.Contains(warriorDragged))
        {
            Debug.Log("from bench " + warriorDragged.getClasse().name + " to remplace : " + warrior.getClasse().name);
            PlayerModel.Instance.bench.warriorList.Remove(warriorDragged);
            PlayerModel.Instance.team.warriorList.Remove(warrior);
            PlayerModel.Instance.team.warriorList.Add(warriorDragged);
            PlayerModel.Instance.bench.warriorList.Add(warrior);
        }
        else if (PlayerModel.Instance.bench.warriorList.Contains(warrior))
        {
            Debug.Log("reverse : from bench " + warrior.getClasse().name + " to remplace : " + warriorDragged.getClasse().name);
            PlayerModel.Instance.bench.warriorList.Remove(warrior);
            PlayerModel.Instance.team.warriorList.Remove(warriorDragged);
            PlayerModel.Instance.team.warriorList.Add(warrior);
            PlayerModel.Instance.bench.warriorList.Add(warriorDragged);
        }

        saveAndRefresh();
    }

    /// <summary>
    /// The team is rebuilt before the selectors reload their counts, and saving comes last so it
    /// stores the finished state.
    /// </summary>
    public void saveAndRefresh()
    {
        loadTeam();
        benchManager.loadBench();
        reloadSelectors();
        PlayerModel.Instance.menusInstance.rightMenu.loadTeam();
        PlayerModel.Instance.saveAll();
    }
}
