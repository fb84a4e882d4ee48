/*
 * Rewards the player after a won fight. applyWin adds up gold and experience from the monsters,
 * rolls their drops, fills one panel per team warrior, credits gold and items, and locks the
 * continue button for one second. LateUpdate counts the gold text up towards the total and lets
 * the A binding close the window through finishFight, which hands control back to the fight scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class WinWindow : GenericExplorationModal {

	public GameObject prefabCharEndFightContainer;

	public List<GameObject> prefabCharEndFightList;

	public Text victoryText;
	public Text continueText;

	public Text goldText;

	public float currentGold;
	public float targetGold;

	public Text itemCollectedText;
	public GameObject dropContainer;
	public GameObject heroicKey;

	public SoundPlayer goldAudioSource;
	
	void Start () {

		base.Start();

		heroicKey.SetActive(false);

		FightModel.Instance.fightMain.CleanScene();

	}

	void Update () {

		base.Update();
	
	}



	void LateUpdate () {

		// Each frame adds an eightieth of the total, so 400 gold rises by 5 per frame; the coin
		// sound stops once the target is reached.
		float diff = targetGold / 80;

		if(currentGold < targetGold)
		{
			currentGold+=diff;
			goldText.text = ((int)currentGold)+"";
		}else
		{
			goldAudioSource.stop();
		}



		// The A binding works only after letHimExit has re-enabled the button.
		if(PlayerBindings.Instance.bindings.A.WasPressed && validButton.interactable)
		{
			finishFight();
		}


	}

	public void finishFight()
	{
		
		// Hiding the window and disabling the button first stops LateUpdate from calling
		// finishFight a second time.
		gameObject.SetActive(false);
		validButton.interactable = false;
		FightModel.Instance.fightMain.ShowLoadingMask();

		FightModel.Instance.fightMain.finishFight();
			
	}

	public void letHimExit()
	{
		validButton.interactable = true;
	}




	public void applyWin(List<MonsterInPosition> monsterList)
	{
		validButton.interactable = false;
		Invoke("letHimExit", 1f);

		int newGold = 0;
		int exp = 0;
		List<Drop> drops = new List<Drop>();




		foreach (MonsterInPosition monsterInPosition in monsterList) 
		{
			Monster monster = GameModel.Instance.monsterList.ElementAt(monsterInPosition.monsterId);

			if(DungeonModel.Instance.dungeonType == DungeonType.CLASSIC)
			{
				// Each monster gives price / 20 gold, plus its exp or, when exp is 0, price / 2.
				// Price 100 with exp 0 gives 5 gold and 50 exp. Other dungeon types get nothing
				// from this step.
				newGold = newGold + (monster.price/20);
				if(monster.exp == 0){
					exp+=monster.price/2;
				}else{
					exp+=monster.exp;
				}

			}else if (DungeonModel.Instance.dungeonType == DungeonType.INFINITE)
			{
				newGold = newGold + (monster.price/20);
				if(monster.exp == 0){
					exp+=monster.price/2;
				}else{
					exp+=monster.exp;
				}


			}
			else if (DungeonModel.Instance.dungeonType == DungeonType.PIRATE)
			{
				newGold = newGold + (monster.price/20);
				if(monster.exp == 0){
					exp+=monster.price/2;
				}else{
					exp+=monster.exp;
				}
			}

			int goldRateBonus = 0;
			foreach (Warrior warrior in PlayerModel.Instance.team.warriorList) 
			{
				goldRateBonus = goldRateBonus + warrior.goldBonus;
			}
			// The bonus sums goldBonus over PlayerModel's team. A 30% total on price 100 adds (5 *
			// 30) / 100 = 1.
			newGold= newGold + ((monster.price/20)*goldRateBonus)/100;



						foreach (DropRate drop in monster.dropRateList)
						{
							
							int modifiedRate = drop.rate;
				
							float dropBonus = 0;
							foreach (Warrior warrior in DungeonModel.Instance.team.warriorList) 
							{
								if(TalentsUtil.doesWarriorHasSpecialTalent(warrior, "INCREASE_DROPS"))
								{
									// The bonus is overwritten, not summed, so the last warrior in
									// the team with the talent sets it.
									dropBonus = TalentsUtil.getBonusValueOfSpecialTalent(warrior, "INCREASE_DROPS");
								}
							}

							// Example: rate 20 with a 50 bonus becomes 30, and 45 in a heroic
							// dungeon; the drop needs a rate above a 1 to 99 dice.
							modifiedRate = modifiedRate + (int)((modifiedRate * dropBonus)/100);

							if(DungeonModel.Instance.isHeroic)
							{
								modifiedRate = (int)(modifiedRate*1.5f);
							}


							int dice = UnityEngine.Random.Range(1,100);

							// This drop is added once per player, inside the drop loop, so it
							// needs a monster with at least one drop rate.
							if(!PlayerModel.Instance.player.firstMobKilled)
							{
								PlayerModel.Instance.player.firstMobKilled = true;
								drops.Add(new Drop(2,1));
							}

							if(modifiedRate > dice)
							{
								Drop newDrop = new Drop();
								newDrop.itemId = drop.drop;

								// When the list already holds this item, its number is raised
								// instead of a second entry being added.
								if(drops.Contains(newDrop))
								{
									Drop existingDrop = drops.ElementAt(drops.IndexOf(newDrop));
									existingDrop.number++;
								}else
								{
									newDrop.number = 1;
									if(drops.Count>=6){
										Debug.Log("WARNING : can't manage more than 6 drops");
									}

									drops.Add(newDrop);
								}



							}
						}
						
		}
		// Experience is split by integer division over every warrior, dead ones included in the
		// count; 50 exp over 4 warriors gives 12 each.
		int expPerWarrior = exp / DungeonModel.Instance.team.warriorList.Count;
		if(DungeonModel.Instance.dungeonType == DungeonType.TEST_IT){
			expPerWarrior=0;
		}

		int k = 0;

		foreach (Warrior warrior in DungeonModel.Instance.team.warriorList) 
		{
			prefabCharEndFightList.ElementAt(k).SetActive(true);
			EndFightCharBehaviour endFightCharBehaviour = prefabCharEndFightList.ElementAt(k).GetComponent<EndFightCharBehaviour>();
			Transform faceTransform = prefabCharEndFightList.ElementAt(k).transform.Find("Char face");

			if(warrior.life>0)
			{
				faceTransform.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
				endFightCharBehaviour.loadForWarrior(warrior, expPerWarrior);
			}else
			{
				faceTransform.GetComponent<Image>().color = new Color(0.3f,0.3f,0.3f,1f);
				endFightCharBehaviour.loadForWarrior(warrior, 0);
			}

			k++;
		}
		int i;
		// Panels beyond the team size are hidden.
		for(i= k; i < prefabCharEndFightList.Count;i++)
		{
			GameObject prefabEndFightChar = prefabCharEndFightList.ElementAt(i);
			prefabEndFightChar.SetActive(false);
		}




		// TEST_IT returns before items are added or drops are shown; types not listed below show 0
		// gold but still receive their items.
		if(DungeonModel.Instance.dungeonType == DungeonType.TEST_IT){
			goldText.text = "0";
			return;
		}else if(DungeonModel.Instance.dungeonType == DungeonType.CLASSIC)
		{
			targetGold = newGold;
			goldAudioSource.play("coins");
			PlayerService.addGold( newGold );
		}else if (DungeonModel.Instance.dungeonType == DungeonType.INFINITE)
		{
			targetGold = newGold;
			goldAudioSource.play("coins");
			PlayerService.addGold( newGold );
		}
		else if (DungeonModel.Instance.dungeonType == DungeonType.PIRATE)
		{
			targetGold = newGold;
			goldAudioSource.play("coins");
			PlayerService.addGold( newGold );
		}else{
			goldText.text = "0";
		}




		// Items go into the inventory before the drop container displays them.
		foreach (Drop drop in drops) 
		{
			InventoryService.AddNumberOfItem(drop.itemId, drop.number);
		}

		dropContainer.GetComponent<DropContainer>().loadDrops(drops, 0f,true);

	}

	public void displayHeroicKey()
	{
		heroicKey.SetActive(true);
	}
	

}
