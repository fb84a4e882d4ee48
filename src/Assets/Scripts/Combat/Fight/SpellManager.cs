/*
 * Resolves one cast of a spell. The cost is paid and cast-time mana regen and on-cast effects are
 * applied. Then each fighter in allFighterList is processed in turn, and its outcome is appended
 * to the caller's result lists and to a FightHistoryTurn that is stored in FightModel at the end.
 * One spell id instead swaps the launcher with its first target, records a HistorySwitchPosition
 * and ends the turn at once. Damaging hits go through DamageCalculator, parry return, reflection
 * and launcher heals; zero-damage casts may heal instead.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class SpellManager  {


	public static void ApplySpell(Spell spell, Fighter launcher, List<Fighter> allFighterList, List<int> targetList, List<int> damageResultList, List<bool> critResultList, List<bool> paradeResultList, List<bool> effectAppliedList)
	{
		ObjectWithCaract caster = launcher.getFighter();

		// The cost is settled before any target is processed; payCostOfSpell can waive it when the
		// launcher holds a cost-removing effect, and refreshSliders then shows the new values.
		payCostOfSpell(spell,launcher);


		launcher.refreshSliders();

		int manaRegenWhenSpell = TalentsUtil.getManaRegenWhenCastSpell(caster.talentLevelList, spell.spellId);

		if(manaRegenWhenSpell> 0)	
		{
			launcher.getFighter().regenMana(manaRegenWhenSpell);
			launcher.playHealAnimation(HealType.MANA_REGEN,manaRegenWhenSpell);
		}

		checkIfNeedToAddEffectOnCast(spell,launcher);


		// This single history turn collects every per-target result of the cast and is added to
		// FightModel only after the loop.
		FightHistoryTurn historyTurn = new FightHistoryTurn(launcher, spell);

		// Special case -> switch position
		if(spell.spellId == 41)
		{
			CharInFight charInFightLauncher = (CharInFight) launcher;


			//switch position with the first target. (Should not have more than one target when switch position)
			int targetPosition = targetList.ElementAt(0); 
			int launcherPosition = launcher.position; 
			Debug.Log("switch position between "+launcherPosition+" and "+targetPosition);

			HelpService.setHelpAsRead("tutoSwitchInFight");

			FightMain fightMain = FightModel.Instance.fightMain;
			// Warrior of the target
			// CharInFight of the target
			CharInFight charInFightTarget= fightMain.characterObjectList.ElementAt(targetPosition).GetComponent<CharInFight>();
			// The target's warrior is read before loadWithWarrior overwrites that slot; without it
			// both slots would end up holding the launcher's warrior.
			Warrior warriorTarget = charInFightTarget.warrior;

			// Switch in Team
			DungeonModel.Instance.team.switchPositionsBetween(targetPosition,launcherPosition);

			// Switch in fight, we need to store "hasPlayedThisTurn" value cause the sprite of the target is launched after the switch
			bool targetHasPlayed = charInFightTarget.hasPlayedThisTurn;
			bool launcherHasPlayed = charInFightLauncher.hasPlayedThisTurn;
			
			fightMain.characterObjectList.ElementAt(targetPosition).GetComponent<CharInFight>().loadWithWarrior(charInFightLauncher.warrior);
			fightMain.characterObjectList.ElementAt(targetPosition).GetComponent<CharInFight>().hasPlayedThisTurn = launcherHasPlayed;

			fightMain.characterObjectList.ElementAt(launcherPosition).GetComponent<CharInFight>().loadWithWarrior(warriorTarget);
			fightMain.characterObjectList.ElementAt(launcherPosition).GetComponent<CharInFight>().hasPlayedThisTurn = targetHasPlayed;

			HistorySwitchPosition switchHist = new HistorySwitchPosition(charInFightLauncher, charInFightTarget);
			switchHist.spell = spell;
			FightModel.Instance.historyTurnList.Add(switchHist);
			fightMain.refreshTurnList();
			// The switch returns here, so no damage, no FightHistoryTurn and no entries in the
			// result lists are produced for it.
			fightMain.nextTurn(2,true);
			return;
		}
		
		foreach (Fighter target in allFighterList) 
		{

			ObjectWithCaract ennemy = target.getFighter();

			// Fighters with no character object are skipped and add nothing to any list, so
			// result-list indices need not match allFighterList.
			if(ennemy == null)
				continue;


			// Special case -> Reinforcment
			if(spell.isReinforcement )
			{
				// Reinforcement adds only a history entry for this fighter; the crit, parry,
				// damage and effect lists get nothing.
				int debugCurrentEnnemyPos = target.getId();
				historyTurn.historyDamageResultList.Add(new HistoryInvocationResult(debugCurrentEnnemyPos));
				continue;
			}



			// Special case -> Ressurection
			if(spell.isResurrection )
			{
				int debugCurrentEnnemyPos = target.getId();

				// The target's current life is stored with its id in the resurrection history
				// entry; no result list is touched.
				int previousLife = target.getFighter().life;
				historyTurn.historyDamageResultList.Add(new HistoryResurectionResult(debugCurrentEnnemyPos, previousLife));

				continue;
			}




			// Some bonus talents can modify this spell critChance
			bool isCrit = false;

			bool isParade = false;

			// Crit and parry are rolled only once the player's quest number is above 1; before
			// that both stay false. The same flag later blocks sub-100% effects on non-monster
			// targets.
			bool doesMonsterCanParry = PlayerModel.Instance.player.currentQuestNumber > 1;

			if(doesMonsterCanParry)
			{
				if(TalentsUtil.doesWarriorHasAutoCritOnTarget(launcher.getFighter(), target, spell.spellId))
				{
					isCrit = true;
				}else
				{
					int critDice = UnityEngine.Random.Range(1,100);
					
					// The dice is an integer from 1 to 99. Example: crit 10, multiplier 2 and
					// bonus 5 give 25, so dice 1 to 25 crit.
					isCrit = critDice <= caster.crit * spell.getCritChanceMultiplicator(caster) + spell.getCritChanceBonus(caster);
				}




				// A parry is rolled only for a non-crit hit on a target not blocked this turn with
				// a spell that does not ignore parry, so one hit is never both.
				if(!isCrit && !target.isBlockedForThisTurn() && !spell.ignoreParry)
				{
					int paradeDice = UnityEngine.Random.Range(1,100);

				
					if(paradeDice <= ennemy.parade )
					{
						Debug.Log("parade - random success "+paradeDice+" sur "+caster);
						isParade = true;
					}else
					{
						isParade = false;
					}
				}
			}

			// These two lists get one entry per processed fighter, in loop order.
			critResultList.Add(isCrit);
			paradeResultList.Add(isParade);

			int damage = DamageCalculator.getDamage(spell, launcher, target, isCrit, isParade);


			// DamageCalculator returns 0 only for a zero base, so this branch is a hit of at least
			// 1 and the else branch handles non-damaging spells.
			if (damage > 0) 
			{


				int damageReturned = 0;
				if(isParade)
				{

					if(TalentsUtil.doesWarriorHasSpecialTalent(target.getFighter(), "DAMAGE_RETURN_WHEN_PARRY"))
					{
						damageReturned = TalentsUtil.getBonusValueOfSpecialTalent(target.getFighter(), "DAMAGE_RETURN_WHEN_PARRY");

						// Example: a 20% talent on 30 damage returns (20 * 30) / 100 = 6 to the
						// launcher.
						damageReturned = (damageReturned * damage) / 100;

						if(damageReturned<0)
						{
							damageReturned = 1;
						}
						
					}
				}




				int percentDamageReflect = target.getEffectManager().getDamageReflectionPourcent();

				if(percentDamageReflect > 0)
				{
					// Example: 15% reflection on 30 damage gives 450 / 100 = 4, raised to at least
					// 1.
					int valueDamageReflect = ( damage * percentDamageReflect ) / 100;

					Debug.Log("damage reflection : "+percentDamageReflect+"% on "+damage+" dmg = "+valueDamageReflect);

					if(valueDamageReflect<1){
						valueDamageReflect = 1;
					}

					// A 1-damage hit keeps its full damage on the target, while the launcher still
					// takes the reflected 1.
					if(damage > 1)
					{
						damage -= valueDamageReflect;
					}
					// Reflection sets the returned amount, replacing any parry return computed
					// above.
					damageReturned = valueDamageReflect;
					
				}


				// The launcher takes the returned damage before the target is damaged, and its
				// death is scheduled 1.5 seconds later if that kills it.
				if(damageReturned >= 1)
				{
					Debug.Log("damageReturned = "+damageReturned);
					launcher.getFighter().getDamaged(damageReturned);
					launcher.damageText.displayDamage(damageReturned, false,false);
					launcher.reloadLifeSlider();

					if (!launcher.isAlive()) {
						launcher.dieInDelay(1.5f);
						
					}
				}





				
				ennemy.getDamaged (damage);



				// The launcher's heal sums vampirism, a crit talent and kill rewards, and it is
				// applied once and only while the launcher is below max life.
				int additionalHeal = 0;


				additionalHeal += launcher.getEffectManager().getVampirismValue();


				if(isCrit && TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "HEAL_ON_CRIT"))
				{
					additionalHeal +=  TalentsUtil.getBonusValueOfSpecialTalent(launcher.getFighter(), "HEAL_ON_CRIT");
				}

				if (ennemy.life <= 0)
				{
					ennemy.life = 0;


					if (launcher.hasHealOnKill ()) {
						// Example: killing an enemy with 95 max life adds 9.
						additionalHeal += ennemy.maxLife/10;
						Debug.Log("HEAL ON DEATH : "+additionalHeal);
					}

					if(launcher.hasHealOnMumifiedEffect()
					   && target.getEffectManager().hasEffect(43))
					{
						// Unlike the kill bonus, this one is a tenth of the launcher's own max
						// life, with a minimum of 1.
						int heal = launcher.getFighter().maxLife/10;
						if(heal < 1){
							heal = 1;
						}
						additionalHeal+= heal;
						Debug.Log("HEAL ON MUMIFIED EFFECT : "+additionalHeal);
					}



					int chanceOnKill = launcher.getChanceToHaveEffectOnKill();
					if(chanceOnKill>0)
					{

						// The kill effect is added to the launcher when a 1 to 99 dice is at or
						// below the chance.
						int dice = UnityEngine.Random.Range(1,100);
						Debug.Log("HAS AN EFFECT ON KILL (chance :"+chanceOnKill+"%) dice : "+dice);
						if(dice <= chanceOnKill)
						{
							launcher.getEffectManager().addEffect(launcher.getEffectOnKill(),launcher.getEffectLevelOnKill());
							launcher.prepareDisplayDamageAndEffect(0 ,false ,false, launcher.getEffectOnKill(), launcher.getEffectLevelOnKill() ,true, 0.5f);
						}
					}




				}

				if(additionalHeal > 0 && launcher.getFighter().life < launcher.getFighter().maxLife)
				{

					launcher.getFighter().getHealed(additionalHeal);
					launcher.playHealAnimation(HealType.HEAL,additionalHeal);
				}

			} else {

				// special case -> hind of duty -> heal if it's an heal spell
				if(spell.spellId == 8 && TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "BUFF_HEAL"))
				{
					// The heal is a percentage of the target's max life, divided as integers
					// before Math.Round: 95 life at 10% heals 9. It does not change the recorded
					// damage.
					int healValue = TalentsUtil.getBonusValueOfSpecialTalent(launcher.getFighter(), "BUFF_HEAL");



					int healAmount = (int)Math.Round((double)((target.getFighter().maxLife * healValue )/ 100));


					if(healAmount > 0 && target.getFighter().life < target.getFighter().maxLife)
					{
						
						target.getFighter().getHealed( healAmount );
						
						target.reloadLifeSlider();
					}
				}



				// heal ennemy, need '0' here
				int healValuePourcent = spell.getHealInPourcent(launcher.getFighter());
				//heal in pourcent only
				if(healValuePourcent>0)
				{
					// Example: 200 max life at 15% heals 30, and the damage recorded for this
					// fighter becomes -30.
					int healAmount = (target.getFighter().maxLife * healValuePourcent ) / 100 ;
					damage = -healAmount;
					Debug.Log("heal "+healAmount+" on target : "+target.position+"("+target.getFaceName()+") life before : "+target.getFighter().life);

					target.getFighter().getHealed( healAmount );
					
					Debug.Log("life after : "+target.getFighter().life);
				}

			}


			if(spell.spellId == 67 && TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "INCREASE_EFFECT_DURATION") )
			{
				target.getEffectManager().increaseAllDebuffDuration();
			}

			// The value is 0 for spells that neither damage nor heal by percentage, and negative
			// for percentage heals.
			damageResultList.Add(damage);




			// mana burn
			int manaBurn = spell.getManaBurst(launcher.getFighter());

			if(manaBurn>0)
			{
				target.getFighter().burnMana(manaBurn);
			}


			int staminaBurn = spell.getStaminaBurst(launcher.getFighter());

			if(staminaBurn>0)
			{
				target.getFighter().burnStamina(staminaBurn);
			}


			Effect effectToSave = null;
			int effectId = spell.getEffectId(launcher.getFighter());
			if(effectId > 0)
			{
				int percentEffect = UnityEngine.Random.Range(1,100);

				// Monster is only monster with less than... can't got it
				if(!doesMonsterCanParry && spell.getEffectPourcent(launcher.getFighter())<100 && !target.isAMonster())
				{
					// A roll of 100 can never be at or below a percentage under 100, so before the
					// quest threshold such effects never land on non-monster targets.
					percentEffect = 100;
				}

				if(percentEffect <= spell.getEffectPourcent(launcher.getFighter())){


					// effectToSave only goes into the history entry; the effect is not added to
					// the target in this method.
					effectToSave = GameModel.Instance.effectList.ElementAt(effectId);
					effectAppliedList.Add(true);
				}else{
					effectAppliedList.Add(false);
				}



			}else
			{
				effectAppliedList.Add(false);
			}


			if(spell.spellId == 8 && TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "DEBUFF_CLEANSE"))
			{
				target.getEffectManager().removeDebuff(1);
			}

			bool hasSilenceRemoveOneBuff = spell.spellId == 9 && TalentsUtil.doesWarriorHasSpecialTalent(launcher.getFighter(), "SILENCE_REMOVE_ONE_BUFF");
			if(hasSilenceRemoveOneBuff || spell.removeOneBuff)
			{
				// The dice runs from 0 to 99; with the silence talent one buff is removed whatever
				// it shows.
				int diceRemoveABuff = UnityEngine.Random.Range(0,100);
				if(hasSilenceRemoveOneBuff || diceRemoveABuff<=spell.chanceToRemoveABuff)
				{
					target.getEffectManager().removeBuff(1);
				}
			}


		if(spell.chanceToStealABuff > 0 ) 
		{
				int diceStealABuff = UnityEngine.Random.Range(0,100);
				Debug.Log("chance to steal a buff : "+spell.chanceToStealABuff+"dice : "+diceStealABuff);
				// On success a random effect from getRandomEffectOnTarget(true) leaves the target
				// and is given to the launcher with the same level and turns left.
				if( diceStealABuff <= spell.chanceToStealABuff) 
				{

					EffectApplied effectApplied = target.getEffectManager().getRandomEffectOnTarget(true);
					if(effectApplied != null)
					{
						target.getEffectManager().removeEffect(effectApplied.effect.effectId);

						launcher.getEffectManager().addEffect(effectApplied.effect, effectApplied.level, effectApplied.turnLeft);
					}

				}
			}

			// Each processed fighter gets one history entry with its final damage, crit, parry and
			// the rolled effect.
			historyTurn.historyDamageResultList.Add(new HistoryDamageResult(target, damage, isCrit, isParade, effectToSave));


		}

		FightModel.Instance.historyTurnList.Add(historyTurn);
	}


	/// <summary>
	/// A cost-removing effect with id 34 is removed and waives the cost, id 50 waives it and stays,
	/// and any other id or no effect leads to the normal payment.
	/// </summary>
	public static void payCostOfSpell(Spell spell, Fighter launcher)
	{

		Effect effectWhichRemoveCostOfNextAttack = launcher.getEffectManager().getEffectWhichRemoveCostOfNextAttack();	



		if(effectWhichRemoveCostOfNextAttack!= null) {

		switch (effectWhichRemoveCostOfNextAttack.effectId)
		{
		case 34 :
			Debug.Log("INSPIRATION, remove the effect");
			launcher.getEffectManager().removeEffect(effectWhichRemoveCostOfNextAttack.effectId, true);
			return;
		case 50:			
			Debug.Log("TRANSE, don't remove the effect");
			return;
		}

		}

		launcher.getFighter().payCostOfSpell(spell);
	}

	/// <summary>
	/// Two independent rolls: the spell's own on-cast effect and a talent on-cast effect for this
	/// spell id. Each is added to the launcher when a 0 to 99 dice is at or below its percentage.
	/// </summary>
	public static void checkIfNeedToAddEffectOnCast(Spell spell, Fighter launcher)
	{
		if(spell.effectOnCast > 0 && (UnityEngine.Random.Range(0,100) <= spell.getEffectOnCastPourcent(launcher.getFighter()) )) 
		{
			launcher.getEffectManager().addEffect(spell.effectOnCast, spell.getEffectLevel(launcher.getFighter()));
		}


		int effectOnCast = TalentsUtil.getEffectOnCastForSpell(launcher.getFighter(), spell.spellId);
		if(effectOnCast > 0)
		{
			int pourcentEffectOnCast = TalentsUtil.getEffectOnCastPourcentChanceForSpell(launcher.getFighter(),spell.spellId);
			if(UnityEngine.Random.Range(0,100) <= pourcentEffectOnCast) 
			{
				launcher.getEffectManager().addEffect(effectOnCast, TalentsUtil.getEffectLevelOnCastForSpell(launcher.getFighter(),spell.spellId));
			}
		}

	}
}
