using UnityEngine;
using UnityEngine.UI;

public class ManorFloorLevel : MonoBehaviour
{
    public const int POURCENT_PER_FLOOR = 20;

    public int theme;
    public Text floorText;
    public Image floorImage;
    public Button launchButton;
    public GameObject lockImage;
    public GameObject doneImage;
    private int floor;

    // a floor opens once the one below is done; each floor done counts for 20% of the manor
    public void loadFloor(int floor, int pourcentAchieved)
    {
        this.floor = floor;
        launchButton.onClick.RemoveAllListeners();
        launchButton.onClick.AddListener(launch);
        floorText.text = Strings.Get("FLOOR") + " " + floor;
        floorImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/campaign/manor/floors/theme_" + theme + "/floor");
        bool accessible = pourcentAchieved >= (floor - 1) * POURCENT_PER_FLOOR;
        launchButton.interactable = accessible;
        lockImage.SetActive(!accessible);
        doneImage.SetActive(pourcentAchieved >= floor * POURCENT_PER_FLOOR);
    }

    // the floor's button: in the manor, its main launches this floor; in the campaign's quest detail, it enters the manor
    // as the detail's launch button does
    void launch()
    {
        if (PlayerModel.Instance.manorMain != null)
        {
            PlayerModel.Instance.manorMain.launchLevel(floor);
        }
        else
        {
            PlayerModel.Instance.campaignMain.questDetail.launchQuest();
        }
    }
}
