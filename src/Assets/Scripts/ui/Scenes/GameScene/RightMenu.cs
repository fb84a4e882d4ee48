/*
 * Right-side team menu: on start it sets its collapse state, fills its character slots through
 * TeamLoader and picks a mobile or desktop animator. While no focused popup is open, the Y button
 * opens the inventory of the first living character.
 */
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RightMenu : TeamLoader
{
    public Button manageButton;

    private void Start()
    {
        // The collapse flag comes from PlayerModel, so the menu reopens in the state it was left
        // in.
        GetComponent<Animator>().SetBool("isClosed", PlayerModel.Instance.menuCollapse);
        loadTeam();
        if (DevUtils.isMobile())
        {
            adaptCollapseForMobile();
        }
        else
        {
            setCollapseDefaultPosition();
        }
    }

    private void Update()
    {
    }

    void LateUpdate()
    {
        if (RaycastDetector.isAnyPopupWithFocusOpened())
        {
            return;
        }
        if (PlayerBindings.Instance.bindings.Y.WasPressed)
        {
            openInventoryOfFirstCharacterAlive();
        }
    }

	public void openInventoryOfFirstCharacterAlive ()
	{
		// Slots are tried in list order and dead warriors are skipped; only the first living one
		// is clicked, and nothing happens when all are dead.
		foreach (CharMenuInfo charMenuInfo in charMenuInfoList) {
			if (charMenuInfo.warrior.isDead ()) {
				continue;
			}
			charMenuInfo.OnMouseUp ();
			break;
		}
	}

    public void adaptCollapseForMobile()
    {
        // Both layouts load their controller by resource path, so renaming those assets breaks the
        // collapse animation.
        GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("animations/right_menu_mobile") as RuntimeAnimatorController;
    }

    public void setCollapseDefaultPosition()
    {
        GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("animations/right_menu") as RuntimeAnimatorController;
    }
}
