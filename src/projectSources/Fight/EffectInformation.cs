/*
 * Shows an effect icon with a hover panel holding its name, description and duration. It can show
 * an effect at a level, an effect applied with turns left, or a plain resistance icon. On desktop
 * and console the hover panel is moved under the scene's Canvas and placed next to the icon. For
 * that reason OnDisable and OnDestroy hide or destroy the panel separately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EffectInformation : ObjectInOverlay {

  ////////////
  // PRIVATE
  ////////////
  private int loadedEffectId;
  private int loadedEffectLevel;

  ////////////
  // PUBLIC
  ////////////
  public Image   effectImage;
  public GameObject turnText;

  public GameObject over;
  public Text        effectName;
  public Text        overText;
  public Text        overTextDuration;

  public bool        disabledHover;
  /// <summary>
  /// Each setter resizes one axis of the RectTransform and keeps the other.
  /// </summary>
  public float preferedWidth {
    set { RectTransform rt = GetComponent<RectTransform>(); rt.sizeDelta = new Vector2(value, rt.sizeDelta.y); }
  }
  public float preferedHeight {
    set { RectTransform rt = GetComponent<RectTransform>(); rt.sizeDelta = new Vector2(rt.sizeDelta.x, value); }
  }

  ////////////
  // INTERFACE
  ////////////

  public EffectInformation() {
  }

  void Start () {
    base.Start();
  }

  void Update () {
    base.Update();
  }

  public void loadForEffect(Effect effect, int effectLevel) {
    this.loadedEffectId = effect.effectId;
    this.loadedEffectLevel = effectLevel;

    transform.localScale = new Vector3(1, 1, 1);
    Sprite effectSprite = SpriteCacheGetter.GetSpriteCache().GetSprite(effect.getSpriteName());
    // A missing sprite is only logged; the image is still assigned the null result.
    if (effectSprite == null) {
      Debug.LogError("effect not found : " + effect.getSpriteName());
    }
    this.effectImage.sprite = effectSprite;

    effectName.text       = Strings.Get(effect.name);
    overText.text         = effect.getDescriptionText(effectLevel, false);
    // This duration text is replaced when the effect is loaded through loadForEffectApplied.
    overTextDuration.text = effect.getShortDurationText(effectLevel);
    overTextDuration.color = ColorsUtil.darkOrangeText;
  }

  public void loadAsResistance(Effect effect) {
    transform.localScale = new Vector3(1, 1, 1);
    effectImage.sprite  = SpriteCacheGetter.GetSpriteCache().GetSprite(effect.getSpriteName());
    // Resistances put the name in overText, in blue, and leave effectName and the duration
    // untouched.
    overText.color = ColorsUtil.blueColorForEffect;
    overText.text = Strings.Get(effect.name);
  }

  public void loadForEffectApplied(EffectApplied effectApplied) {
    loadForEffect(effectApplied.effect, effectApplied.level);

    // Zero or fewer turns means a permanent effect: no turn counter and the permanent duration
    // text.
    if (effectApplied.turnLeft > 0) {

      turnText.SetActive(true);
      turnText.GetComponent<Text>().text = string.Empty + effectApplied.turnLeft;

    } else {
      turnText.SetActive(false);
    }

    if (effectApplied.turnLeft > 0) {
      string turnLeftText          = Strings.Get("EFFECT_TURN_LEFT");
      // Example: with 3 turns left, every %i in the localized EFFECT_TURN_LEFT text becomes 3.
      this.overTextDuration.text   = turnLeftText.Replace("%i", string.Empty + effectApplied.turnLeft);
    } else {
      this.overTextDuration.text   = Strings.Get("EFFECT_DURATION_PERMANENT");
    }
  }

  public void hideForNoEffect() {
    this.effectImage.enabled       = false;
    this.overTextDuration.enabled  = false;
  }

  public override void OnMouseOver() {
    if (disabledHover) {
      return;
    }

    if (over != null) {
      over.SetActive(true);

      // On mobile the panel stays where it is and is only enlarged by 1.2.
      if (DevUtils.isMobile()) {
        over.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
      } else {

        Transform canvasTransform = GameObject.Find("Canvas").transform;
        over.transform.SetParent(canvasTransform);

        over.transform.localScale = new Vector3(1f, 1f, 1f);

        // Panels flagged notInOverlay keep their position after the move to the Canvas.
        if (notInOverlay) {
          return;
        }

        // Offsets are in screen units scaled by the screen rates. On console they are also scaled
        // by orthographicSize / 245, so an orthographic size of 490 doubles them to 24 and 20
        // before the rates apply.
        float xMove = 12;
        float yMove = 10;

        float rateX = ScreenUtil.getScreenRateX();
        float rateY = ScreenUtil.getScreenRateY();

        if (!DevUtils.isConsole()) {
          xMove *= rateX;
          yMove *= rateY;
          Vector3 newPosition = new Vector3(transform.position.x + xMove, transform.position.y + yMove, 0);
          over.transform.position = newPosition;
        } else {
          float orthographicSize = Camera.main.orthographicSize; 
          xMove *=  orthographicSize / 245;
          yMove *=  orthographicSize / 245;
          xMove *= rateX;
          yMove *= rateY;
          RectTransform overTransform = over.GetComponent<RectTransform>();
          Vector3 newPosition = new Vector3(transform.position.x + xMove, transform.position.y + yMove, 0);
          overTransform.transform.position = newPosition;

          // Forces the local z to 0 after the world placement.
          Vector3 newLocalPosition = new Vector3(overTransform.localPosition.x, overTransform.localPosition.y, 0);
          overTransform.localPosition = newLocalPosition;
        }
      }
    }
  }
    
  public override void OnMouseExit() {
    if (over != null) {
      over.SetActive(false);
    }
  }

  /// <summary>
  /// A click or right click opens the panel without repositioning it.
  /// </summary>
  public override void OnMouseUp() {
    if (over != null) {
      over.SetActive(true);
    }
  }

  public override void OnRightClick() {
    OnMouseUp();
  }

  void OnDestroy() {
    Debug.Log("OnDestroy");
    if (over.transform.parent != this.gameObject) {
      Debug.Log("Destroy over");
      Destroy(over);
    }
  }

  void OnDisable() {
    Debug.Log("OnDisable");
    if (over.transform.parent != this.gameObject) {
      Debug.Log("Disable over");
      over.SetActive(false);
    }
  }
}
