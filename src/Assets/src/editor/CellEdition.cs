/*
 * Drives the cell editing panel: seven tab buttons map by index to seven edition panels, and each
 * button is locked or unlocked from what the selected cell's room already holds. Selecting a tab
 * shows its panel, links that panel back to this editor and refreshes it, while dimming and hiding
 * the others. fullRefresh recomputes the locks and opens the first unlocked tab; closeEdition
 * refreshes the map around the room and closes the editor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class CellEdition : MonoBehaviour
{
    public ScrollRect scrollRect;
    public List<GameObject> filterButtonList;
    public List<GenericEditionPanel> panelList;
    public GameObject monsterPanel;
    public GenericEditionPanel currentPanel;
    public GameObject dialogButton;
    public CellCreation selectedCell;
    public int selectedTab;
    /// <summary>
    /// Never assigned in this class, so it holds 0 and Start opens the first tab.
    /// </summary>
    private int DEFAULT_TAB;

    // Use this for initialization
    void Start()
    {
        this.selectTab(DEFAULT_TAB);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void fullRefresh()
    {
        Debug.Log("selected cell : " + selectedCell.posX + " / " + selectedCell.posY + " group = " + selectedCell.room.getMonsterGroup());
        refreshTabs();
        // Assumes seven tabs; if all are locked, no tab gets selected.
        for (int i = 0; i < 7; i++)
        {
            if (!isButtonLocked(i))
            {
                selectTab(i);
                break;
            }
        }
    }

    public void selectTab(int selectedTab)
    {
        // Stored even when the tab is locked and nothing else changes.
        this.selectedTab = selectedTab;
        if (filterButtonList.ElementAt(selectedTab).GetComponent<LockableButton>().isLocked())
        {
            Debug.Log("it's locked");
            return;
        }
        int i = 0;
        // Buttons and panels are paired by index, so both lists must keep the same order and the
        // panel list must be at least as long.
        foreach (GameObject go in filterButtonList)
        {
            if (i == selectedTab)
            {
                // The selected tab is drawn at full opacity and the others at 0.4 alpha.
                go.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                currentPanel = panelList.ElementAt(selectedTab);
                currentPanel.gameObject.SetActive(true);
                currentPanel.GetComponent<GenericEditionPanel>().linkedCellEdition = this;
                currentPanel.GetComponent<GenericEditionPanel>().refresh();
            }
            else
            {
                go.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
                panelList.ElementAt(i).gameObject.SetActive(false);
            }
            i++;
        }
        // Lock icons are recomputed after each switch.
        refreshTabs();
    }

    public void refreshTabs()
    {
        // Tab indices: 0 monster, 1 trap, 2 mechanism, 5 fight event; tabs 3, 4 and 6 are locked
        // in arena dungeons.
        filterButtonList.ElementAt(0).GetComponent<LockableButton>().setLocked(hasSomethingElseThanMonster());
        filterButtonList.ElementAt(1).GetComponent<LockableButton>().setLocked(hasSomethingElseThanATrap());
        filterButtonList.ElementAt(2).GetComponent<LockableButton>().setLocked(hasSomethingElseThanAMecanism());
        filterButtonList.ElementAt(3).GetComponent<LockableButton>().setLocked(DungeonModel.Instance.isArenaDungeon);
        filterButtonList.ElementAt(4).GetComponent<LockableButton>().setLocked(DungeonModel.Instance.isArenaDungeon);
        filterButtonList.ElementAt(5).GetComponent<LockableButton>().setLocked(!canPutFightEvent());
        filterButtonList.ElementAt(6).GetComponent<LockableButton>().setLocked(DungeonModel.Instance.isArenaDungeon);
    }

    public bool isButtonLocked(int indice)
    {
        return filterButtonList.ElementAt(indice).GetComponent<LockableButton>().isLocked();
    }

    public void closeEdition()
    {
        // Rooms linked to a CHANGER switch also get their adjacent rooms' types redefined before
        // the local refresh.
        if (selectedCell.room.toggleSwitchActionLinked != null && selectedCell.room.toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.CHANGER)
        {
            PlayerModel.Instance.dungeonCreationMain.redefineRoomTypeOfAdjacentRoomAndRefresh(selectedCell.room.posX, selectedCell.room.posY);
        }
        PlayerModel.Instance.dungeonCreationMain.refreshCellAndAround(selectedCell.room.posX, selectedCell.room.posY);
        PlayerModel.Instance.dungeonCreationMain.explorationMap.stopScroll();
        PlayerModel.Instance.dungeonCreationMain.closeCellEdition();
    }
    //MONSTER
    public bool hasSomethingElseThanMonster()
    {
        Room selectedRoom = selectedCell.room;
        // A room that already has a group keeps the monster tab open; otherwise the tab is locked
        // whenever any blocker is present.
        if (selectedRoom.hasAGroup())
        {
            return false;
        }
        return hasSomethingBlockerOnCase();
    }

    //TRAP
    public bool hasSomethingElseThanATrap()
    {
        Room selectedRoom = selectedCell.room;
        // Same rule as the monster tab, keyed on an existing trap.
        if (selectedRoom.hasATrap())
        {
            return false;
        }
        return hasSomethingBlockerOnCase();
    }

    //MECANISM
    public bool hasSomethingElseThanAMecanism()
    {
        Room selectedRoom = selectedCell.room;
        // Same rule again, keyed on an existing mechanism.
        if (selectedRoom.hasAMecanism())
        {
            return false;
        }
        return hasSomethingBlockerOnCase();
    }

    public bool hasSomethingBlockerOnCase()
    {
        Room selectedRoom = selectedCell.room;
        // Simply the inverse of hasNothingBlockerInTheCase.
        if (selectedRoom.hasNothingBlockerInTheCase() )
        {
            return false;
        }
        return true;
    }

    //FIGHT_EVENT
    public bool canPutFightEvent()
    {
        // A fight event needs a non-arena dungeon and a monster group already in the room.
        if(DungeonModel.Instance.isArenaDungeon){
            return false;
        }
        Room selectedRoom = selectedCell.room;
        if (selectedRoom.hasAGroup())
        {
            return true;
        }
        return false;
    }

}
