/*
 * A plain pair of a talent id and its level, with a parameterless constructor as well.
 */
using UnityEngine;


public class TalentLevel
{
    public int talentId;
    public int level;

    public TalentLevel() { }
    
    public TalentLevel(int talentId, int level) { 
        this.talentId = talentId;
        this.level = level;
    }
}
