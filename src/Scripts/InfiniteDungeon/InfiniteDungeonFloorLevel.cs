using UnityEngine;
using UnityEngine.UI;

public class InfiniteDungeonFloorLevel : MonoBehaviour {
	public int theme;
	public Text floorText;
	public Image floorImage;
	public Button launchButton;
	public GameObject lockImage;
	public GameObject doneImage;
	private int floor;

	// a floor opens once the one below has been achieved
	public void loadFloor(int floor, int floorAchieved) {
		this.floor = floor;
		launchButton.onClick.RemoveAllListeners();
		launchButton.onClick.AddListener(launch);
		floorText.text = Strings.Get("FLOOR") + " " + floor;
		floorImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/campaign/manor/floors/theme_" + theme + "/floor");
		bool accessible = floor <= floorAchieved + 1;
		launchButton.interactable = accessible;
		lockImage.SetActive(!accessible);
		doneImage.SetActive(floor <= floorAchieved);
	}

	// the floor's button: its main launches this floor
	void launch() {
		PlayerModel.Instance.infiniteDungeonMain.launchLevel(floor);
	}
}
