/*
 * Shows a quest introduction text over a background image, revealed through a mask that its
 * animator moves. Once text is loaded, LateUpdate watches the A binding. The first press skips the
 * reveal to its end, and the next press asks the exploration controller to hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroductionDisplayer : SoundPlayer {
    public string textLoaded;
    public int currentStep;
    public string finalText;

    public Image background;

    public Text introductionTextLabel;

    public GameObject mask;

    // Use this for initialization
    void Start() {
        base.Start();
        mask.GetComponent<Animator>().enabled = true;
    }

    // Update is called once per frame
    void Update() {

    }

    void LateUpdate() {
        if (finalText == null || introductionTextLabel == null || introductionTextLabel.text == null) {
            return;
        }
        if(PlayerBindings.Instance.bindings.A.WasPressed) {
            NextOrHide();
        }
    }

    public void LoadIntroductionText(string introKey, string image) {

        introductionTextLabel.text = Strings.Get(introKey);
        textLoaded = Strings.Get(introKey);

        finalText = textLoaded;

        Sprite spriteBack = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/intro/" + image);
        // If the image is missing, the previous background stays.
        if (spriteBack != null) {
            background.sprite = spriteBack;
        }
        this.gameObject.SetActive(true);
    }

    public void NextOrHide() {
        // While the mask is still above y 0, the reveal is unfinished. Stopping the animator and
        // snapping the mask to 0 with a 1500x600 size shows all the text at once, so a second
        // press is needed to hide the panel.
        if (mask.GetComponent<RectTransform>().anchoredPosition.y > 0) {
            mask.GetComponent<Animator>().enabled = false;
            mask.GetComponent<RectTransform>().anchoredPosition = new Vector2(mask.GetComponent<RectTransform>().anchoredPosition.x, 0);
            mask.GetComponent<RectTransform>().sizeDelta = new Vector2(1500, 600);
        } else {
            PlayerModel.Instance.exploMain.hideIntroductionText();
        }
    }
}
