/*
 * Holds a spell id together with a level number for that spell.
 */
using UnityEngine;


public class SpellLevel {


    public int spellId;
    public int level;


}
