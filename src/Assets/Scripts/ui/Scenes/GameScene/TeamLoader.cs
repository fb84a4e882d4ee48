/*
 * Fills five character slots from the team in play and provides the shared character detail
 * window. The team comes from DungeonModel in ExplorationScene and from PlayerModel anywhere else.
 * The detail window is looked for on this object, then in the prefab cache, and is created only
 * when both are empty; each found window is also stored on the right menu so the same window is
 * shared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class TeamLoader : MonoBehaviour
{
    public bool enableInteraction = true;
    public GameObject helpManage;
    public EquipmentMain characterInformationWindow;
    //this is use to not create the characterInformationWindow multiple time, evry time we enter in the corresponding menu

    private Team team;

    public List<CharMenuInfo> charMenuInfoList;

    public void loadTeam()
    {
        if (SceneManager.GetActiveScene().name == "ExplorationScene")
        {
            team = DungeonModel.Instance.team;
        }
        else
        {
            team = PlayerModel.Instance.team;
        }
        // Exactly five slots are filled, so charMenuInfoList needs at least five entries; slots
        // past the team size get null.
        for (int i = 0; i < 5; i++)
        {
            if (team.warriorList.Count > i)
            {
                charMenuInfoList.ElementAt(i).loadWithWarrior(team.warriorList.ElementAt(i));
            }
            else
            {
                charMenuInfoList.ElementAt(i).loadWithWarrior(null);
            }
        }
    }

    /// <summary>
    /// False when no window has been assigned yet, otherwise whether it is active.
    /// </summary>
    public bool IsCharacterWindowOpen()
    {
        if (characterInformationWindow == null)
        {
            return false;
        }
        return characterInformationWindow.gameObject.activeSelf;
    }

    public EquipmentMain GetCharacterInformationWindow()
    {
        //for battle menu
        if (this.characterInformationWindow != null)
        {
            // Copies the window onto the right menu so later lookups from there reuse it.
            PlayerModel.Instance.menusInstance.rightMenu.characterInformationWindow = this.characterInformationWindow;
            return this.characterInformationWindow;
        }
        //from game menu, check cache
        if (UnityCachePrefab.GetCharDetailInCache() != null)
        {
            this.characterInformationWindow = UnityCachePrefab.GetCharDetailInCache().GetComponent<EquipmentMain>();
            PlayerModel.Instance.menusInstance.rightMenu.characterInformationWindow = this.characterInformationWindow;
            return this.characterInformationWindow;
        }
        // its weird, we have lost the cache
        Debug.LogError("NO CACHING charDetailWindow, let's create");
        // Fallback: instantiates the prefab under the menus object at local (0, 20, 0) with scale
        // 1.
        GameObject characterDetail = (GameObject)Instantiate(Resources.Load("prefabs/menus/characterDetailforBoth"));
        characterDetail.transform.SetParent(PlayerModel.Instance.menusInstance.gameObject.transform);
        characterDetail.transform.localPosition = new Vector3(0, 20, 0);
        characterDetail.transform.localScale = new Vector3(1, 1, 1);
        this.characterInformationWindow = characterDetail.GetComponent<EquipmentMain>();
        PlayerModel.Instance.menusInstance.rightMenu.characterInformationWindow = this.characterInformationWindow;
        return this.characterInformationWindow;

    }

    public void manageTeam()
    {
        // The manage help is shown only the first time and marked read straight away, then the
        // team modal is reloaded before it animates in.
        if (!HelpService.hasReadHelp("manage1"))
        {
            helpManage.SetActive(true);
            HelpService.setHelpAsRead("manage1");
        }
        PlayerModel.Instance.menusInstance.myTeamModal.loadTeam();
        PlayerModel.Instance.menusInstance.myTeamModal.showWithAnimation();
    }
}
