/*
 * Edits a created dungeon's workshop metadata and publishes it through the platform service.
 * LoadForDungeonCreated fills the inputs, dropdowns and preview selectors from a DungeonCreated
 * record; Share copies them back, then either reuses the existing workshop id or asks the platform
 * to create an item. Both paths meet in writeDungeonInFile, which writes the dungeon JSON into a
 * per-id folder under persistent data and calls updateDungeon to build tags, pick a preview image
 * and upload. A failed upload is retried once, tracked by the retried flag, before an error is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using System.IO;
using Facebook.Unity;
using LitJson;


public class DungeonShareWindow : MonoBehaviour
{
	public GameObject workshopDetail;
	public InputField titleInput;
	public InputField descriptionInput;
	public SocialButtonContainer shareContainer;
	public Toggle customPathToggle;
	public ToggleGroup previewToggleGroup;
	public InputField pathToPreview;
	public InputField patchNotesInput;
	public DungeonCategoryDropdown categoryDropdown;
	public DungeonLanguageDropdown languageDropdown;
	public WorkshopStatusDropdown statusDropdown;
	public RecommendedLevelDropdown recommendedLevelDropdown;

	public Button shareButton;
	public GameObject loadingContainer;
	public InfoContainer infoContainer;
	private DungeonCreated dungeonCreated;
	/// <summary>
	/// Workshop id of the item being uploaded; it names the folder under persistent data and the
	/// item passed to UpdateItem.
	/// </summary>
	private ulong currentId;
	private string pathToDungeonFile;
	/// <summary>
	/// Set after the first failed upload so UpdateFailed retries only once; it is reset only in
	/// Start.
	/// </summary>
	private bool retried;

	// Use this for initialization
	public void Start ()
	{
		// Creates the workshop root folder; CreateDirectory does nothing if the folder already
		// exists.
		Directory.CreateDirectory (Application.persistentDataPath + "/workshop/");
		retried = false;
		shareContainer.gameObject.SetActive(DevUtils.isSupportingShareTools());
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void LateUpdate(){
		// Checked every frame, so an empty title keeps sharing disabled.
		shareButton.interactable = !titleInput.text.Equals (String.Empty);
	}

	public void Close(){
		gameObject.SetActive (false);
	}

	public void LoadForDungeonCreated(DungeonCreated _dungeonCreated){
		dungeonCreated = _dungeonCreated;
		// A null record is replaced by a fresh default one so the fields below can be read.
		if (dungeonCreated == null) {
			dungeonCreated = new DungeonCreated ();
		}
		Debug.Log ("set titleInput to "+dungeonCreated.dungeonName);
		titleInput.text = dungeonCreated.dungeonName;
		descriptionInput.text = dungeonCreated.workshopDescription;
		LoadPreviews ();
		categoryDropdown.Load ();
		//force the dropdown to change value in order to call setter in DungeonModel
		categoryDropdown.changeValue (1);	
		// An enum's GetHashCode returns its underlying integer, which is used as the option index;
		// the values come from DungeonModel.Instance.dungeonCreated, not from the record passed
		// in.
		categoryDropdown.changeValue (DungeonModel.Instance.dungeonCreated.category.GetHashCode());
		languageDropdown.Load ();
		languageDropdown.changeValue (1);	
		languageDropdown.changeValue(DungeonModel.Instance.dungeonCreated.language.GetHashCode());
		statusDropdown.Load ();
		statusDropdown.changeValue (1);	
		statusDropdown.changeValue(DungeonModel.Instance.dungeonCreated.status.GetHashCode());
		recommendedLevelDropdown.Load ();
		recommendedLevelDropdown.changeValue (1);	
		recommendedLevelDropdown.changeValue(DungeonModel.Instance.dungeonCreated.recommendedLevel.GetHashCode());

		gameObject.SetActive (true);
	}

	public void LoadPreviews(){
		// Without a chosen preview, themes 1 to 3 all default to THEME_1_INTRO; any other theme
		// stays NONE and is logged.
		if (dungeonCreated.previewType == PreviewAvailableEnum.NONE) {
			switch (dungeonCreated.dungeon.theme) {
			case 1:
				dungeonCreated.previewType = PreviewAvailableEnum.THEME_1_INTRO;
				break;
			case 2:
				dungeonCreated.previewType = PreviewAvailableEnum.THEME_1_INTRO;
				break;
			case 3:
				dungeonCreated.previewType = PreviewAvailableEnum.THEME_1_INTRO;
				break;
			default:
				Debug.LogError ("Preview not available for theme : " + dungeonCreated.dungeon.theme);
				break;
			}
		}

		//destroy All child
		List<GameObject> children = new List<GameObject> ();
		// Clears the selectors left from any earlier load before rebuilding them.
		foreach(Transform child in previewToggleGroup.transform) children.Add(child.gameObject);
		children.ForEach(child => Destroy(child));

		foreach (PreviewAvailableEnum preview in Enum.GetValues(typeof(PreviewAvailableEnum))) {

			// Only previews marked for the list get a selector.
			if(!PreviewWorkshopUtils.displayedInPreviewList(preview)){
				continue;
			}
			GameObject previewSelectorGO = GameObject.Instantiate (Resources.Load ("prefabs/dungeonCreation/previewSelector")) as GameObject;
			// changePreviewType is the selector's callback, so picking a preview writes straight
			// into dungeonCreated.
			previewSelectorGO.GetComponent<PreviewSelectorPrefab> ().LoadPreview (preview,changePreviewType);
			previewSelectorGO.GetComponent<PreviewSelectorPrefab> ().toggle.group = previewToggleGroup;

			// Within the toggle group this becomes the single selected preview.
			if (preview == dungeonCreated.previewType) {
				previewSelectorGO.GetComponent<PreviewSelectorPrefab> ().toggle.isOn = true;
			}
			previewSelectorGO.transform.SetParent (previewToggleGroup.transform);
			// Reset after parenting, because SetParent keeps the world transform by default and
			// would otherwise leave an offset scale and position.
			previewSelectorGO.transform.localScale = new Vector3 (1, 1, 1);
			previewSelectorGO.transform.localPosition = new Vector3 (0, 0, 0);
				
		}
		//reset value
		if (dungeonCreated.previewType == PreviewAvailableEnum.NONE) {
			// Only a record still at NONE, meaning a theme with no default, falls back to the
			// custom path toggle and its saved path.
			customPathToggle.isOn = true;
			pathToPreview.text = dungeonCreated.customPath;
		}
	}

	public void changePreviewType(PreviewAvailableEnum previewValue){
		dungeonCreated.previewType = previewValue;

	}

	public void Share(){
		// Refuses to share under the generated default name.
		if (titleInput.text.Equals (dungeonCreated.getDefaultName())) {
			infoContainer.showInfo(Strings.Get("PLEASE_CHANGE_DEFAULT_NAME"));
			return;
		}

		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut();
		// Reports the SHARE_DUNGEON stat as 1 before any upload; its result is only logged and
		// does not affect sharing.
		PlatformIntegrationManager.Instance.platformService.SetGameStat("SHARE_DUNGEON", 1,
			new SetGameStatCallback(
				delegate(int stats) {
				},
				delegate(string msg) {
					Debug.Log("Error : " + msg);
				}
			)
		);


		Debug.Log ("share on workshop");
		loadingContainer.SetActive (true);
		dungeonCreated.dungeonName = titleInput.text; 
		dungeonCreated.workshopDescription = descriptionInput.text;
		// Dropdown indices are cast straight back to the enums, the reverse of the GetHashCode
		// mapping used on load.
		dungeonCreated.category = (DungeonCategory) categoryDropdown.getValue ();
		dungeonCreated.language = (DungeonLanguage) languageDropdown.getValue ();
		dungeonCreated.status = (DungeonWorkshopStatus) statusDropdown.getValue ();
		dungeonCreated.recommendedLevel = (RecommendedLevel) recommendedLevelDropdown.getValue ();
		// A positive workshopId means the item already exists on the platform, so it is updated in
		// place rather than created.
		if (dungeonCreated.workshopId > 0) {
			Debug.Log ("already create, update it : " + dungeonCreated.workshopId);
			Directory.CreateDirectory (Application.persistentDataPath + "/workshop/"+dungeonCreated.workshopId);
			currentId = dungeonCreated.workshopId;
			writeDungeonInFile ();
		} else {
			Debug.Log ("create new item");
			// Asynchronous: createSuccess continues the flow with the new id, and createFailed
			// hides the loader and shows an error.
			PlatformIntegrationManager.Instance.platformService.CreateItem (
				new CreateItemCallback(
					createSuccess,
					createFailed
				)
			);
		}

	}

	public void createSuccess(ulong id){
		Debug.Log ("publish success with id : " + id);
		// Stored on the record so that the next Share takes the update branch.
		dungeonCreated.workshopId = id;
		currentId = id;
		Directory.CreateDirectory (Application.persistentDataPath + "/workshop/"+id);
		writeDungeonInFile ();
	}

	public void writeDungeonInFile(){
		Debug.Log ("--- write in file --- ");
		pathToDungeonFile = Application.persistentDataPath + "/workshop/"+currentId +"/dungeon.json";
		// The per-id folder holds dungeon.json and is the content folder that updateDungeon
		// uploads.
		ContextWriter.WriteInFilePath (pathToDungeonFile, JsonMapper.ToJson (dungeonCreated.dungeon));
		updateDungeon ();
	}

	public void updateDungeon(){
		// Tags: one each for category, size and status when the value is listed below, then
		// language, recommended level and, in every case, Dungeon.
		List<string> tags = new List<string> ();
		switch (dungeonCreated.category) {
			case DungeonCategory.FUN:
				tags.Add ("Fun");
				break;
			case DungeonCategory.CHALLENGING:
				tags.Add ("Challenging");
				break;
			case DungeonCategory.STORY:
				tags.Add ("Story");
				break;
			case DungeonCategory.PUZZLE:
				tags.Add ("Puzzle");
				break;
		}

		switch (dungeonCreated.size) {
			case DungeonSize.SMALL:
				tags.Add("Small");
				break;
			case DungeonSize.MEDIUM:
				tags.Add("Medium");
				break;
			case DungeonSize.BIG:
			tags.Add("Big");
				break;
			case DungeonSize.GIANT:
			tags.Add("Giant");
				break;
		}

		switch (dungeonCreated.status) {
			case DungeonWorkshopStatus.WORK_IN_PROGRESS:
				tags.Add("Work in Progress");
				break;
			case DungeonWorkshopStatus.COMPLETED:
				tags.Add("Completed");
				break;
		}
		tags.Add (DungeonLanguageUtil.GetLanguageForWorkshop (dungeonCreated.language));
		tags.Add (RecommendedLevelUtils.GetTagForWorkshop (dungeonCreated.recommendedLevel));

		tags.Add ("Dungeon");

		// Space-joined only for the log; the list itself is what gets uploaded. For example, Fun
		// and Small give " Fun Small".
		var alltags = string.Empty;
		foreach (var tag in tags) {
				alltags = alltags + " " + tag;
		}

		Debug.Log ("new infos: name=" + dungeonCreated.dungeonName + " desc=" + dungeonCreated.workshopDescription + " tags:" + alltags);


		string pathToPreviewFile = null;
		//custom preview
		if (dungeonCreated.previewType == PreviewAvailableEnum.CUSTOM) {
			// If the custom path does not exist, the upload falls back to the theme 1 intro image
			// and the record's preview type changes to match.
			if (File.Exists (pathToPreview.text)) {
				pathToPreviewFile = pathToPreview.text;
			} else {
				//gotodefault selector
				dungeonCreated.previewType = PreviewAvailableEnum.THEME_1_INTRO;
				pathToPreviewFile = savePreviewForThemeAndReturnPath (1);
			}	
		} else {
			pathToPreviewFile = PreviewWorkshopUtils.savePreviewInLocalAndReturnPath (dungeonCreated.previewType);
		}

		String patchNotes = patchNotesInput.text;

		// Empty or null patch notes get a fixed default text.
		if (patchNotes == null || patchNotes.Equals (string.Empty)) {
			patchNotes = "New version uploaded from client";
		}

		// Uploads the whole per-id folder with the preview, title, description, tags and language
		// string; UpdateSuccess or UpdateFailed follows.
		PlatformIntegrationManager.Instance.platformService.UpdateItem (
				new UpdateItemCallback (
					UpdateSuccess,
					UpdateFailed
				),
				currentId,
				patchNotes,
				Application.persistentDataPath + "/workshop/"+currentId, 
				pathToPreviewFile, 
				dungeonCreated.dungeonName,
				dungeonCreated.workshopDescription,
				tags,
				DungeonLanguageUtil.GetLanguageString (dungeonCreated.language)
			);
	}

	public string savePreviewForThemeAndReturnPath (int theme)
	{

		string pathFile = Application.persistentDataPath + "/workshop/images/theme"+ theme +".jpg";
		// The jpg is generated once per theme and reused on later calls.
		if (File.Exists (pathFile)) {
			return pathFile;
		}
		//otherwise save preview in file
		Sprite spritePreviewDefault = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/exploration/intro/intro_" + theme + "_background");
		// Sized to the sprite's rect, not to the whole texture.
		Texture2D texturePreviewDefault = new Texture2D ((int)spritePreviewDefault.rect.width, (int)spritePreviewDefault.rect.height);

		//necessary for bug about sprite packed in atlas
		Color[] pix = spritePreviewDefault.texture.GetPixels((int)spritePreviewDefault.textureRect.x, 
			(int)spritePreviewDefault.textureRect.y, 
			(int)spritePreviewDefault.textureRect.width, 
			(int)spritePreviewDefault.textureRect.height); 
		// The pixels come from the sprite's textureRect, its own area inside a possibly larger
		// atlas texture.
		texturePreviewDefault.SetPixels (pix);
		texturePreviewDefault.Apply ();
		File.WriteAllBytes(pathFile, texturePreviewDefault.EncodeToJPG());

		return pathFile;
	}

	public void createFailed(string error){
		Debug.Log ("publish failed : " + error);
		loadingContainer.SetActive (false);
		infoContainer.showInfo (Strings.Get ("AN_ERROR_OCCURED"));
	}

	public void UpdateSuccess(){
		Debug.Log ("--- update success");
		hideLoaderAndWindow ();
		infoContainer.showInfo (Strings.Get ("DUNGEON_SHARE_SUCCESS"));
	}

	public void UpdateFailed(){
		Debug.Log ("update failed");
		// On the second failure it gives up and shows an error; on the first it rebuilds the tags
		// and preview and uploads again.
		if (retried) {
			hideLoaderAndWindow ();
			infoContainer.showInfo (Strings.Get ("AN_ERROR_OCCURED"));
		} else {
			updateDungeon ();
			retried = true;
		}

	}

	public void hideLoaderAndWindow(){
		// Also stops the exploration map's scrolling before hiding.
		PlayerModel.Instance.dungeonCreationMain.explorationMap.stopScroll ();
		loadingContainer.SetActive (false);
		gameObject.SetActive (false);
	}

	public void ShareItOnFacebook(){
		// Each social share method hands off to the same screenshot-and-share routine and differs
		// only in the network.
		PlayerModel.Instance.dungeonCreationMain.TakeScreenshotAndShare (SocialNetworkType.FACEBOOK);
	}

	public void ShareItOnTwitter(){
		PlayerModel.Instance.dungeonCreationMain.TakeScreenshotAndShare (SocialNetworkType.TWITTER);
	}

	public void ShareItOnWeibo(){
		PlayerModel.Instance.dungeonCreationMain.TakeScreenshotAndShare (SocialNetworkType.WEIBO);
	}
}
