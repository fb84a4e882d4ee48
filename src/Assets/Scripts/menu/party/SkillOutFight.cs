/*
 * Drives one skill slot shown outside fights. It shows the skill's icon, tinted dark when its
 * warrior is dead, and switches a highlight and a detail panel on hover. On validation it opens
 * the skill modal for that skill. With a gamepad, the modal is loaded and then hidden at once, and
 * the skill is fired directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillOutFight : ButtonMenuSelectable
{
    private Skill skill;
    private Warrior warrior;

    public GameObject highlightImage;

    public SkillSmallDetail skillDetail;

    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Hides the icon by removing the sprite and making the image fully transparent.
    /// </summary>
    public void setAsEmpty()
    {
        GetComponent<Image>().sprite = null;
        GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
    }

    public void loadWithSkillAndWarrior(Skill skill, Warrior warrior)
    {
        this.skill = skill;
        this.warrior = warrior;
        // A warrior with life at or below 0 gets a near-black opaque tint; white leaves the
        // sprite's own colors.
        if (warrior.life <= 0)
            GetComponent<Image>().color = new Color(0.05f, 0.05f, 0.05f, 1f);
        else
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

        GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(skill.getImagePath());
        skillDetail.load(skill, this.warrior);
    }

    public bool hasASkill()
    {
        return !(skill == null);
    }

    public override void validateAction()
    {
        useSkill();
    }

    public void useSkill()
    {
        // Checks run in order: no skill, then a warrior who can't use it. The detail panel is
        // hidden before the open-modal check, so it closes even when that check returns.
        if (skill == null)
        {
            return;
        }
        if (!warrior.canUseSkill(skill))
        {
            return;
        }
        skillDetail.gameObject.SetActive(false);
        if (PlayerModel.Instance.exploMain.isAnyModalOpen())
        {
            // another modal open
            return;
        }
        PlayerModel.Instance.exploMain.skillOutFightModal.GetComponent<SkillOutFightModal>().load(skill, warrior);

        // Here the modal's load only prepares charSkillToUse and stops map scrolling; the skill is
        // then used without showing the modal.
        if (DevUtils.hasAGamePad())
        {
            PlayerModel.Instance.exploMain.skillOutFightModal.SetActive(false);
            PlayerModel.Instance.exploMain.skillOutFightModal.GetComponent<SkillOutFightModal>().charSkillToUse.useSkillOutFight();
            PlayerModel.Instance.exploMain.skillsBarDetailedForGamePad.hide();
        }

        PlayerModel.Instance.exploMain.justDidAnAction();
    }

    public void highLight()
    {
        if (skill != null)
        {
            highlightImage.SetActive(true);
            skillDetail.gameObject.SetActive(true);
        }
    }

    public void highLightOff()
    {
        if (skill != null)
        {
            highlightImage.SetActive(false);
            skillDetail.gameObject.SetActive(false);
        }
    }
}
