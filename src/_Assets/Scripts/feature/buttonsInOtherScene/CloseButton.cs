/*
 * Positions a close button and, on mobile or in the editor while isCloseButtonDebug is true, swaps
 * it for a pause button in the scenes that DoesTheSceneIsAPause lists. Start sets the button's
 * anchored position and scale once, and LateUpdate applies the visibility again every frame.
 * OpenPause creates the pause menu on first use and reuses it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CloseButton : MonoBehaviour
{

	bool isPauseButton;

	public GameObject pauseButtonContainer;

	private GameObject closeMenu;

	private bool isCloseButtonDebug = true;

	// Use this for initialization
	protected void Start()
	{
		isPauseButton = DoesTheSceneIsAPause();

		if (DevUtils.isMobile())
		{
			// On mobile these five scenes get a larger button set further from the corner (scale
			// 0.4 at -70, -54); every other case uses scale 0.2 at -47, -27.
			if (SceneManager.GetActiveScene().name.Equals("ProfileScene") ||
				SceneManager.GetActiveScene().name.Equals("SettingsScene") ||
				SceneManager.GetActiveScene().name.Equals("LadderListScene") ||
				SceneManager.GetActiveScene().name.Equals("ManorScene") ||
				SceneManager.GetActiveScene().name.Equals("DungeonCreationScene"))
			{
                this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70, -54);
                this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.4f, 0.4f, 1);
            }
			else
			{
                this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-47, -27);
                this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 1);
            }
		}
		else
		{
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-47, -27);
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 1);
        }
	}

	protected void LateUpdate()
	{
		// In pause scenes the button's image and click are turned off and pauseButtonContainer is
		// shown; in other scenes the reverse. On desktop builds nothing is toggled.
		if (DevUtils.isMobile() || (isCloseButtonDebug && Application.isEditor)){
			GetComponent<Image>().enabled = !isPauseButton;
            GetComponent<Button>().enabled = !isPauseButton;

            pauseButtonContainer.SetActive(isPauseButton);
		}
	}

	public void OpenPause()
	{
		// The menu is instantiated once under the object named Canvas, set to unit scale and
		// centred; later calls only activate it again.
		if (closeMenu == null){
			closeMenu = (GameObject)Instantiate(Resources.Load("prefabs/menus/pauseMenu"));
			closeMenu.transform.SetParent(GameObject.Find("Canvas").transform);
			closeMenu.transform.localScale = new Vector3(1, 1, 1);
			closeMenu.transform.localPosition = new Vector3(0, 0, 0);
		}
		
		closeMenu.SetActive(true);
	}

    /// <summary>
    /// True only when the active scene's name exactly matches one of the six listed names.
    /// </summary>
    public bool DoesTheSceneIsAPause()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;

        string[] sceneNameCloseButton = { "CampaignScene", "CraftScene", "ShopScene", "FriendsScene", "BuilderScene", "ArenaScene" };

        foreach (string sceneName in sceneNameCloseButton)
        {
            if (currentSceneName.Equals(sceneName))
            {
                return true;
            }
        }

        return false;
    }
}
