/*
 * Holds the quests in one public list, null until it is assigned.
 */
using System.Collections.Generic;

public class QuestList
{
	public List<Quest> questList;

	public QuestList ()
	{
	}
}
