/*
 * Wraps a list of Spell objects; the constructor leaves spellList null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellList
{
    public SpellList()
    {

    }

    public List<Spell> spellList { get; set; }
}
