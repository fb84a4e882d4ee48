/*
 * A history result that records a resurrected monster's id and the amount healed.
 */
using UnityEngine;

public class HistoryResurectionResult : HistoryDamageResult
{
	public HistoryResurectionResult(int monsterId, int heal)
	{
		resurrectionId = monsterId;
		this.heal = heal;
	}
}
