/*
 * Performs the spells that change who is in the monster slots, and supplies the counts the monster
 * AI uses when scoring. Reinforcement fills empty slots with new monsters, transformation
 * reinitialises the caster as another monster, and resurrection revives a dead one. Each change is
 * mirrored into the fight's monsterInPositionList, and the turn list is refreshed afterwards. The
 * slot tests follow two rules: a free slot is an inactive object with no fighter, and a dead
 * monster has a fighter, is not an obstacle, has a non-zero monsterId and life at or below 0.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ReinforcementManager
{
	public ReinforcementManager ()
	{
	}

	/// <summary>
	/// Summons up to maximumReinforcement monsters, capped by the number of free slots, with each
	/// one drawn at random from reinforcementPossibleList. Returns the objects that were filled.
	/// </summary>
	public static List<GameObject> applyReinforcement (Spell spellSelected, List<GameObject> monsterObjectList, MonsterInFight launcher)
	{
		List<GameObject> targetList = new List<GameObject> ();

		int numberOfReinforcement = spellSelected.maximumReinforcement;

		//no more than possible, even if the spell say it can
		int freeSpaces = getNumberOfFreeSpaces (monsterObjectList);
		if (freeSpaces < numberOfReinforcement) {
			numberOfReinforcement = freeSpaces;
		}

		for (int i = 0; i < numberOfReinforcement; i++) {
			int rand = Random.Range (0, spellSelected.reinforcementPossibleList.Count);
			int reinforcementId = spellSelected.reinforcementPossibleList.ElementAt (rand);
			//find an empty place
			bool placeFound = false;
			// placeFound stops one draw from filling more than one slot. The slot's index in
			// monsterObjectList becomes its position.
			foreach (GameObject monsterObject in monsterObjectList) {
				if (!monsterObject.activeSelf && !placeFound && monsterObject.GetComponent<MonsterInFight> ().getFighter () == null) {
					int position = monsterObjectList.IndexOf (monsterObject);

					MonsterInPosition monsterInPosition = new MonsterInPosition (reinforcementId, position);
					monsterObject.GetComponent<MonsterInFight> ().initialize (monsterInPosition, true);
					// Burns mana equal to the monster's maxMana right after initialisation.
					monsterObject.GetComponent<MonsterInFight> ().getFighter ().burnMana (monsterObject.GetComponent<MonsterInFight> ().monster.maxMana);
					//change sort value
					if (launcher.getFighter ().speed == monsterObject.GetComponent<MonsterInFight> ().getFighter ().speed) {
						monsterObject.GetComponent<MonsterInFight> ().generateTurnPositionValue (launcher.turnSortValue); 
					}

					Debug.LogWarning ("it's a reinforcement, set isReinforcement = true");
					monsterInPosition.isReinforcement = true;

					// Flagged as a reinforcement so a later transformation of this monster does
					// not link it back as a previous monster.
					FightModel.Instance.monsterGroup.monsterInPositionList.Add (monsterInPosition);

					//adding a special effect on invocation
					if (spellSelected.isInvocation ()) 
					{ 
						monsterObject.GetComponent<MonsterInFight> ().getEffectManager ().addEffect (39, 1);//39 = added in fight
					}

					List<MonsterInFight> monsterInFightList = new List<MonsterInFight> ();
					//add passive effects to this monster
					foreach (GameObject monsterObj in monsterObjectList) {
						monsterInFightList.Add(monsterObj.GetComponent<MonsterInFight>());
					}
					monsterObject.GetComponent<MonsterInFight> ().addEffectFromPassiveSpell (monsterInFightList);
					
					FightModel.Instance.fightMain.refreshTurnList ();
					placeFound = true;

					targetList.Add (monsterObject);
				}
			}
			if (!placeFound) { 
				Debug.LogError ("Don't find any place to put a reinforcement");
			}

		}
		return targetList;

	}
	/// <summary>
	/// Replaces the caster with a random monster from reinforcementPossibleList at the same
	/// position. The caster keeps its previous speed and turnSortValue, so its place in the turn
	/// order does not change.
	/// </summary>
	public static List<GameObject> applyTransformation(Spell spellSelected, List<GameObject> monsterObjectList, MonsterInFight launcher)
	{
		Debug.LogError ("transformation");
		List<GameObject> targetList = new List<GameObject>();
		//set speed to get the same than the mob
		int speedOfPreviousMonster = launcher.getFighter().speed;
		int previousTurnSortValue = launcher.turnSortValue;


		//need to get the "raw data" here => not the monster in fight here
		MonsterInPosition monsterBeforeTransformation = null;


		// Finds the stored record matching the caster's monsterId and position; if several match,
		// the last one wins. That record is then removed.
		foreach(MonsterInPosition monsterInPos in FightModel.Instance.monsterGroup.monsterInPositionList){
			if(monsterInPos.monsterId == launcher.monsterId 
				&& monsterInPos.pos == launcher.position)
			{
				monsterBeforeTransformation = monsterInPos ;
			}
		}
		FightModel.Instance.monsterGroup.monsterInPositionList.Remove(monsterBeforeTransformation);

		Debug.Log("number of transformation possible : "+spellSelected.reinforcementPossibleList.Count+" for spell : "+spellSelected.name );
		int rand = Random.Range(0,spellSelected.reinforcementPossibleList.Count);
		int transformedMobId = spellSelected.reinforcementPossibleList.ElementAt(rand);

		int position = launcher.position ;
		MonsterInPosition monsterInPosition = new MonsterInPosition(transformedMobId,position);
		launcher.GetComponent<MonsterInFight>().initialize(monsterInPosition, false);


		//saving the monster (in fact, saving the position, to know if it was a reinforcement or not)
		if(!monsterBeforeTransformation.isReinforcement){
			Debug.Log("add in mob we will need to clean");
			monsterInPosition.monsterBeforeTransformation = monsterBeforeTransformation;
		}else{
			Debug.Log("it's a reinforcement sarco, don't add it as monsterBeforeTransformation");
			monsterInPosition.isReinforcement = true;
		}


		//adjust stat and position depending on the mob
		//because standart initialize put the mob at the end of beAtLeastPlayedOneTurn
		launcher.GetComponent<MonsterInFight>().getFighter().speed = speedOfPreviousMonster;
		launcher.GetComponent<MonsterInFight>().turnSortValue = previousTurnSortValue;

		//trick for next turn
		FightModel.Instance.currentTurnIndex -- ;
		if(FightModel.Instance.currentTurnIndex < 0)
		{
			FightModel.Instance.currentTurnIndex = FightModel.Instance.turnList.Count-1;
		}

		FightModel.Instance.monsterGroup.monsterInPositionList.Add(monsterInPosition);




		List<MonsterInFight> monsterInFightList = new List<MonsterInFight>();


		//add passive effects to this monster
		foreach(GameObject monsterObj in monsterObjectList) {
			monsterInFightList.Add(monsterObj.GetComponent<MonsterInFight>());
		}

		launcher.GetComponent<MonsterInFight>().addEffectFromPassiveSpell(monsterInFightList);
		FightModel.Instance.fightMain.refreshTurnList () ;
		targetList.Add(launcher.gameObject);

		Debug.Log("return target list");
		return targetList ;
	}
	/// <summary>
	/// Revives one random dead monster at half its maxLife, using integer division, so a maxLife of
	/// 35 gives 17. Its effects are cleared and its object is reactivated. The monster AI only
	/// scores this spell when getNumberOfDeaths is above 0.
	/// </summary>
	public static List<GameObject> applyRessurection(Spell selectedSpell, List<GameObject> monsterObjectList)
	{
		List<GameObject> targetList = new List<GameObject>();

		List<GameObject> deathPossibleList = listOfDeathMonsters(monsterObjectList) ;

		int rand = Random.Range(0,deathPossibleList.Count);

		GameObject monsterObject = deathPossibleList.ElementAt(rand);

		Debug.Log("rez char : "+monsterObject.GetComponent<MonsterInFight>().monster.name +" with "+(monsterObject.GetComponent<MonsterInFight>().getFighter().maxLife/2)+" hp") ;
		monsterObject.GetComponent<MonsterInFight>().getFighter().life = (monsterObject.GetComponent<MonsterInFight>().getFighter().maxLife/2) ;

		//remove previous effect (corpsification)
		monsterObject.GetComponent<MonsterInFight>().refreshSliders();
		monsterObject.GetComponent<MonsterInFight>().effectManager.removeAll();
		monsterObject.GetComponent<MonsterInFight>().refreshEffects();


		Debug.Log("----- set trigger revive ----------");
		monsterObject.SetActive(true);
		monsterObject.GetComponent<Animator>().SetTrigger("revive") ;
		FightModel.Instance.fightMain.refreshTurnList ();
		targetList.Add(monsterObject) ;
		return targetList;
	}


	/// <summary>
	/// Counts slots that are both inactive and hold no fighter, the same test applyReinforcement
	/// uses to place a monster.
	/// </summary>
	public static int getNumberOfFreeSpaces (List<GameObject> monsterObjectList)
	{
		int result = 0;

		foreach (GameObject monsterObject in monsterObjectList) {
			if (!monsterObject.activeSelf && monsterObject.GetComponent<MonsterInFight> ().getFighter () == null) {
				result++;
			}
		}
		return result ;
	}
	public static List<GameObject> listOfDeathMonsters(List<GameObject> monsterObjectList)
	{
		List<GameObject> result = new List<GameObject>();

		foreach (GameObject monsterObject in monsterObjectList) {
			if(monsterObject.GetComponent<MonsterInFight>().getFighter() == null
			   || monsterObject.GetComponent<MonsterInFight>().isAnObstacle() ){
				continue ;
			}
			// A monsterId of 0 is never reported as dead.
			if(monsterObject.GetComponent<MonsterInFight>().monsterId != 0
			   && monsterObject.GetComponent<MonsterInFight>().getFighter().life <= 0){
				result.Add(monsterObject);
			}
		}
		return result ;
	}

	public static int getNumberOfDeaths (List<GameObject> monsterObjectList)
	{
		return listOfDeathMonsters(monsterObjectList).Count ;
	}
}
