/*
 * Reports whether a warrior's resistance list contains effect id 14.
 */
using System;
using UnityEngine;

public class SkillsServices
{
    public SkillsServices()
    {
    }

    public static bool resistToDrunk(Warrior warrior)
    {
        return warrior.getResistanceList().Contains(14);
    }
}
