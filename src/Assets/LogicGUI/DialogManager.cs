using UnityEngine;

/// <summary>
/// Dialog manager provide easy way to get and set/read every dialogs.
/// </summary>
public class DialogManager
{
	/// <summary>
	/// The class ids are compared with getClasse().classeId, and the golem id with
	/// Monster.monsterId.
	/// </summary>
	private const int ELIAN_CLASSE_ID = 0 ;
	private const int THORGRIM_CLASSE_ID = 1 ;
	private const int THUNDER_GOLEM_MONSTER_ID = 3 ;

	/// <summary>
	/// Let the character speak.
	/// </summary>
	/// <param name="classeId">Classe id of the speaking character.</param>
	/// <param name="tagText">Tag of the text to show.</param>
	public static void SpeakWithChar(int classeId, string tagText){
		SpeakWithChar(classeId, tagText, null) ;
	}
	/// <summary>
	/// Every character of the matching class speaks. Slots without a warrior are skipped, and
	/// delegateAction may be null through the two-argument overload.
	/// </summary>
	public static void SpeakWithChar(int classeId, string tagText, System.Action delegateAction){
		foreach(GameObject charObj in FightModel.Instance.fightMain.characterObjectList){
			if(charObj.GetComponent<CharInFight>().warrior == null)
			{
				continue ;
			}
			if(charObj.GetComponent<CharInFight>().warrior.getClasse().classeId ==classeId){
				charObj.GetComponent<CharInFight>().showDialog(tagText, delegateAction) ;
			}
		}
	}

	public static void checkAndLaunchRequiredDialogInBeginOfFight(FightMain fight)
	{
		// The help is marked read only when an obstacle exists, so this check repeats each fight
		// until one appears.
		if(!HelpService.hasReadHelp("ELIAN_UNLOCK_BOWSHOOT"))
		{
			//if one char has an obstacle
			bool hasObstacle = false;
			foreach (GameObject monsterObj in fight.monsterObjectList) {
				if(monsterObj.GetComponent<MonsterInFight>().isAnObstacle()){
					Debug.Log("has an obstacle");
					hasObstacle = true ;
				}
			}

			//if elian cant bow shot, speak to say it
			if(hasObstacle)
			{
				//hide each skill
				FightModel.Instance.fightMain.hideSpellsOfChar(0);

				//speak to an alive monster (or the first monster I find)
				foreach (GameObject monsterObj in fight.monsterObjectList) {
					// The first living non-obstacle monster speaks. If none qualifies, no dialog
					// opens, but the help is still marked read below.
					if(monsterObj.GetComponent<MonsterInFight>().monster != null && monsterObj.GetComponent<MonsterInFight>().monster.life >0 && !monsterObj.GetComponent<MonsterInFight>().isAnObstacle()){
						Debug.Log("open");
						// Chain: this line, then Elian's answer, then the bow unlock.
						monsterObj.GetComponent<MonsterInFight>().showDialog("SKELETON_YOU_CANT_REACH_ME", elianAnswerToWarlock) ;
						break ;
					}
				}

				HelpService.setHelpAsRead("ELIAN_UNLOCK_BOWSHOOT");
			}
		}
	}

	public static void checkAndLaunchRequiredDialogAtBeginOfTurn(FightMain fight, Fighter currentTurnFighter)
	{
		//ELIAN POISON DART ATTACK
		if(DungeonModel.Instance.currentQuest != null
		   && DungeonModel.Instance.currentQuest.number == 2
		   && !HelpService.hasReadHelp("ELIAN_POISON_ATTACK")
		   && !currentTurnFighter.isAMonster() ){
			FightModel.Instance.fightMain.hideSpellsOfChar(0);
			SpeakWithChar(THORGRIM_CLASSE_ID, 
			              "TAKE_THIS_POISON_POTION",
			              unlockPoisonOnElian);
			HelpService.setHelpAsRead("ELIAN_POISON_ATTACK");
		}

		//if a thunder golem is in the fight
		if(!HelpService.hasReadHelp("THORGRIM_THOR_ATTACK")
		   && !currentTurnFighter.isAMonster()
		   && ((CharInFight)currentTurnFighter).warrior.getClasse().classeId == THORGRIM_CLASSE_ID  )
		{
			bool hasThor = false;
			foreach (GameObject monsterObj in fight.monsterObjectList) {
				Monster monster = monsterObj.GetComponent<MonsterInFight>().monster ;
				if(monster != null && monster.monsterId == THUNDER_GOLEM_MONSTER_ID)
				{
					hasThor = true ;
				}
			}

			//if there is a thunder golem, speak to say it
			if(hasThor)
			{
				FightModel.Instance.fightMain.hideSpellsOfChar(1);
				SpeakWithChar(THORGRIM_CLASSE_ID, 
				              "I_WILL_USE_MAGIC_THOR_HIT",
				              unlockThorHitOnThorgrim);
				HelpService.setHelpAsRead("THORGRIM_THOR_ATTACK");
			}
		}

		//TROMBE DE VENT
		if(!HelpService.hasReadHelp("THORGRIM_TROMBE_ATTACK")
		   && !currentTurnFighter.isAMonster()
		   && ((CharInFight)currentTurnFighter).warrior.getClasse().classeId == THORGRIM_CLASSE_ID  )
		{

			bool frontLeft = false;
			bool frontMiddle = false;
			bool frontRight = false;
			// Triggers only when slots 0, 2 and 4 all hold a monster.
			foreach (GameObject monsterObj in fight.monsterObjectList) {
				Monster monster = monsterObj.GetComponent<MonsterInFight>().monster ;
				if(monster != null )
				{
					int pos = monsterObj.GetComponent<MonsterInFight>().position ;
					if(pos == 0){
						frontLeft = true; 
					}
					if(pos == 2){
						frontMiddle = true; 
					}
					if(pos == 4){
						frontRight = true; 
					}
				}
			}

			//if the whole front line is occupied, speak to say it
			if(frontLeft && frontMiddle && frontRight)
			{
				FightModel.Instance.fightMain.hideSpellsOfChar(1);
				SpeakWithChar(THORGRIM_CLASSE_ID, 
				              "I_WILL_USE_TROMBE",
				              unlockTrombeOnThorgrim);
				HelpService.setHelpAsRead("THORGRIM_TROMBE_ATTACK");
			}
		}
	}

	#region Dialogs_response
	/// <summary>
	/// Dialog callbacks. Each one passes its own fixed first argument to unlockSpellOnChar.
	/// </summary>
	public static void elianAnswerToWarlock()
	{
		SpeakWithChar(ELIAN_CLASSE_ID, 
		              "NO_PROBLEM_I_WILL_USE_MY_BOW",
		              unlockBowOnElian);
	}
	public static void unlockBowOnElian()
	{
		Debug.Log("unlock bow shoot !");
		FightModel.Instance.fightMain.unlockSpellOnChar(1 , ELIAN_CLASSE_ID) ;
	}
	public static void unlockPoisonOnElian()
	{
		Debug.Log("unlock poison blade !");
		FightModel.Instance.fightMain.unlockSpellOnChar(2 , ELIAN_CLASSE_ID) ;
	}
	public static void unlockThorHitOnThorgrim()
	{
		Debug.Log("unlock thor hit !");
		FightModel.Instance.fightMain.unlockSpellOnChar(4 , THORGRIM_CLASSE_ID) ;
	}
	public static void unlockTrombeOnThorgrim()
	{
		Debug.Log("unlock trombe !");
		FightModel.Instance.fightMain.unlockSpellOnChar(5 , THORGRIM_CLASSE_ID) ;
	}
	#endregion
}
