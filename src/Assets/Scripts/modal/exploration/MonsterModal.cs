/*
 * Shows a monster group before a fight. loadUI fills six monster panels, the heroic key, the fight
 * event image and the team's usable skills; launchFight then closes the modal and moves the
 * explorer into the room. With a gamepad, focus is split between two tabs: the skill list (tab 0)
 * and the monster immunity view (tab 1). The bumpers switch between them only when both have
 * content. A skill used on the group either adds its effect to the group or, for skill id 10,
 * shuffles positions and stores a damage percent on FightModel, which Start resets to 0.
 */
using InControl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MonsterModal : GenericExplorationModal
{
    /// <summary>
    /// Holds the group last passed to loadUI. Skills are applied to it, and it is replaced when
    /// positions are randomized.
    /// </summary>
    public Group group;

    public List<GameObject> monsterDetailPanel;
    public MonsterImmunityForGamepad monsterImmunity;
    public CharSkillsListInModal charSkillsList;

    public GameObject heroicKey;

    public FightEventImage fightEventImage;

    /// <summary>
    /// The value is 0 for skills, 1 for immunities and -1 when neither has content. InitiateTabs
    /// sets the starting value.
    /// </summary>
    public int currentTab;
    public GameObject LBForNextTab;
    public GameObject RBForNextTab;

    // Use this for initialization
    private void Start()
    {
        base.Start();
        // Clears any damage percent left from an earlier modal, so only a skill used in this one
        // counts.
        FightModel.Instance.damagePercentOnMonsterGroup = 0;
        charSkillsList.gameObjectToIgnoreInRaycastDetector = base.gameObject;
        charSkillsList.ReloadNumberOfElements();
        charSkillsList.refreshSelectedElement();
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }

    private void LateUpdate()
    {
        // Tab handling is gamepad only. With no gamepad, the bumper hints are left untouched.
        if (!DevUtils.hasAGamePad())
        {
            return;
        }
        // Tabs switch only when both sides have content. With only one side, the bumper hints are
        // hidden and focus stays where InitiateTabs put it.
        if (!CheckAnyImmunities() || !CheckAnySkill() || currentTab == -1)
        {
            LBForNextTab.SetActive(false);
            RBForNextTab.SetActive(false);
        }
        else
        {
            LBForNextTab.SetActive(true);
            RBForNextTab.SetActive(true);

            // If both bumpers are pressed in the same frame, the two steps cancel out on two tabs
            // and the tab stays the same.
            if (PlayerBindings.Instance.bindings.leftBumper.WasPressed)
            {
                NextTab();
            }

            if (PlayerBindings.Instance.bindings.rightBumper.WasPressed)
            {
                PreviousTab();
            }
        }
    }

    /// <summary>
    /// A panel counts as having immunities when its resistance list has any child object. The
    /// result therefore depends on panels already filled by loadUI.
    /// </summary>
    public bool CheckAnyImmunities()
    {
        var hasImmunity = false;
        for (var i = 0; i < monsterDetailPanel.Count; i++)
        {
            if (monsterDetailPanel[i].GetComponent<MonsterPanel>().resistanceList.transform.childCount > 0)
            {
                hasImmunity = true;
            }
        }
        return hasImmunity;
    }

    public bool CheckAnySkill()
    {
        var hasAnySkill = false;
        // Reads numberOfElements, so it needs ReloadNumberOfElements to have run on the skill
        // list.
        if (charSkillsList.numberOfElements > 0)
        {
            hasAnySkill = true;
        }
        return hasAnySkill;
    }

    public void NextTab()
    {
        Debug.Log("NextTab");
        // With two tabs, 1 wraps to 0.
        currentTab++;
        if (currentTab > 1)
        {
            currentTab = 0;
        }

        RefreshSelectedTab();
    }

    public void PreviousTab()
    {
        Debug.Log("PreviousTab");
        // 0 wraps back to 1.
        currentTab--;
        if (currentTab < 0)
        {
            currentTab = 1;
        }

        RefreshSelectedTab();
    }

    public void RefreshSelectedTab()
    {
        Debug.Log("RefreshSelectedTab : " + currentTab);

        if (currentTab == 0)
        {
            charSkillsList.SetAsActive();
            monsterImmunity.SetAsUnactive();
        }
        else if (currentTab == 1)
        {
            charSkillsList.SetAsUnactive();
            monsterImmunity.SetAsActive();
        }
        else
        {
            // Any other value, such as -1, leaves both inactive.
            charSkillsList.SetAsUnactive();
            monsterImmunity.SetAsUnactive();
        }

    }

    /// <summary>
    /// Skills win as the starting tab. The immunity tab is chosen only when no skill is available,
    /// and it then marks the immunity view as the only one.
    /// </summary>
    public void InitiateTabs()
    {
        Debug.Log("InitiateTabs");
        // Counts are refreshed first because CheckAnySkill reads numberOfElements.
        charSkillsList.ReloadNumberOfElements();

        monsterImmunity.RefreshEffectInformationList();

        if (CheckAnySkill())
        {
            currentTab = 0;
        }
        else if (CheckAnyImmunities())
        {
            currentTab = 1;
            monsterImmunity.onlyImmunityAvailable = true;
        }
        else
        {
            currentTab = -1;
        }

        RefreshSelectedTab();
    }

    public void launchFight()
    {
        monsterImmunity.SetAsUnactive();
        // isMoving is set before the modal hides. The move itself runs 0.2 seconds later through
        // Invoke, which looks up the method by name.
        PlayerModel.Instance.exploMain.isMoving = true;
        hideWithAnimation();
        Invoke("moveToSelectedCell", 0.2f);
    }

    void moveToSelectedCell()
    {
        PlayerModel.Instance.exploMain.moveToSelectedCell();
    }

    public void loadUI(Group monsterGroup)
    {
        group = monsterGroup;

        // All six panels are emptied first, so positions without a monster stay blank. The panel
        // list must hold at least six entries.
        for (var i = 0; i < 6; i++)
        {
            monsterDetailPanel.ElementAt(i).GetComponent<MonsterPanel>().loadEmpty();
        }

        foreach (MonsterInPosition monsterInPosition in monsterGroup.monsterInPositionList)
        {
            // A missing monster is only logged; the panel at that position is still loaded with
            // it.
            Monster monster = GameModel.Instance.monsterList[monsterInPosition.monsterId];
            if (monster == null)
            {
                Debug.Log("ERROR : monster " + monsterInPosition.monsterId + " doesn't exist");
            }
            // The second argument is false only when the room's fight event is CAMOUFLAGE. The
            // panel is picked by pos, so pos must fall within the six panels.
            monsterDetailPanel.ElementAt(monsterInPosition.pos).GetComponent<MonsterPanel>().loadForMonster(monster, !(DungeonModel.Instance.getCurrentRoom().getFightEvent() == FightEventType.CAMOUFLAGE));
        }
        heroicKey.SetActive(monsterGroup.hasHeroicKey);

        // handle fight event
        if (DungeonModel.Instance.getCurrentRoom().getFightEvent() != FightEventType.NORMAL)
        {
            fightEventImage.LoadForEventType(DungeonModel.Instance.getCurrentRoom().getFightEvent());
        }
        else
        {
            fightEventImage.gameObject.SetActive(false);
        }

        charSkillsList.loadWithSkillsList(DungeonModel.Instance.currentRoomIndex, false, null, gameObject);

        if (DevUtils.hasAGamePad())
        {
            monsterImmunity.monsterDetailList = monsterDetailPanel;
            // Runs 0.1 seconds after the skill list load above, through Invoke by method name.
            Invoke("InitiateTabs", 0.1f);
        }        
    }

    public void useSkillOnMonsterGroup(Skill skill, Warrior launcher)
    {
        // Only skills whose counter is "monster" apply here; any other skill returns without
        // changing anything.
        if (skill.counter != "monster")
        {
            Debug.Log("error, not good counter");
            return;
        }
        // A skill with an effect goes straight onto the group, except WAR_CRY, which takes the
        // branch below even when it has an effect id.
        if (skill.effectId != 0 && (skill.specialSkill == null || !skill.specialSkill.Equals("WAR_CRY")))
        {
            Debug.Log("add effect " + skill.effectId + " on monsters");
            // effectId is used as an index into the effect list.
            Effect effect = GameModel.Instance.effectList.ElementAt(skill.effectId);
            DungeonModel.Instance.addEffectOnGroup(effect, group);
        }
        else
        {
            Debug.Log("use skill on monster : " + skill.name);
            // A skill that avoids the fight needs nothing applied here.
            if (skill.avoidFight)
            {
                return;
            }
            if (skill.specialSkill == null)
            {
                Debug.LogError("skill without effect but not managed : " + skill.name);
                return;
            }
            // Among skills without a plain effect, only skill id 10 is handled; any other just
            // logs.
            if (skill.skillId == 10)
            {
                group = group.randomizeAllPosition();

                // Example: with no talent bonus and 3 monsters, damage is (4 + 0) × 3 = 12,
                // meaning 12% of life. Randomizing positions first does not change the count.
                int improveTalentBonus = 4 + TalentsUtil.getBonusValueOfSpecialTalent(launcher, "IMPROVE_WAR_CRY");
                float damage = improveTalentBonus * group.monsterInPositionList.Count;
                Debug.Log("damage " + damage + "% of life on monster group");
                Effect effect = GameModel.Instance.effectList.ElementAt(skill.effectId);
                DungeonModel.Instance.addEffectOnGroup(effect, group);
                FightModel.Instance.damagePercentOnMonsterGroup = damage;
            }
            else
            {
                Debug.Log("error effect id is 0");
            }
        }
    }
}
