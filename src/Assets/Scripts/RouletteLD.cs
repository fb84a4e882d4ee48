/*
 * Supplies weighted roulette outcome tables, one per bet level. Levels 0, 1 and 2 each get a
 * freshly built list of eight result types whose weights sum to 100, so each weight reads as a
 * percentage. The three tables currently hold identical values, but each is built separately, so
 * editing one level leaves the others unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class RouletteLD
{
	public RouletteLD ()
	{

	}

	/// <summary>
	/// Returns null for any level other than 0, 1 or 2, so callers must handle a null list.
	/// </summary>
	public static List<RouletteRate> getRouletteRateFor(int betLevel){
		Debug.Log ("get roulette rates for betLevel : "+betLevel);
		switch (betLevel) {
		case 0:
			return getRateForBetLevel0 ();
		case 1:
			return getRateForBetLevel1 ();
		case 2:
			return getRateForBetLevel2 ();
		default:
			return null;
		}
	}

	/// <summary>
	/// The weights are 20 + 15 + 10 + 15 + 15 + 15 + 9 + 1 = 100. Any edit should keep that total
	/// so the weights stay percentages.
	/// </summary>
	public static List<RouletteRate> getRateForBetLevel0(){
		List<RouletteRate> list = new List<RouletteRate> ();
		list.Add (new RouletteRate(RouletteResultType.NOTHING,20));
		list.Add (new RouletteRate(RouletteResultType.GOLD,15));
		list.Add (new RouletteRate(RouletteResultType.BLUEPRINTS,10));
		list.Add (new RouletteRate(RouletteResultType.RESOURCES,15));
		list.Add (new RouletteRate(RouletteResultType.ITEM,15));
		list.Add (new RouletteRate(RouletteResultType.PIRATE_ITEM,15));
		list.Add (new RouletteRate(RouletteResultType.FIGHT,9));
		list.Add (new RouletteRate(RouletteResultType.SKIN,1));
		return list;
	}

	/// <summary>
	/// Same weights as level 0. Change them here to make bet level 1 differ.
	/// </summary>
	public static List<RouletteRate> getRateForBetLevel1(){
		List<RouletteRate> list = new List<RouletteRate> ();
		list.Add (new RouletteRate(RouletteResultType.NOTHING,20));
		list.Add (new RouletteRate(RouletteResultType.GOLD,15));
		list.Add (new RouletteRate(RouletteResultType.BLUEPRINTS,10));
		list.Add (new RouletteRate(RouletteResultType.RESOURCES,15));
		list.Add (new RouletteRate(RouletteResultType.ITEM,15));
		list.Add (new RouletteRate(RouletteResultType.PIRATE_ITEM,15));
		list.Add (new RouletteRate(RouletteResultType.FIGHT,9));
		list.Add (new RouletteRate(RouletteResultType.SKIN,1));
		return list;
	}

	/// <summary>
	/// Same weights as level 0. Change them here to make bet level 2 differ.
	/// </summary>
	public static List<RouletteRate> getRateForBetLevel2(){
		List<RouletteRate> list = new List<RouletteRate> ();
		list.Add (new RouletteRate(RouletteResultType.NOTHING,20));
		list.Add (new RouletteRate(RouletteResultType.GOLD,15));
		list.Add (new RouletteRate(RouletteResultType.BLUEPRINTS,10));
		list.Add (new RouletteRate(RouletteResultType.RESOURCES,15));
		list.Add (new RouletteRate(RouletteResultType.ITEM,15));
		list.Add (new RouletteRate(RouletteResultType.PIRATE_ITEM,15));
		list.Add (new RouletteRate(RouletteResultType.FIGHT,9));
		list.Add (new RouletteRate(RouletteResultType.SKIN,1));
		return list;
	}
}
