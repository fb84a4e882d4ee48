/*
 * Pairs an effect with the group it acts on; the empty constructor lets serializers create
 * instances.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EffectOnGroup
{

    public Effect effect;
    public Group group;

    public EffectOnGroup()
    {
    }
    public EffectOnGroup(Effect effect, Group group)
    {
        this.effect = effect;
        this.group = group;
    }
}
