/*
 * Drives the persistent menu overlay. Each LateUpdate reads the active scene name and shows, hides
 * or collapses the left menu, right menu, bottom bar and settings button to match. It rebuilds
 * them through reloadMenu only when the menu-scene visibility flag changes, or on the first frame.
 * Start registers the instance on PlayerModel, applies a mobile or desktop layout and starts a
 * notifications request; Update polls that request until it finishes, and the success callback can
 * light the tavern banner. Button clicks go through OnButtonClick, which checks access, records
 * the target in PlayerModel.Instance.currentScene and hands it to launchScene, which may redirect
 * to exploration or profile setup before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using System.Linq;
using System;

using InControl;
using LitJson;

public class Menus : MonoBehaviour {

	public GameObject leftMenu;
	public RightMenu rightMenu;
	public BottomBar bottomBar;
	public Button settingsButton;
	public GameObject menuPanel;
	public InfoContainer infoContainer;
	public MyTeamModal myTeamModal;

	// Provisoire
	public GameObject newBannerOnFriends;
	public GameObject newBannerOnTavern;

	/// <summary>
	/// Stays false until the first LateUpdate pass, which forces one reloadMenu even when the
	/// visibility flag already matches; Start resets it, so a restarted component rebuilds again.
	/// </summary>
	public bool initialLoaded = false;
	/// <summary>
	/// Visibility last applied by reloadMenu; LateUpdate compares the current scene against it so
	/// the menus are rebuilt only on a change.
	/// </summary>
	public bool loadedShowLeftAndRightMenu;

	/// <summary>
	/// Set in Start and cleared by Update once the request reports completion, which stops further
	/// polling.
	/// </summary>
	private NotificationsService notificationService;

	void Start() {
		PlayerModel.Instance.menusInstance = this;
		initialLoaded = false;
		if(DevUtils.isMobile()) {
			adaptMenuForMobile();
		}
		else {
			setMenuDefaultPosition();
		}

		notificationService = new NotificationsService(getNotificationsSuccess, getNotificationsFailed);
		notificationService.Start();

	}

	void Update() {
		if(notificationService != null) {
			// Update returns true when the request is finished; dropping the reference ends the
			// per-frame polling.
			if(notificationService.Update()) {
				notificationService = null;
			}
		}
	}

	void LateUpdate() {
		bool isCampaignScene = SceneManager.GetActiveScene().name == "CampaignScene";
		bool isMenuScene = SceneManager.GetActiveScene().name == "MenuScene";
		// Equivalent to isMenuScene, since both names cannot match at once, so the side menus and
		// settings button show only in MenuScene.
		bool showLeftAndRightMenu = !isCampaignScene && isMenuScene;

		// Loads the bottom bar in campaign mode once, while it is not yet flagged as being in the
		// campaign scene.
		if(!bottomBar.isCampaignScene && isCampaignScene) {
			bottomBar.load(true);
		}

		if(isCampaignScene) {
			rightMenu.gameObject.SetActive(true);
			PlayerModel.Instance.menuCollapse = true;
			rightMenu.GetComponent<Animator>().SetBool("isClosed", PlayerModel.Instance.menuCollapse);
		}
		if(isMenuScene) {
			rightMenu.gameObject.SetActive(true);
			PlayerModel.Instance.menuCollapse = false;
			rightMenu.GetComponent<Animator>().SetBool("isClosed", PlayerModel.Instance.menuCollapse);
		}

		// Pour forcer le reload le menu à la première frame (Bug rare --> initialLoaded utile pour le forcer dans la première frame)
		if(showLeftAndRightMenu != loadedShowLeftAndRightMenu || !initialLoaded) {
			initialLoaded = true;
			loadedShowLeftAndRightMenu = showLeftAndRightMenu;
			reloadMenu(isCampaignScene);
		}


		// ExplorationScene hides everything except a collapsed right menu, repeated every frame,
		// and returns early, so the debug shortcut and start-button handling below are skipped
		// there.
		if(SceneManager.GetActiveScene().name == "ExplorationScene") {
			bottomBar.gameObject.SetActive(false);
			leftMenu.gameObject.SetActive(false);
			rightMenu.gameObject.SetActive(true);
			settingsButton.gameObject.SetActive(false);
			PlayerModel.Instance.menuCollapse = true;
			rightMenu.GetComponent<Animator>().SetBool("isClosed", PlayerModel.Instance.menuCollapse);
			return;
		}

		if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			// Ctrl together with G and T: when EarlyAccessFixShortcut.GetTrash returns true, the
			// menus are rebuilt with the non-campaign bottom bar.
			if(Input.GetKey(KeyCode.G) && Input.GetKey(KeyCode.T) && EarlyAccessFixShortcut.GetTrash(infoContainer)) {
				reloadMenu(false);
			}
		}

		// While a focused popup is open the start button is ignored, so it cannot toggle the
		// escape menu on top of it.
		if(RaycastDetector.isAnyPopupWithFocusOpened()) {
			return;
		}

		if(PlayerBindings.Instance.bindings.start.WasPressed) {
			checkEscapeMenu();
		}

	}

	/// <summary>
	/// Toggles the pause panel; opening is refused in ExplorationScene while one of its modals is
	/// open, but closing is always allowed.
	/// </summary>
	public void checkEscapeMenu() {

		if(!menuPanel.activeSelf) {
			if(SceneManager.GetActiveScene().name == "ExplorationScene" && PlayerModel.Instance.exploMain.isAnyModalOpen()) {
				return;
			}
			menuPanel.SetActive(true);
		}
		else
			menuPanel.SetActive(false);

	}

	/// <summary>
	/// Reads the body from the notificationService field, so it depends on that field still being
	/// set when the callback runs.
	/// </summary>
	public void getNotificationsSuccess() {
		NotificationsObjects response = JsonMapper.ToObject<NotificationsObjects>(notificationService.response);
		loadNotification(response);
	}

	public void getNotificationsFailed() {
		Debug.LogError("can't get notification");
	}
	/// <summary>
	/// Shows the tavern banner when there is at least one pending friend invitation or any match
	/// request where FriendMatchUtils says it is the player's turn; a null response leaves the
	/// banner as it was.
	/// </summary>
	private void loadNotification(NotificationsObjects response) {

		if(response == null) {
			return;
		}

		bool newInviationToFriends = false;
		if(response.invitations != null) {
			newInviationToFriends = response.invitations.Count > 0;
		}
		bool newMatchRequestToActivate = false;
		if(response.matchRequests != null) {
			foreach(FriendMatchRequest match in response.matchRequests) {
				if(FriendMatchUtils.IsYourTurnToPlay(match)) {
					newMatchRequestToActivate = true;
				}
			}
		}

		bool showBannerOnTavern = newInviationToFriends || newMatchRequestToActivate;
		newBannerOnTavern.SetActive(showBannerOnTavern);
	}

	/// <summary>
	/// Applies loadedShowLeftAndRightMenu to the side menus and settings button, always shows the
	/// bottom bar, and syncs this object's own Animator with the shared menuCollapse flag, so
	/// callers must set those fields first.
	/// </summary>
	public void reloadMenu(bool isCampaignScene) {

		leftMenu.SetActive(loadedShowLeftAndRightMenu);
		rightMenu.gameObject.SetActive(loadedShowLeftAndRightMenu);
		settingsButton.gameObject.SetActive(loadedShowLeftAndRightMenu);
		bottomBar.gameObject.SetActive(true);
		bottomBar.load(isCampaignScene);

		GetComponent<Animator>().SetBool("isClosed", PlayerModel.Instance.menuCollapse);
	}

	/// <summary>
	/// scene is either a scene name or one of the tokens ESCAPE_MENU or NOT_AVAILABLE; ProfileScene
	/// clicks are ignored when DevUtils.IS_NETWORK_RESTRICTED is set.
	/// </summary>
	public void OnButtonClick(string scene) {

		// Provisoire
		if(scene.Equals("ESCAPE_MENU")) {
			checkEscapeMenu();
			return;
		}

		if(scene.Equals("ProfileScene")) {
			if(DevUtils.IS_NETWORK_RESTRICTED) {
				return;
			}
		}

		// Both fields are written before the accessibility check, so a refused click still leaves
		// them pointing at the refused target.
		PlayerModel.Instance.viewToReachAfterConfiguration = SceneManager.GetActiveScene().name;
		PlayerModel.Instance.currentScene = scene;
		MenuButtonType buttonType = MenuService.getMenuButtonTypeForScene(scene);
		if(!MenuService.isButtonAccessible(buttonType)) {
			infoContainer.showInfo(Strings.Get("FEATURE_NOT_AVAILABLE"));
			return;
		}

		// When the menu is open, the switch is deferred through Invoke with zero delay and the
		// menu is marked collapsed; Invoke finds the method by its name string, so renaming
		// applySceneSwitch breaks this path.
		if(!PlayerModel.Instance.menuCollapse) {
			Invoke("applySceneSwitch", 0.0f);
			PlayerModel.Instance.menuCollapse = true;
		}
		else {
			applySceneSwitch();
		}
	}

	/// <summary>
	/// In a demo-event build, player data is erased and the splash scene requested before
	/// Application.Quit is called.
	/// </summary>
	public void quitGame() {

		// Provisoire pour Sony
		if(DevUtils.IS_DEMO_EVENT) {
			PlayerService.eraseAllDatas();
			SceneTransition.LoadScene("SplashScene");
		}

		Application.Quit();
	}

	private void applySceneSwitch() {
		launchScene(PlayerModel.Instance.currentScene);
	}

	/// <summary>
	/// Routes a requested scene. NOT_AVAILABLE shows a message and resets currentScene to
	/// MenuScene. CampaignScene with currentQuestNumber 0 starts the first quest directly in
	/// ExplorationScene. BuilderScene, FriendsScene and ArenaScene need a saved online profile,
	/// otherwise ProfileScene loads with the target stored for after setup; in demo builds only
	/// BuilderScene of those three goes through.
	/// </summary>
	private void launchScene(string scene) {

		if(scene.Equals("NOT_AVAILABLE")) {
			infoContainer.showInfo(Strings.Get("FEATURE_NOT_AVAILABLE"));
			PlayerModel.Instance.currentScene = "MenuScene";
			return;
		}

		if(scene.Equals("CampaignScene") && PlayerModel.Instance.player.currentQuestNumber == 0) {
			DungeonService.BeginDungeon(GameModel.Instance.GetQuestList().ElementAt(0));
			SceneTransition.LoadScene("ExplorationScene");
			return;
		}

		if(scene.Equals("BuilderScene") || scene.Equals("FriendsScene") || scene.Equals("ArenaScene")) {

			if(DevUtils.IS_DEMO) {
				if(scene.Equals("BuilderScene")){
					Debug.Log("Oh it's a demo ? Let's go !");
				}
				else {
					infoContainer.showInfo(Strings.Get("FEATURE_NOT_AVAILABLE_IN_DEMO"));
					return;
				}
			}
			else if(!PlayerModel.Instance.player.onlineProfile.alreadySaved()) {
				PlayerModel.Instance.viewToReachAfterConfiguration = scene;
				SceneTransition.LoadScene("ProfileScene");
				return;
			}
		}
		SceneTransition.LoadScene(scene);
	}

	/// <summary>
	/// Mobile layout: the side menus grow to 1.2 times and the settings button to 1.5 times.
	/// setMenuDefaultPosition sets the same transforms back, so any transform added here must also
	/// be reset there.
	/// </summary>
	public void adaptMenuForMobile() {

		rightMenu.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
		rightMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -30.0f);

		leftMenu.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
		leftMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(85.0f, 0.0f);


		infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 0.0f);

		menuPanel.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);

		// Provisoire
		myTeamModal.GetComponent<RectTransform>().localScale = new Vector2(1.4f, 1.4f);

		settingsButton.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
		settingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-35, -35f);
	}

	/// <summary>
	/// Desktop layout; it also shrinks the pause panel and settings button to 0.7 times.
	/// </summary>
	public void setMenuDefaultPosition() {
		rightMenu.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		rightMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0.0f);

		leftMenu.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
		leftMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(70.0f, 20.0f);

		infoContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 25f);

		menuPanel.GetComponent<RectTransform>().localScale = new Vector2(0.7f, 0.7f);

		// Provisoire
		myTeamModal.GetComponent<RectTransform>().localScale = new Vector2(1.1f, 1.1f);

		settingsButton.GetComponent<RectTransform>().localScale = new Vector2(0.7f, 0.7f);
		settingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19.6f, -16.8f);

	}

}
