using System.Collections.Generic;
using SydatiaNewsEngine;

public class RankedMatchHistoryList
	{
		public string result;
		public List<RankedHistory> data;

		public RankedMatchHistoryList(){}
}
