/*
 * Runs a monster's turn in a fight by picking a spell through weighted random choice and then a
 * target list. playTurn stores the acting monster in the static monsterSelected, which
 * selectASpell reads. selectASpell scores each usable spell and hands the winner to
 * selectTargetAndLaunchSpell. That method calls chooseTargets and passes the result to the fight's
 * launchSpell. ReinforcementManager supplies the counts used while scoring and carries out
 * reinforcement and resurrection when targets are chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAManager
{
	/// <summary>
	/// Set by playTurn before selectASpell runs, so selectASpell must not be called without it
	/// being set first.
	/// </summary>
	public static Monster monsterSelected ;
	public static MonsterInFight storedMonsterInFight ; 

	public IAManager ()
	{
	}
	public static void playTurn(MonsterInFight monsterInFight, List<GameObject> monsterObjectList){
		monsterSelected = monsterInFight.monster;
		selectASpell(monsterInFight,monsterObjectList);
	}
	public static void playTurn(){
	}
	/// <summary>
	/// Builds a list in which each eligible spell appears once per point of priority, then picks an
	/// entry at random, so the odds follow the weights. For example, priorities A=2 and B=1 give
	/// [A,A,B], and A is picked two times in three.
	/// </summary>
	public static void selectASpell(MonsterInFight monsterInFight, List<GameObject> monsterObjectList)
	{
		// A monster with exactly one spell uses it with no scoring, passive or cost checks.
		if(monsterSelected.spellList.Count == 1)
		{
			int spellId = monsterSelected.spellList.ElementAt(0) ;
			Spell spellSelected = GameModel.Instance.spellList.ElementAt(spellId) ;
			selectTargetAndLaunchSpell(monsterInFight,spellSelected,monsterObjectList);
		}
		else
		{
			List<Spell> spellListAuthorized = new List<Spell>();

			foreach(int spellId in monsterSelected.spellList){
				Spell spellSelected = GameModel.Instance.spellList.ElementAt(spellId) ;
				if(!spellSelected.passive){
					
					if(monsterSelected.canUseSpell(spellSelected, monsterInFight.getEffectManager()))
					{
						int priority = PriorityConditionUtils.getPriorityOfSpell(spellSelected,
							monsterInFight,
							monsterObjectList,
							FightModel.Instance.fightMain.characterObjectList ) ;

						// Reinforcement spells are dropped when no slot is free to place a
						// summoned monster.
						if(spellSelected.isReinforcement)
						{
							int numberOfFreeSpace = ReinforcementManager.getNumberOfFreeSpaces(monsterObjectList) ;
							if(numberOfFreeSpace == 0)
							{
								Debug.Log("no more free space, can't reinforce");
								continue ;
							}
						}
						// Resurrection is dropped when nobody is dead and boosted by 3 per death,
						// so 2 deaths add 6.
						if(spellSelected.isResurrection)
						{
							int numberOfDeaths = ReinforcementManager.getNumberOfDeaths(monsterObjectList) ;
							if(numberOfDeaths == 0)
							{
								continue ;
							}
							else
							{
								Debug.Log("priority "+numberOfDeaths*3+", need to rez !!");
								priority +=3*numberOfDeaths ;
							}
						}
						// Counts living fighters in the fight's monster list at or below half of
						// maxLife. The half uses integer division, so a maxLife of 101 gives a
						// threshold of 50. Each such fighter adds 3 to the priority, and with none
						// the spell is dropped.
						if(spellSelected.isHeal)
						{
							int numberOfToHeal = 0 ;

							foreach(GameObject monsterObj in FightModel.Instance.fightMain.monsterObjectList){
								Fighter monster = monsterObj.GetComponent<Fighter>();
								if(monster.isAlive() && monster.getFighter().life<= monster.getFighter().maxLife/2)
								{
									numberOfToHeal ++ ;
								}
							}
							if(numberOfToHeal == 0){
								continue ;
							}else{
								priority += numberOfToHeal*3 ;
							}
						}
						//check effect
						int effectId = spellSelected.getEffectId(monsterInFight.getFighter()) ;
						Effect effect = GameModel.Instance.effectList.ElementAt(effectId) ;
						if(effectId > 0){
							//buff spell
							if(spellSelected.isBuffSpell())
							{
								//all allies effect = useless if already in effect
								if(spellSelected.getSpellTarget(monsterInFight.getFighter()) == 6) 
								{
									
									if(monsterInFight.getEffectManager().hasEffect(effectId))
									{
										Debug.Log("one of the monsters has already effect : "+effect.name);
										continue ;
									}
								}
								
								// For target code 6, which chooseTargets resolves to the whole
								// monster list, the buff is skipped when two or fewer monsters are
								// alive, as counted by GetNumberOfMonsterAlive.
								if(spellSelected.getSpellTarget(monsterInFight.getFighter()) == 6)
								{
									if(GetNumberOfMonsterAlive(monsterObjectList) <= 2)
									{
										Debug.Log("2 or less monster alive");
										continue ;
									}
								}
							}
							else
							{

								// The debuff checks below only look at living characters.
								List<CharInFight> characterAlive = new List<CharInFight>();
								foreach(GameObject characterObj in FightModel.Instance.fightMain.characterObjectList)
								{
									CharInFight character = characterObj.GetComponent<CharInFight>() ;
									if(character.isAlive()){
										characterAlive.Add(character);
									}
								}

								
								//debuff is useless if a remaining enemy of the targeted group already has the effect
								switch(spellSelected.getSpellTarget(monsterInFight.getFighter())){
								// Setting priority to 0 does not skip the spell outright, but the
								// weighting loop below then adds no copies of it.
								case 0:
									foreach(CharInFight character in characterAlive){
										if(TargetingUtil.isBackLinePosition(character.position) && character.getEffectManager().hasEffect(effectId)){
											priority = 0 ;
										}
									}
									break ;
								case 2:
									foreach(CharInFight character in characterAlive){
										if(TargetingUtil.isFrontLinePosition(character.position) && character.getEffectManager().hasEffect(effectId)){
											priority = 0 ;
										}
									}
									break ;
								case 4:
										foreach(CharInFight character in characterAlive){
											if(character.getEffectManager().hasEffect(effectId)){
												priority = 0 ;
											}
										}
									break ;
								}
							}
						}
							//add the spell once per point of priority
							for(int i=0; i< priority ; i++){
								spellListAuthorized.Add(spellSelected);
							}
					}
				}
			}

			// If every spell was filtered out, the monster's first listed spell is used, without
			// the passive or cost checks.
			if(spellListAuthorized.Count == 0)
			{
				spellListAuthorized.Add(
					GameModel.Instance.spellList.ElementAt(monsterSelected.spellList.ElementAt(0))) ;
			}
							
			int selectedRand = UnityEngine.Random.Range(0,spellListAuthorized.Count) ;
			Spell selectedSpell = spellListAuthorized.ElementAt(selectedRand) ;
			selectTargetAndLaunchSpell(monsterInFight,selectedSpell,monsterObjectList);
		}
	}

	/// <summary>
	/// Empty slots (no fighter) and obstacles are not counted, so the result covers living real
	/// monsters only.
	/// </summary>
	public static int GetNumberOfMonsterAlive(List<GameObject> monsterObjectList ){
		int result = 0 ;
		foreach(GameObject monster in monsterObjectList){
			if(monster.GetComponent<MonsterInFight>().getFighter() == null 
				|| monster.GetComponent<MonsterInFight>().isAnObstacle()){
				continue ;
			}
			if(monster.GetComponent<MonsterInFight>().isAlive())
			{
				result++ ;
			}
		}
		return result ;
	}

	/// <summary>
	/// Returns the affected objects. Reinforcement, resurrection and transformation have side
	/// effects here, so calling this method changes the fight, not only the target list. For
	/// single-target spells, one entry is drawn at random from rankedTargetList when it holds
	/// entries.
	/// </summary>
	public static List<GameObject> chooseTargets(MonsterInFight monsterInFight, Spell selectedSpell, List<GameObject> monsterObjectList){

		List<GameObject> targetList = new List<GameObject>();
		List<GameObject> rankedTargetList = new List<GameObject>();


		// A channeling spell whose channel has not started (spellChanneling is 0) targets only its
		// caster, and the rest of the selection is skipped.
		if(selectedSpell.channeling && monsterInFight.spellChanneling == 0)
		{
			targetList.Add(monsterInFight.gameObject);
			return targetList ;
		}

		if(selectedSpell.isReinforcement)
		{
			targetList = ReinforcementManager.applyReinforcement(selectedSpell, monsterObjectList, monsterInFight);
		}
		else if(selectedSpell.isTransformation)
		{
			// The caster is the only target. The actual swap,
			// ReinforcementManager.applyTransformation, is deferred through
			// callTransformationDelayed.
			List<GameObject> temporaryList = new List<GameObject>();
			temporaryList.Add(monsterInFight.gameObject) ;
			targetList = temporaryList ; 

			//call apply transformation AFTER the launchspell animation is finished
			FightModel.Instance.fightMain.callTransformationDelayed(selectedSpell, monsterObjectList, monsterInFight);
		}
		else if(selectedSpell.isResurrection)
		{
			targetList = ReinforcementManager.applyRessurection(selectedSpell, monsterObjectList);
		}
		else
		{

			if(selectedSpell.isHeal)
			{
				// Uses the same half-life test as the heal scoring in selectASpell, here on the
				// monsterObjectList passed in.
				foreach(GameObject monsterObject in monsterObjectList)
				{
					Fighter monster = monsterObject.GetComponent<Fighter>();
					if(monster.isAlive() && monster.getFighter().life<= monster.getFighter().maxLife/2)
					{
						targetList.Add(monsterObject) ;
					}
				}
			}
			else
			{

				List<GameObject> characterObjectAlive = new List<GameObject>();
				foreach(GameObject characterObj in FightModel.Instance.fightMain.characterObjectList)
				{
					if(characterObj.GetComponent<Fighter>().isAlive()){
						characterObjectAlive.Add(characterObj);
					}
				}

				switch(selectedSpell.getSpellTarget(monsterInFight.getFighter())){
				// Codes 2 and 3 both restrict targets to front-line characters. When no front-line
				// character is alive, they fall back to every living character.
				case 2:
					foreach(GameObject character in characterObjectAlive)
					{
						int position = character.GetComponent<Fighter>().position;
						if(TargetingUtil.isFrontLinePosition(position) )
						{
							targetList.Add(character) ;
						}
					}
					if(targetList.Count == 0){
						//no ennemi in front line, can attack back line
						targetList = characterObjectAlive ;
					}
					break ;
				case 3:
					//select 1st line
					foreach(GameObject character in characterObjectAlive)
					{
						int position = character.GetComponent<Fighter>().position;
						if(TargetingUtil.isFrontLinePosition(position) ) 
						{
							targetList.Add(character) ;
						}
					}
					if(targetList.Count == 0){
						//no ennemi in front line, can attack back line
						targetList = characterObjectAlive ;
					}
				break ;

				// rankedTargetList holds a back-line character three times and a front-line one
				// once. With one of each, a single-target pick lands on the back-line character
				// three times in four. targetList itself still holds each living character once.
				case 1:
					//back line characters are three times more likely to be targeted
					foreach(GameObject character in characterObjectAlive)
					{
						int position = character.GetComponent<Fighter>().position;
						if(TargetingUtil.isFrontLinePosition(position) ) 
						{
							rankedTargetList.Add(character) ;
						}
						else
						{
							rankedTargetList.Add(character) ;
							rankedTargetList.Add(character) ;
							rankedTargetList.Add(character) ;
						}
					}
					targetList = characterObjectAlive ;
					break ;
				case 4:
					targetList = characterObjectAlive ;
					break ;
				// Picks one random living monster from the caster's own side.
				case 5:
					characterObjectAlive = new List<GameObject>();
					foreach(GameObject characterObj in monsterObjectList)
					{
						if(characterObj.GetComponent<Fighter>().isAlive()){
							characterObjectAlive.Add(characterObj);
						}
					}
					targetList.Add(characterObjectAlive.ElementAt(UnityEngine.Random.Range(0,characterObjectAlive.Count)));
					break ;
				case 6:
					targetList = monsterObjectList ;
					break ;
				case 9:
					targetList.Add(monsterInFight.gameObject) ;
					break ;

				default :
					Debug.LogError("ERROR : "+selectedSpell.getSpellTarget(monsterInFight.getFighter()).ToString()+" not implemented in IA") ;
					targetList = characterObjectAlive ;
					break;
				}
			}
		}


		// Only code 1 fills rankedTargetList; every other branch weights its targets evenly by
		// reusing targetList.
		if(rankedTargetList.Count == 0){
			rankedTargetList = targetList ;
		}


		if(selectedSpell.isSingleTarget() && rankedTargetList.Count > 0)
		{
			List<GameObject> singleTargetList = new List<GameObject>();
			int randSingleTarget = UnityEngine.Random.Range(0,rankedTargetList.Count);
			GameObject selectedTarget = rankedTargetList.ElementAt(randSingleTarget) ;

			singleTargetList.Add(selectedTarget);

			return singleTargetList;
		}
		return targetList ;
	}

	/// <summary>
	/// Publishes the spell on fightMain before targets are chosen, then launches with the first
	/// target as the main fighter. An empty target list is replaced by the caster alone, so
	/// launchSpell always gets at least one object.
	/// </summary>
	public static void selectTargetAndLaunchSpell(MonsterInFight monsterInFight, Spell selectedSpell, List<GameObject> monsterObjectList){

		FightModel.Instance.fightMain.selectedSpell = selectedSpell ;

		List<GameObject> targetList = chooseTargets(monsterInFight, selectedSpell, monsterObjectList);
		if(targetList.Count == 0)
		{
			Debug.LogError("NOT A SINGLE TARGET FOUND");
			targetList = new List<GameObject>();
			targetList.Add(monsterInFight.gameObject);
		}
		Debug.Log("IA : spell selected : "+selectedSpell.name+" with target type : "+selectedSpell.getTargetType());
		FightModel.Instance.fightMain.launchSpell(selectedSpell, targetList.ElementAt(0).GetComponent<Fighter>(), targetList, selectedSpell.getTargetType(), FightModel.Instance.fightMain.characterObjectList);
	}
}
