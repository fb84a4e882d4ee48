/*
 * Fills a small skill card for one warrior: icon, localized title and description, life, mana and
 * stamina costs, passive label and lock. load stores the warrior; from then on LateUpdate
 * refreshes the warrior's face icon and stamina slider and text every frame, and before load it
 * does nothing. Start hides those three widgets when no gamepad is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSmallDetail : MonoBehaviour {
    public Image image;
    public Text title;
    public Text description;
    public GameObject globalCostContainer;
    public CostContainer lifeCostContainer;
    public CostContainer manaCostContainer;
    public CostContainer staminaCostContainer;
    public I18NText passiveText;
    public GameObject lockContainer;

    public Image charIcon;
    public Text staminaLeave;
    public Slider staminaSlider;

    private Warrior selectedWarrior;

    public SkillSmallDetail() { }

    private void Start() {
        // The face icon, stamina slider and stamina text are hidden together, keyed only on
        // charIcon being assigned.
        if (!DevUtils.hasAGamePad() && charIcon != null) {
            charIcon.gameObject.SetActive(false);
            staminaSlider.gameObject.SetActive(false);
            staminaLeave.gameObject.SetActive(false);
        }
    }

    private void Update() { }

    private void LateUpdate() {
        if (selectedWarrior == null) {
            return;
        }

        if (charIcon != null) {
            charIcon.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(selectedWarrior.getFaceName());
            staminaSlider.maxValue = selectedWarrior.maxStamina;
            staminaSlider.value = selectedWarrior.stamina;
            staminaLeave.text = selectedWarrior.stamina + " / " + selectedWarrior.maxStamina;
        }
    }

    /// <summary>
    /// May be called again with another skill or warrior; every visible part is overwritten, and
    /// later frames follow the new warrior.
    /// </summary>
    public void load(Skill skill, Warrior warrior) {

        selectedWarrior = warrior;
        image.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/skills/skill_" + skill.skillId);

        title.text = Strings.Get(skill.name);
        title.color = ColorsUtil.darkYellowTitle;
        // Placeholders in the localized description become a base value plus a talent bonus. For
        // example, %lullaby with an IMPROVE_LULLABY bonus of 15 shows 75. %rooms adds the talent
        // percent divided by 100 to 1, so a percent of 100 shows 2.
        description.text = Strings.Get(skill.name + "_DESC")
            .Replace("%spiritualBallad", (20 + TalentsUtil.getBonusValueOfSpecialTalent(warrior, "IMPROVE_SPIRITUAL_BALLAD")).ToString())
            .Replace("%lullaby", (60 + TalentsUtil.getBonusValueOfSpecialTalent(warrior, "IMPROVE_LULLABY")).ToString())
            .Replace("%bait", (2 + TalentsUtil.getBonusInTalentForSkill("skillMaxMonster", warrior.talentLevelList, skill.skillId)).ToString())
            .Replace("%warCry", (4 + TalentsUtil.getBonusInTalentForSkill("skillMinMonster", warrior.talentLevelList, skill.skillId)).ToString())
            .Replace("%dmgWarCry", (4 + TalentsUtil.getBonusValueOfSpecialTalent(warrior, "IMPROVE_WAR_CRY")).ToString())
            .Replace("%contamination", (60 + TalentsUtil.getBonusValueOfSpecialTalent(warrior, "IMPROVE_CONTAMINATION")).ToString())
            .Replace("%shroud", (60 + TalentsUtil.getBonusValueOfSpecialTalent(warrior, "IMPROVE_SHROUD")).ToString())
            .Replace("%rooms", (1 + TalentsUtil.getPourcentOfSpecialTalent(warrior, "SHADOWS_SPREAD_SECOND_ROOM") / 100).ToString());

        // Passive skills hide the whole cost block and show the passive label instead. Costs are
        // still loaded, computed for this warrior.
        globalCostContainer.gameObject.SetActive(skill.type != SkillType.PASSIVE);
        lifeCostContainer.loadCost(skill.getLifeCost(warrior));
        manaCostContainer.loadCost(skill.getManaCost(warrior));
        staminaCostContainer.loadCost(skill.getStaminaCost(warrior));

        passiveText.GetComponent<Text>().color = ColorsUtil.blueColorForEffect;
        passiveText.gameObject.SetActive(skill.type == SkillType.PASSIVE);

        // The lock shows only for skills locked by default that the warrior's talents have not
        // unlocked.
        var showLock = skill.isLockByDefault && !TalentsUtil.hasUnlockSkill(warrior.talentLevelList, skill.skillId);
        if (lockContainer != null) {
            lockContainer.gameObject.SetActive(showLock);
        }
    }
}
