using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// This is the long panel that greyscale every fighters, and put color only on the fighter in progress
/// </summary>
public class TurnContainer : MonoBehaviour
{
	public List<GameObject> turnDetailList;

	private bool DISPLAY_DEBUG_ONLY_ONCE = false ;

	#region MonoBehaviour Functions
	void Start ()
	{
	}

	void Update ()
	{

	}
	/// <summary>
	/// Refreshes every frame, after the Update calls, and is skipped while turnList is null.
	/// </summary>
	void LateUpdate ()
	{
		FightModel fightModel = FightModel.Instance ;	
		if(fightModel.turnList == null ){
			if(DISPLAY_DEBUG_ONLY_ONCE){
				Debug.Log("###### ERROR WE LOST SINGLETON #####");
			}
			return ;
		}
		refreshTurnList( ) ;
	}
	#endregion


	public void refreshTurnList() {
		FightModel fightModel = FightModel.Instance ;	

		//for all turn detail
		for(int i = turnDetailList.Count-1; i >= 0 ; i--){



			GameObject turnDetailObj = turnDetailList.ElementAt( i);


			//if not enough fighters in turn list
			if(i >= fightModel.turnList.Count) 
			{
				// Slots at or beyond the fighter count are hidden. With 6 slots and 4 fighters,
				// slots 5 and 4 are hidden.
				turnDetailObj.SetActive(false);
			}
			else
			{
				turnDetailObj.SetActive(true);
				if(Mathf.Abs(i -(fightModel.turnList.Count -1))>= turnDetailList.Count ){
					Debug.Log("try access to char : "+Mathf.Abs(i -(fightModel.turnList.Count -1))+" when only "+turnDetailList.Count);

				}
				// Display is mirrored: fighter i goes to slot Count-1-i. With 4 fighters, fighter
				// 0 lands in slot 3.
				turnDetailObj = turnDetailList.ElementAt( Mathf.Abs(i -(fightModel.turnList.Count -1)) );


				Fighter fighter = fightModel.turnList.ElementAt(i);
				fighter.reversePositionInTurn = i ;
				turnDetailObj.GetComponent<TurnDetail>().RefreshWithFighter(fighter, i == fightModel.currentTurnIndex);

				// The death icon is only hidden here, never shown.
				if(fighter.getFighter().life >0 ){
					turnDetailObj.GetComponent<TurnDetail>().deathIcon.SetActive(false);
				}
			}
		}	
	}
}
