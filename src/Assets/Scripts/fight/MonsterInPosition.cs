/*
 * Pairs a monster id with a position, plus a reinforcement flag and a link to the entry it had
 * before a transformation. Two instances are equal when position and id match, and the hash
 * combines them as pos * 1000 + monsterId.
 */
using System;

public class MonsterInPosition
{
    public int monsterId;
    public int pos;
    public bool isReinforcement;

    // utilises lors de la transformation
    public MonsterInPosition monsterBeforeTransformation;

    public MonsterInPosition()
    {
    }

    public MonsterInPosition(int monsterId, int pos)
    {
        this.monsterId = monsterId;
        this.pos = pos;
    }

    public override bool Equals(Object obj)
    {
        MonsterInPosition m = (MonsterInPosition)obj;
        if (m.pos != pos)
        {
            return false;
        }
        return m.monsterId == monsterId;
    }

    public override int GetHashCode()
    {
        return pos * 1000 + monsterId;
    }
}
