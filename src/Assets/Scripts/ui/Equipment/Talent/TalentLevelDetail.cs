/*
 * Shows one talent's icon, its current level over its maximum, and hover details for the current
 * level. When another level exists, it also shows the next level. The view is reloaded every
 * LateUpdate while linkedTalentId is set, so equip and unequip changes made during the frame are
 * picked up. Upgrade spends a level on the selected warrior and refreshes the talent panel, stats
 * and equipment screen. Cancel only hides the shared detail panel and flags both hovers for
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalentLevelDetail : MonoBehaviour
{
    public Image talentImage;
    public Text talentPointsText;
    public TalentHover talentHover;
    bool needDisplayTalentHoverLevelUp = false;
    public TalentHover talentHoverLevelUp;

    public bool talentUpgraded = false;
    public int selectedTalentIndex = 0;

    /// <summary>
    /// -1 means no talent is linked; LateUpdate skips reloading in that state.
    /// </summary>
    public int linkedTalentId = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Call a late update to be sure the talent is refreshed when talent level unequip / equip
    void LateUpdate()
    {
        if (linkedTalentId != -1)
        {
            LoadForTalentId(linkedTalentId);
        }
    }

    public void Upgrade()
    {
        // The talent panel's selected index is set before the upgrade and refresh, so the tree
        // redraws with this entry still selected.
        PlayerModel.Instance.equipmentMain.talentPanel.selectedTalentIndex = this.selectedTalentIndex;
        EquipmentMain.selectedWarrior.upgradeTalent(linkedTalentId);
        PlayerModel.Instance.equipmentMain.talentPanel.refreshTalentTree();
        PlayerModel.Instance.equipmentMain.talentPanel.refreshPointsNumber();
        EquipmentMain.selectedWarrior.refreshResistanceList();
        // Stats are recomputed through the exploration path when an exploration scene is active,
        // and through RefreshStats otherwise.
        if (PlayerModel.Instance.exploMain != null)
        {
            EquipmentMain.selectedWarrior.refreshInExploration();
        }
        else
        {
            EquipmentMain.selectedWarrior.RefreshStats();
        }

        PlayerModel.Instance.equipmentMain.refreshForSelectedWarrior();
        talentUpgraded = true;
        // The panel hidden is the shared one held by equipmentMain, which may be this object.
        PlayerModel.Instance.equipmentMain.talentLevelDetail.gameObject.SetActive(false);
        talentHover.forceRefresh = true;
        talentHoverLevelUp.forceRefresh = true;
    }

    public void Cancel()
    {
        PlayerModel.Instance.equipmentMain.talentLevelDetail.gameObject.SetActive(false);
        talentHover.forceRefresh = true;
        talentHoverLevelUp.forceRefresh = true;
    }

    public int LoadedTalentId()
    {
        return linkedTalentId;
    }

    public void LoadForTalentId(int talentId)
    {
        this.linkedTalentId = talentId;
        refresh();
    }

    public void refresh()
    {
        Warrior warrior = EquipmentMain.selectedWarrior;
        // With no selected warrior, a test warrior is built and stored globally, so later reads of
        // EquipmentMain.selectedWarrior in this method and elsewhere see it.
        if (warrior == null)
        {
            warrior = LevelDesignTestHelper.fakeWarriorForSkillTree();
            EquipmentMain.selectedWarrior = warrior;
        }
        Talent talent = GameModel.Instance.getTalentWithId(this.linkedTalentId);
        this.talentImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(talent.getPicturePath());
        TalentLevel talentLevel = EquipmentMain.selectedWarrior.getTalentLevelOfTalent(linkedTalentId);
        // A talent with no recorded level counts as level 0.
        int level = 0;
        if (talentLevel != null)
        {
            level = (EquipmentMain.selectedWarrior.getTalentLevelOfTalent(linkedTalentId).level);
        }
        talentHover.loadTalentHover(linkedTalentId, level);
        // The next-level hover appears only for 0 < level < nbLevel. For example, with nbLevel 3:
        // level 0 hides it, level 1 shows level 2, and level 3 hides it.
        if (level > 0 && level < talent.nbLevel)
        {
            talentHoverLevelUp.loadTalentHover(linkedTalentId, level + 1);
            needDisplayTalentHoverLevelUp = true;
        }
        else
        {
            needDisplayTalentHoverLevelUp = false;
        }
        talentHoverLevelUp.gameObject.SetActive(needDisplayTalentHoverLevelUp);
        // For example, level 1 of a 3-level talent reads "1/3".
        talentPointsText.text = level + "/" + talent.nbLevel;
    }
}
