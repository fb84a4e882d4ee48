/*
 * Shows a secondary event met while exploring and resolves it when the player inspects it.
 * loadForSecondaryEvent stores the event, sets its sprite and lays out the team, and it must run
 * before inspectEvent. inspectEvent marks the current room as cleaned and then picks one of four
 * outcomes (effect, items, heal or regen, surprise fight), each run as a chain of delayed Invoke
 * calls. It locks the continue button, which activateButtonToContinue unlocks later, either from a
 * chain or from a 6 second timer. secondaryEvent and effectToApply carry state between these
 * delayed steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SecondaryEventModal : GenericExplorationModal {
    /// <summary>
    /// Indexed by each warrior's position, so it needs a slot for every position a warrior can
    /// hold.
    /// </summary>
    public List<CharInFight> charInFightList;
    public Image secondaryEventImage;
    public Text resultText;

    public Image backgroundForTheme;

    public Button inspectButton;
    public Button continueButton;
    public I18NText continueText;

    public Animator effectCastAnimator;

    public GameObject particles;
    public GameObject textAnimation;

    public LootPanelSecondaryEvent lootPanel;

    public SoundPlayer effectSounds;

    /// <summary>
    /// Set only by loadForSecondaryEvent and read without a null check by inspectEvent and the
    /// delayed steps.
    /// </summary>
    private SecondaryEvent secondaryEvent;
    /// <summary>
    /// Chosen in inspectEvent for buff or debuff events and read later by
    /// displayEffectOnCharacters, after the delays.
    /// </summary>
    private Effect effectToApply;

    public int dungeonTheme;

    // Use this for initialization
    void Start () {
		base.Start();
        inspectButton.gameObject.SetActive(true);
        // The button first reads as leaving the event, and activateButtonToContinue relabels it
        // "CONTINUE".
        continueText.key = "LEAVE_IT";
        continueText.reloadText();

        dungeonTheme = DungeonModel.Instance.dungeon.theme;
        backgroundForTheme.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/themes/theme_" + dungeonTheme + "/theme_" + dungeonTheme + "_background");

        // Clearing both clips before stop() keeps the modal silent when it first starts.
        effectSounds.audioSource = null;
        audioSource.clip = null;
        stop();
    }
	
	// Update is called once per frame
	void Update () {
		base.Update();
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void loadForSecondaryEvent(SecondaryEvent secondaryEvent)
    {
        Debug.Log("load for secondary event");

        // A null event returns early, so the previous event and its sprite stay in place.
        if(secondaryEvent == null)
        {
            Debug.Log("Secondary item is null, wtf ???");
            return;
        }

        // close only deactivates the modal, so state left over from an earlier inspection is reset
        // here.
        inspectButton.gameObject.SetActive(true);
        particles.gameObject.SetActive(false);
        lootPanel.gameObject.SetActive(false);

        this.secondaryEvent = secondaryEvent;

        initializeTeam();
        // For example, an event named "chest" gives
        // "sprites/exploration/secondary_events/event_chest".
        var spritePath = "sprites/exploration/secondary_events/event_" + secondaryEvent.getSecondaryEventName();

        secondaryEventImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(spritePath);
    }

    public void activateButtonToContinue()
    {
        continueText.key = "CONTINUE";
        continueText.reloadText();

        continueButton.interactable = true;
    }

    public void initializeTeam()
    {
        // Every slot is hidden first, so slots with no warrior stay hidden.
        foreach(CharInFight charInFight in charInFightList) {
            charInFight.gameObject.SetActive(false);
        }

        foreach (Warrior warrior in DungeonModel.Instance.team.warriorList) {
            // ElementAt throws if a warrior's position is past the end of the list.
            CharInFight charInFight = charInFightList.ElementAt(warrior.position);
            charInFight.GetComponent<RectTransform>().localScale = new Vector2(55, 55);
            charInFight.loadWithWarrior(warrior);
            charInFight.isInSecondaryEvent = true;

            // Dead warriors are still loaded and have their effects refreshed, but their slot
            // stays hidden.
            if (charInFight.getFighter().life > 0) {
                charInFight.gameObject.SetActive(true);
                charInFight.hideAllBars();
                charInFight.reloadLifeSlider();
            }

            charInFight.refreshEffects();
        }
    }

    public void inspectEvent()
    {
        inspectButton.gameObject.SetActive(false);

        // If no chain unlocks the button sooner, it unlocks after 6 seconds; the fight branch
        // changes scene instead.
        continueButton.interactable = false;
        this.Invoke("activateButtonToContinue", 6);

        var currentCell = PlayerModel.Instance.exploMain.getCurrentCell();
        // The room is cleaned before the outcome is known, so any outcome counts as done.
        DungeonService.setRoomAsCleaned(currentCell.roomIndex);
        currentCell.fillWithToken();


        Debug.Log("SE -> load text : "+ secondaryEvent.getSecondaryEventTextKeyForType());

        //SCORE COUNTER
        PlatformIntegrationManager.Instance.platformService.IncreaseGameState("SECONDARY_EVENT_INSPECTED", 1, new SetGameStatCallback(
             (value) =>
             {
                 Debug.Log("number of inspected: " + value);
             }, (msg) => { Debug.Log("Error : "+msg); }));

        // The inspected image is optional, and its sound plays only when the image is set.
        if (secondaryEvent.inspectableElement.image_inspected != null)
        {
            secondaryEventImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/exploration/secondary_events/" + secondaryEvent.inspectableElement.image_inspected);
            play(secondaryEvent.inspectableElement.sound_inspected);
        }


        if (secondaryEvent.isBuffOrDebuffEvent())
        {
            Debug.Log("SecondaryEvent -> is buff or curse");
            effectToApply = secondaryEvent.getEffectForSecondaryEvent(secondaryEvent.secondaryEventType);

            Debug.Log("SE -> load text : "+ secondaryEvent.getSecondaryEventTextKeyForType());
            // Built from the localized event text plus the localized effect name; green marks a
            // buff and red a debuff.
            resultText.text = Strings.Get(secondaryEvent.getSecondaryEventTextKeyForType()) + " " + Strings.Get(effectToApply.name);

            if (effectToApply.buff)
                resultText.color = new Color(0, 1, 0);
            else
                resultText.color = new Color(1, 0, 0);

            textAnimation.gameObject.SetActive(true);
            // Timeline: the text shows now, the cast plays 1.5 s later, and the effect lands 1 s
            // after that, 2.5 s in all.
            this.Invoke("playEffectOnTeam", 1.5f);
        } else if (secondaryEvent.isItemEvent())
        {
            Debug.Log("SecondaryEvent -> is item");
            this.playAnimationAndGiveItem();
        } else if(secondaryEvent.isARegenEvent())
        {
            Debug.Log("SecondaryEvent -> is a heal");
            resultText.text =Strings.Get(secondaryEvent.getSecondaryEventTextKeyForType()) +" " + Strings.Get(secondaryEvent.regenTypeText());
            resultText.color = new Color(0, 1, 0);

            textAnimation.gameObject.SetActive(true);
            this.Invoke("playHealOrRegenOnTeam", 1.5f);
        } else if(secondaryEvent.isAFight())
        {
            Debug.Log("SecondaryEvent -> it's a fight");
            this.playSurpriseAnimation();
        }
    }

    private void playEffectOnTeam()
    {
        // Animation id 2 is the buff cast (also used for heals) and id 3 is the debuff cast.
        bool isBuff = (secondaryEvent.secondaryEventType == SecondaryEventType.BUFF);
        if (isBuff)
        {
            effectCastAnimator.SetInteger("effect_animation_id", 2);
            effectSounds.play("fight/cast_buff");
        }
        else
        {
            effectCastAnimator.SetInteger("effect_animation_id", 3);
            effectSounds.play("fight/cast_debuff");
        }

        effectCastAnimator.SetTrigger("playEffect");

        textAnimation.gameObject.SetActive(false);
        this.Invoke("displayEffectOnCharacters", 1f);
    }

    private void displayEffectOnCharacters()
    {
        foreach (CharInFight charInFight in charInFightList) {

            // Applies the stored effect to every slot in the list at the level set for secondary
            // events, then redraws the effect icons.
            charInFight.applyAndPlayEffect(effectToApply.effectId, EffectLevelUtil.getEffectLevelForSecondaryEvent(), false);
            charInFight.refreshEffects();
        }

        this.activateButtonToContinue();
    }

    private void playAnimationAndGiveItem()
    {
        List<Drop> drops = new List<Drop>();

        int numberOfItems = 0;
        // Random.Range with ints excludes the upper bound, so a resource event gives 2 to 4 items.
        if(secondaryEvent.secondaryEventType == SecondaryEventType.RESOURCE)
            numberOfItems = Random.Range(2,5);
        else
            numberOfItems = 1; //1 sword, 1 boots etc...

        for (int i = 1; i <= numberOfItems; i++)
        {
            // Each pass draws a new item at the dungeon's current item level and adds it to the
            // inventory right away, before any panel is shown.
            Item item = secondaryEvent.getItemForSecondaryEvent(DungeonModel.Instance.getCurrentItemLevel());

            Debug.Log("is a items won : " + item.item_id + " named = " + item.name);
            drops.Add(new Drop(item.item_id, 1));

            InventoryService.AddItem(item.item_id);
        }

        particles.gameObject.SetActive(true);

        play("exploration/gems_shine");
        // The drops are loaded into the panel at once, and the panel is shown 1 s later.
        this.Invoke("showLootPanel", 1f);
        lootPanel.LoadDrops(drops);
    }

    private void showLootPanel()
    {
        activateButtonToContinue();
        lootPanel.Show();
    }

    private void playHealOrRegenOnTeam()
    {
        effectCastAnimator.SetInteger("effect_animation_id", 2);
        effectCastAnimator.SetTrigger("playEffect");

        effectSounds.play("fight/heal");

        // A type that matches none of these branches runs no display step, and only the 6 second
        // timer unlocks continue.
        if (secondaryEvent.secondaryEventType == SecondaryEventType.HEAL)
            this.Invoke("displayHeal", 1);
        else if(secondaryEvent.secondaryEventType == SecondaryEventType.MANA_HEAL)
            this.Invoke("displayManaRegen", 1);
        else if(secondaryEvent.secondaryEventType == SecondaryEventType.STAMINA_HEAL)
            this.Invoke("displayStaminaRegen", 1);

        textAnimation.gameObject.SetActive(false);
    }

    private void displayHeal()
    {
        activateButtonToContinue();

        foreach (CharInFight charInFight in charInFightList) {
            var character = charInFight.getFighter();
            if (character == null || character.life <= 0)
                continue;

            // One fifth of max life, for example 50 gives 10; dead fighters are skipped.
            var healingAmount = character.maxLife / 5;

            character.getHealed(healingAmount);
            charInFight.reloadLifeSlider();
            charInFight.playHealAnimation(HealType.HEAL, healingAmount);
        }
    }

    private void displayManaRegen()
    {
        activateButtonToContinue();
        foreach (CharInFight charInFight in charInFightList) {

            var character = charInFight.getFighter();
            if (character == null) {
                continue;
            }

            // One third of max mana, for example 30 gives 10; unlike the heal, fighters with no
            // life left are not skipped.
            var healingAmount = character.maxMana / 3;
            
            character.regenMana(healingAmount);
            charInFight.reloadManaSlider();
            charInFight.playHealAnimation(HealType.MANA_REGEN, healingAmount);
        }
    }

    private void displayStaminaRegen()
    {
        activateButtonToContinue();
        foreach (CharInFight charInFight in charInFightList) {

            var character = charInFight.getFighter();
            if (character == null) {
                continue;
            }

            // One third of max stamina, worked out the same way as the mana regen.
            var healingAmount = character.maxStamina / 3;

            character.regenStamina(healingAmount);
            charInFight.reloadStaminaSlider();
            charInFight.playHealAnimation(HealType.STAMINA_REGEN, healingAmount);
        }
    }

    public void playSurpriseAnimation()
    {
        resultText.text = Strings.Get("SURPRISE");
        resultText.color = ColorsUtil.goldColor;

        textAnimation.gameObject.SetActive(true);

        play("exploration/surprise");

        this.Invoke("launchFight", 1.5f);
    }

    private void launchFight()
    {
        var theme = DungeonModel.Instance.dungeon.theme;

        var dungeonThreat = DungeonModel.Instance.dungeon.getThreat();
        // 15% of the dungeon threat, cut to an int, with a minimum of 1: threat 40 gives 6, and
        // threat 5 gives 0.75, then 0, then 1.
        var maxThreat = (int)(dungeonThreat * 0.15f);

        if (maxThreat == 0)
            maxThreat = 1;

        var groupGenerator = new GroupGenerator(theme, null);

        Debug.Log("generate group with max : "+ maxThreat+" threat");
        var group = groupGenerator.generateGroup(false, maxThreat);
        // The group is stored on FightModel before the scene load.
        FightModel.Instance.monsterGroup = group;

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }
}
