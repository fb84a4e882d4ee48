/*
 * A history result that records only the id of a summoned monster.
 */
using UnityEngine;

public class HistoryInvocationResult : HistoryDamageResult
{
	public HistoryInvocationResult(int monsterId)
	{
		invocationId = monsterId;
	}
}
