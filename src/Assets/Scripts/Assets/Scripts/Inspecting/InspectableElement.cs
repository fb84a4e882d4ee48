/*
 * Picks the secondary event type an inspected element produces: players before quest 2 get the
 * first beginner-friendly type in list order, and the rest get a weighted random draw over the
 * element's rates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InspectableElement
{
	public InspectableElement ()
	{
	}
	public string name;
	public bool adaptableOnTheme;
	public string image_inspected;
	public string sound_inspected;
	public List<SecondaryEventTypeRate> secondaryEventTypeRateList;
	
	public SecondaryEventType GetGenerateSecondaryEventType(){
		if (PlayerModel.Instance.player.currentQuestNumber < 2) {
			return GetSecondaryEventForNoob();
		}

		// Cumulative draw over 0 to 99: with rates 30 and 70, a roll of 30 picks the first type
		// and 31 picks the second. Rates summing below the roll fall through to RESOURCE.
		int alea = UnityEngine.Random.Range(0,100);
		
		float alreadyPickRate = 0;
		foreach (SecondaryEventTypeRate secondaryEventTypeRate in secondaryEventTypeRateList) {	
			if (alea <= secondaryEventTypeRate.rate + alreadyPickRate){
				return secondaryEventTypeRate.type;
			}
			alreadyPickRate += secondaryEventTypeRate.rate;
		}
		Debug.Log("ERROR WITH POURCENT !!!");
		return SecondaryEventType.RESOURCE;
	}

	private SecondaryEventType GetSecondaryEventForNoob(){
		foreach (SecondaryEventTypeRate secondaryEventTypeRate in secondaryEventTypeRateList) {	
			if (!IsAcceptedForNoob(secondaryEventTypeRate.type)) {
				continue;
			}
			return secondaryEventTypeRate.type;
		}
		Debug.Log("NO SECONDARY EVENT FOUND FOR NOOBS !");
		return SecondaryEventType.RESOURCE;
	}

	private bool IsAcceptedForNoob(SecondaryEventType secondaryEventType){
		switch (secondaryEventType){
		case SecondaryEventType.BUFF:
		case SecondaryEventType.RESOURCE:
		case SecondaryEventType.POTION:
		case SecondaryEventType.ITEM:
		case SecondaryEventType.HEAL:
			return true;
		default:
			return false;
		}
	}
}
