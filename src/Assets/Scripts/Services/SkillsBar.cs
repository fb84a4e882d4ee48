/*
 * Fills a fixed row of six slot objects with the out-of-fight skills of the living team members.
 * loadSkillsBar walks the warriors in team order and skips any at 0 life or below. Each
 * OUT_OF_FIGHT skill is loaded into the next slot together with its warrior, and the slots left
 * over are hidden and cleared. On mobile, Start scales the bar up by a factor of 1.2.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class SkillsBar : MonoBehaviour
{

    public List<GameObject> skillOutFightObjectList;
    public List<Skill> skillToDisplayList;

    // Use this for initialization
    void Start()
    {
        if (DevUtils.isMobile())
        {
            AdaptForMobile();
        }
    }

    // Update is called once per frame
    protected void Update()
    {

    }

    public void AdaptForMobile()
    {
        MobileAdapterUtil.ScaleBy(this.GetComponent<RectTransform>(), 1.2f);
    }

    public void loadSkillsBar()
    {
        this.skillToDisplayList = new List<Skill>();

        int i = 0;
        foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
        {
            if (warrior.life <= 0)
            {
                continue;
            }

            foreach (int skilId in warrior.getClasse().skillList)
            {
                // Skill ids are used as positions in GameModel's skillList.
                Skill skill = GameModel.Instance.skillList.ElementAt(skilId);
                if (skill.type == SkillType.OUT_OF_FIGHT)
                {
                    this.skillToDisplayList.Add(skill);
                    GameObject skillOutFightObject = this.skillOutFightObjectList.ElementAt(i);

                    skillOutFightObject.GetComponent<SkillOutFight>().loadWithSkillAndWarrior(skill, warrior);
                    skillOutFightObject.SetActive(true);
                    i++;

                    // This check runs after the counter advances, so the log fires once slot index
                    // 5 has been filled.
                    if (i > 5)
                    {
                        Debug.Log("ERROR : big problem, only 6 skills out of fight was developed");
                    }
                }
            }
        }

        // Continues from the first unused slot up to index 5, hiding and clearing it. When all six
        // slots were filled, this loop does nothing.
        for (; i <= 5; i++)
        {
            
            var go = this.skillOutFightObjectList.ElementAt(i);
           
            go.SetActive(false);
            go.GetComponent<SkillOutFight>().setAsEmpty();
        }
    }

}
