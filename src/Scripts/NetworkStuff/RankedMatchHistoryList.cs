/*
 * Response holding a result string and a list of RankedHistory entries.
 */
using System.Collections.Generic;

public class RankedMatchHistoryList
	{
		public string result;
		public List<RankedHistory> data;

		public RankedMatchHistoryList(){}
}
