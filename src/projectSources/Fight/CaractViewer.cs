/*
 * Displays one characteristic as formatted text, with an optional icon and a hover description.
 * The loadWithCaract overloads all end in the four-argument form, with displayColor false by
 * default. The overlay mouse callbacks show and hide the hover.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaractViewer :  ObjectInOverlay {
  public bool showAPourcent;
  public bool showReductionInPourcent = true;
  public Text valueText;
  public Image image;

  public string caract;
  public int value;
  public bool displayColor;
  public string displayedValue;
  public bool isCurrentHover;
  public GameObject hover;
  public Text hoverText;

  private string caractLoaded;
  private int valueLoaded;

  /* Use this for initialization */
  public void Start () {
  }

  public void Update () {
    base.Update();
  }

  public void LateUpdate() {
  }

  private void OnGUI() {
  }

  public void loadWithCaract(int value, string caract) {
    loadWithCaract(value, caract, null);
  }

  public void loadWithCaract(int value, string caract, List<EffectApplied> effectAppliedList) {
    loadWithCaract(value, caract, false, effectAppliedList);
  }

  public void loadWithCaract(int valueToLoad, string caractToLoad, bool displayColor, List<EffectApplied> effectAppliedList) {
    value = valueToLoad;
    caract = caractToLoad;
    this.displayColor = displayColor;

    string caractValue = StatsCalculator.getTextInfoForCaract(caract, value, showReductionInPourcent, effectAppliedList);

    // Example: if the calculator returns "5" for value 5 with displayColor, the text becomes "+5";
    // zero and negative values get no plus sign.
    if (value > 0 && displayColor) {
      valueText.text = "+" + caractValue;
    } else {
      valueText.text = string.Empty + caractValue;
    }

    // The percent sign is added only when the formatted text lacks one; displayedValue keeps the
    // text without the plus or percent.
    if (showAPourcent && ! valueText.text.Contains("%")) {
      valueText.text += "%";
    }

    displayedValue = caractValue;

    // Without displayColor the text keeps its existing color.
    if (displayColor) {
      if (value >= 0) {
        valueText.color = new Color(0.1f, 0.8f, 0.08f, 1f);
      } else {
        valueText.color = new Color(0.8f,0.25f,0.2f,1f);
      }
    }

    if (image != null) {
      image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/stats/" + caract);
    }
  }

  public override void OnMouseUp() {
  }

  public override void OnRightClick() {
  }

  public override void OnMouseOver() {
    if (hover != null) {
      isCurrentHover = true;
      // The description key is the stat name passed through FirstCharToUpper, followed by Desc.
      hoverText.GetComponent<I18NText>().key = DRStringUtil.FirstCharToUpper(caract) + "Desc";
      hoverText.GetComponent<I18NText>().reloadText();
      hover.gameObject.SetActive(true);
    }
  }

  public override void OnMouseExit() {
    // Only hides the hover that this viewer opened.
    if (hover != null && isCurrentHover) {
      isCurrentHover = false;
      hover.gameObject.SetActive(false);
    }
  }
}
