/*
 * Builds the list of counter skills the living team can use against the current room's monster
 * group or against a trap, with one prefab entry per warrior-skill pair. loadWithSkillsList
 * rebuilds the list from scratch on each call and shows the empty-list text when nothing
 * qualifies. LateUpdate keeps the scroll position following the selection when up or down is
 * pressed.
 */
using InControl;
using System.Linq;
using UnityEngine;

public class CharSkillsListInModal : MenuWithSelectableElements
{

    public GameObject charSkillList;
    public GameObject listEmptyText;

    public void LateUpdate()
    {
        base.LateUpdate();
        if (PlayerBindings.Instance.bindings.move.Down.WasPressed || PlayerBindings.Instance.bindings.move.Up.WasPressed)
            AdaptScrollRectOnCurrentIndex();
    }

    public void AdaptScrollRectOnCurrentIndex()
    {
        // Rows are 110 units apart from a base of 125. Indexes 0 and 1 both use 125, and index 3
        // gives 125 + 110 × 2 = 345.
        float newPosition = 125f;
        if(GetCurrentSelectedElement() > 1) {
            newPosition = 125f + 110 * (GetCurrentSelectedElement() - 1);
        }
        charSkillList.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, newPosition);
    }

    public void loadWithSkillsList(int roomIndex, bool isForTrap, Trap trap, GameObject modal)
    {
        int charWithSkill = 0;
        // Removes every object tagged CharSkillToUse in the scene, not only the children of this
        // list.
        GameObject[] itemsToDestroy = GameObject.FindGameObjectsWithTag("CharSkillToUse");
        foreach (GameObject item in itemsToDestroy)
        {
            GameObject.Destroy(item);
        }
        Room currentRoom = DungeonModel.Instance.dungeon.roomList.ElementAt(roomIndex);
        foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
        {
            if (warrior.life > 0)
            {
                foreach (int skillId in warrior.getClasse().skillList)
                {
                    Skill skill = GameModel.Instance.skillList.ElementAt(skillId);
                    if (skill.type == SkillType.COUNTER)
                    {
                        if(skill.isTrapCounter() && !isForTrap)
                            continue;
                        if (skill.isMonsterCounter() && isForTrap)
                            continue;
                        // trap is read here only when isForTrap is true, because trap counters
                        // without it were skipped above. A trap counter passes when its
                        // counterType matches the trap's damage type or is PUR.
                        if (skill.isTrapCounter() && skill.counterType != trap.damageType && skill.counterType != DamageType.PUR)
                            continue;
                        // Fight-avoiding skills are refused when the group has a boss or the
                        // heroic key.
                        if (skill.avoidFight) {
                            if (currentRoom.getMonsterGroup().hasABoss() || currentRoom.getMonsterGroup().hasHeroicKey)
                                continue;
                        }
                        if (skill.isMonsterCounter())
                        {
                            int monsterNumber = currentRoom.getMonsterGroup().monsterInPositionList.Count;
                            // For example, with three monsters and bounds of 1 to 2, the skill is
                            // skipped.
                            if(monsterNumber < skill.getMinMonsterCondition(warrior) ||monsterNumber > skill.getMaxMonsterCondition(warrior) )
                            {
                                Debug.Log("not good number of monster, " + monsterNumber + " is not between " + skill.getMinMonsterCondition(warrior) + " and " + skill.getMaxMonsterCondition(warrior));
                                continue;
                            }
                        }
                        GameObject item = (GameObject)Instantiate(Resources.Load("prefabs/exploration/CharSkillToUse"));
                        item.GetComponent<CharSkillToUse>().loadWithSkillAndWarrior(skill, warrior, true, roomIndex);
                        item.transform.SetParent(charSkillList.transform);
                        item.transform.localScale = new Vector3(1, 1, 1);
                        item.transform.localPosition = new Vector3(0, 0, 0);
                        item.GetComponent<CharSkillToUse>().linkedModal = modal;
                        // This counts entries, not warriors, so one warrior with two matching
                        // skills adds 2.
                        charWithSkill++;
                    }
                }
            }
        }

        listEmptyText.SetActive(charWithSkill == 0);
        if (charWithSkill > 0 && DevUtils.hasAGamePad())
        {
            // Unity's Destroy takes effect at the end of the frame. The delay lets the refresh run
            // after the old entries are gone and the new ones are parented.
            Invoke("callRefreshSelectedElement", 0.2f);
        }
    }

    public void callRefreshSelectedElement()
    {
        refreshSelectedElement();
    }
}
