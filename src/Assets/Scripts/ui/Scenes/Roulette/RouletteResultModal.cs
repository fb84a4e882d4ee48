/*
 * Modal that shows a roulette outcome. Each Show method turns off the other result panels and
 * turns on its own, so one kind of result shows at a time: nothing extra for a fight, a gold
 * amount, a drop list, a character skin or the pirate theme. For a skin that is already owned,
 * hiding the modal places a free respin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteResultModal : InfoContainer {

    public GameObject title;
    public Item item;
    public GameObject goldContainer;
    public Text goldText;
    public DropContainer dropContainer;
    public GameObject skinImage;

    public bool refreshed;
    public GameObject alreadyUnlockedText;

    int lastCharacterSkin;
    public GameObject themeContainer;

    // Use this for initialization
    new void Start () {
        base.Start();
        // Adds one to the z scale and leaves x and y unchanged.
        transform.localScale = transform.localScale + Vector3.forward;
        title.GetComponent<Text>().text = Strings.Get("GAMBLING_RESULT");
        lastCharacterSkin = 0;
    }

    // Update is called once per frame
    new void Update()
    {
        base.Update();
    }

    /// <summary>
    /// A fight result shows no content panel, only the title.
    /// </summary>
    public void ShowFight()
    {
        dropContainer.gameObject.SetActive(false);
        goldContainer.SetActive(false);
        skinImage.SetActive(false);
        themeContainer.SetActive(false);

    }

    public void ShowGold(int value)
    {
        dropContainer.gameObject.SetActive(false);
        skinImage.SetActive(false);
        themeContainer.SetActive(false);

        goldText.text = ""+value;
        goldContainer.SetActive(true);
    }
    public void ShowDrops(List<Drop> dropList)
    {
        goldContainer.SetActive(false);
        skinImage.SetActive(false);
        themeContainer.SetActive(false);

        LoadDrops(dropList);
        dropContainer.gameObject.SetActive(true);
    }

    public void LoadDrops(List<Drop> dropList)
    {
        dropContainer.loadDrops(dropList);
    }
    public void dismissModal()
    {
        gameObject.SetActive(false);
    }

    public void ShowSkin(int character, bool alreadyUnlocked)
    {
        dropContainer.gameObject.SetActive(false);
        goldContainer.SetActive(false);
        themeContainer.SetActive(false);

        Image skinImageToSet = skinImage.GetComponent<Image>();
        // For example, character 2 loads sprites/fight/characters/char_2/skin_3/char_2_fight_1.
        string path = "sprites/fight/characters/char_" + character + "/skin_3/char_" + character + "_fight_1";
        Debug.Log(path);
        lastCharacterSkin = character;
        skinImageToSet.sprite = Resources.Load<Sprite>(path);
        skinImage.SetActive(true);
        // An already-owned skin queues ReSpin as the action after hiding and shows the notice.
        // Otherwise any action queued by an earlier result is cleared.
        if (alreadyUnlocked)
        {
            actionAfterHide =  new System.Action(ReSpin);
            alreadyUnlockedText.SetActive(true);
        }
        else
        {
            actionAfterHide = null;
            alreadyUnlockedText.SetActive(false);
        }
    }

    public void ShowTheme()
    {
        dropContainer.gameObject.SetActive(false);
        goldContainer.SetActive(false);
        skinImage.SetActive(false);
        // Showing the theme result is also what sets the player's pirate theme unlock flag.
        PlayerModel.Instance.player.pirateThemeUnlocked = true;
        themeContainer.SetActive(true);
    }

    public void ReSpin()
    {
        Debug.Log("RESPIN");
        // A respin is a bet with price 0 at the currently selected bet level.
        PlayerModel.Instance.rouletteScene.Bet(0, RouletteMain.selectedBetLevel);
        // The queued action is cleared so the respin does not run again on a later hide.
        actionAfterHide = null;
        alreadyUnlockedText.SetActive(false);

    }
}
