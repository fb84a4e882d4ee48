/*
 * Keeps the list of effects active on one fighter and answers every question the fight code asks
 * about them. An effect is added, or an existing one overwritten, through addEffect, after
 * resistances and a duration talent are applied. It is worn down by decreaseTurnNumber and taken
 * off by the various remove methods. At turn start, displayAllEffectOnFighter applies damage, heal
 * and mana per turn and hands jumping effects to allies. Every method that changes the list,
 * except increaseAllDebuffDuration, ends by sending eventKey so the owner recomputes its stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EffectManager {

	/// <summary>
	/// Insertion order matters: new effects are appended, and removeBuff, removeDebuff and
	/// removeDoT strip the oldest matching entries first.
	/// </summary>
	public List<EffectApplied> effectAppliedList;
	/// <summary>
	/// Event sent by refreshStatsOfCharacter; neither constructor sets it, so the owner must assign
	/// it before the first change.
	/// </summary>
	public string refreshActionIdentifier;
    /// <summary>
    /// Effect ids this fighter cannot receive; addEffect refuses any id found here.
    /// </summary>
    public List<int> resistanceList;
	public string eventKey;
	/// <summary>
	/// Only the talent constructor sets this; when it is null the duration talent is never checked.
	/// </summary>
	private List<TalentLevel> talentList;


	public EffectManager() {
		this.effectAppliedList = new List<EffectApplied> ();
        this.resistanceList = new List<int>();
    }

    public EffectManager(List<int> resistanceList, List<TalentLevel> talentList)
    {
        this.effectAppliedList = new List<EffectApplied>();
        // Kept as passed in, so a null list reaches addEffect, which logs it and then applies the
        // effect anyway.
        this.resistanceList = resistanceList;
        this.talentList = talentList;
    }


    public void refreshStatsOfCharacter()
    {
        EventsManager.Instance.sendEvent(this.eventKey);
    }

    public void addEffect(int effectId, int effectLevel) {
		// The id is used as a position in GameModel's effect list, not matched against effectId.
		addEffect (GameModel.Instance.effectList.ElementAt (effectId), effectLevel);
	}

	public bool addEffect(Effect effect, int effectLevel) {
		// Uses the effect's own duration for the level; for buffs and debuffs turnLeft of -1 means
		// it never expires, see decreaseTurnNumber.
		return addEffect (effect, effectLevel, effect.getTurnDuration (effectLevel));
	}

    public bool addEffect(Effect effect, int effectLevel, int turnLeft) {
        if (resistanceList != null)
        {
            if (resistanceList.Contains(effect.effectId))
            {
                Debug.LogError("can't apply : " + effect.name);
                return false;
            }
        }
        else
        {
            Debug.Log("Error, resistance list null");
        }

        // si buff positif ==> +1 tour, si debuff ==> -1 tour. si lvl = 2 et pas de prise en compte du nouveau bonus il va se supprimer instanément
        if (talentList != null && TalentsUtil.doesTalentListHasSpecialTalent(this.talentList, "INCREASE_BUFF_DECREASE_DEBUFF"))
        {
            Debug.Log("Elvire has talent INCREASE_BUFF_DECREASE_DEBUFF, base effect " + effect.name + " with initial turnLeft : " + turnLeft);
            if (effect.buff && turnLeft > 0)
            {
                turnLeft++;
                Debug.Log("it's a buff, increase duration to : " + turnLeft);
            }

            // debuff can't cost 0 turn, otherwise return to 0 with an infinite loop 
            if (!effect.buff && turnLeft >= 2)
            {
                turnLeft--;
                Debug.Log("it's a defbuff, decrease duration to : " + turnLeft);
            }
        }



        // Re-applying an effect already present does not stack: level and remaining turns are
        // overwritten with the new values, even if they are lower.
        bool find = false;
		foreach (EffectApplied effectApplied in this.effectAppliedList) {
			if (effect.effectId == effectApplied.effect.effectId) {
				find = true;
				effectApplied.level = effectLevel;
				effectApplied.turnLeft = turnLeft;
			}
		}

		if (!find) {
			EffectApplied effectApplied = new EffectApplied();
			effectApplied.effect = effect;
			effectApplied.level = effectLevel;
			effectApplied.turnLeft = turnLeft;
			this.effectAppliedList.Add (effectApplied);
		}
		refreshStatsOfCharacter ();
        return true;
	}

	/// <summary>
	/// Sums the flat bonus for one stat across all applied effects, scaled by level. A non-zero
	/// base gains pl_&lt;stat&gt; times (level - 1), truncated to int. Example: base 10, pl_ 2.5,
	/// level 4 gives 10 + (int)7.5 = 17. A base of 0 is never scaled.
	/// </summary>
	public int getFlatBonusForCaract(string caract) {
		int bonusValue = 0;
		foreach (EffectApplied effectApplied in effectAppliedList) {
			Effect effect = effectApplied.effect;
			int level = effectApplied.level;
		
			foreach (PropertyInfo p in effect.getCaractList()) {
				if (p.Name == caract) {
                    int value = effect.getCaractValue(p.Name);
                    if(value != 0)
                    {
                        string valueForLevelProperty = "pl_" + p.Name;
                        // Relies on each stat property having a matching pl_ property on the
                        // effect.
                        PropertyInfo propertyForLevel = effect.GetType().GetProperty(valueForLevelProperty);
                        float valuePerLevel = float.Parse(propertyForLevel.GetValue(effect, null).ToString());
                        value = value + (int)(valuePerLevel * (level - 1));
                    }       

					bonusValue = bonusValue + value;
				}
			}
		}	
		return bonusValue;
	}

    /// <summary>
    /// Form effects are the ones removeAll keeps.
    /// </summary>
    public bool hasAFormEffectOnHim()
    {
        foreach (EffectApplied effectApplied in effectAppliedList)
        {
            if (effectApplied.effect.isFormEffect)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Clears every effect except form effects, including unremovable ones.
	/// </summary>
	public void removeAll() {
		// Removal works on a copy made with ToList, because removing from the list while
		// enumerating it would throw.
		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.isFormEffect == false).ToList();

		foreach (EffectApplied effectApplied in effectToRemoveList) {
			this.effectAppliedList.Remove (effectApplied);
		}
		refreshStatsOfCharacter ();
	}



	public void removeEffect(int effectId) {
		removeEffect (effectId, false);
	}

	/// <summary>
	/// force lets removal bypass isUnremovable; without it, unremovable entries with that id stay.
	/// </summary>
	public void removeEffect(int effectId, bool force) {
		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.effectId == effectId).ToList();

		foreach (EffectApplied effectApplied in effectToRemoveList) {
            if (effectApplied.effect.isUnremovable && !force)
            {
                continue;
            }
           
            this.effectAppliedList.Remove (effectApplied);
		}
		refreshStatsOfCharacter ();
	}

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index is always between 0 and Count
    /// - 1.
    /// </summary>
    public EffectApplied getRandomEffectOnTarget(bool isBuff)
    {
        List<EffectApplied> effectToPickList = this.effectAppliedList.Where(o => (o.effect.buff == isBuff) && !o.effect.isUnremovable).ToList();
        
        if(effectToPickList.Count == 0)
        {
            return null;
        }

        return effectToPickList.ElementAt(UnityEngine.Random.Range(0, effectToPickList.Count));
    }

	/// <summary>
	/// Removes at most number removable buffs, oldest first; zero or a negative number removes
	/// nothing but still triggers a stat refresh.
	/// </summary>
	public void removeBuff(int number) {

		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.buff == true && !o.effect.isUnremovable).ToList();

		int i = 0;
		foreach (EffectApplied effectApplied in effectToRemoveList) {
			if (i < number) {
				this.effectAppliedList.Remove (effectApplied);
				i++;
			}
		}
		refreshStatsOfCharacter ();
	}

	public void removeDebuff(int number) {
		
		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.buff == false && !o.effect.isUnremovable).ToList();
	
		int i = 0;
		foreach (EffectApplied effectApplied in effectToRemoveList) {
			if (i < number) {
                if (effectApplied.effect.isUnremovable)
                {
                    continue;
                }
				this.effectAppliedList.Remove (effectApplied);
				i++;
			}
		}
		refreshStatsOfCharacter ();
	}

	/// <summary>
	/// Only debuffs that deal damage each turn count toward number; debuffs without damage are
	/// skipped and not counted. Example: removeDoT(1) on a slow followed by a poison removes the
	/// poison.
	/// </summary>
	public void removeDoT(int number) {

		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.buff == false && !o.effect.isUnremovable).ToList();

		int i = 0;
		foreach (EffectApplied effectApplied in effectToRemoveList) {
			if (i < number) {
                if (effectApplied.effect.isUnremovable || effectApplied.effect.getDamagePerTurn(effectApplied.level) <= 0)
                {
                    continue;
                }
				this.effectAppliedList.Remove (effectApplied);
				i++;
			}
		}
		refreshStatsOfCharacter ();
	}

	

	/// <summary>
	/// Unlike removeAll, form effects that are debuffs are removed here, while unremovable ones
	/// stay.
	/// </summary>
	public void removeAllDebuff() {
		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.buff == false && !o.effect.isUnremovable).ToList();

		foreach (EffectApplied effectApplied in effectToRemoveList) {
			this.effectAppliedList.Remove (effectApplied);
		}
		refreshStatsOfCharacter ();
	}

	/// <summary>
	/// Removes every effect flagged removeOnAttack, whether buff, debuff or unremovable.
	/// </summary>
	public void removeEffectOnAttack() {
		bool check = true;
		List<EffectApplied> effectToRemoveList = this.effectAppliedList.Where (o => o.effect.removeOnAttack == check).ToList();

		foreach (EffectApplied effectApplied in effectToRemoveList) {
			this.effectAppliedList.Remove (effectApplied);
		}
		refreshStatsOfCharacter ();
	}

	/// <summary>
	/// Ticks every timed effect by one turn and drops those that reach 0; -1 marks an effect that
	/// never expires and is skipped. Example: turnLeft 1 becomes 0 and is removed, while 3 becomes
	/// 2.
	/// </summary>
	public void decreaseTurnNumber() {
		List<EffectApplied> effectAppliedToRemoveList = new List<EffectApplied>();
		foreach (EffectApplied effectApplied in effectAppliedList) {
			if(effectApplied.turnLeft != -1) {
				effectApplied.turnLeft = effectApplied.turnLeft - 1;
				if (effectApplied.turnLeft == 0) {
					effectAppliedToRemoveList.Add (effectApplied);
				}
			}
		}

		// Removal is deferred to this second loop, since the first is still enumerating
		// effectAppliedList.
		foreach (EffectApplied effectAppliedToRemove in effectAppliedToRemoveList) {
			effectAppliedList.Remove (effectAppliedToRemove);
		}
		refreshStatsOfCharacter ();
	}

	/// <summary>
	/// Runs the start-of-turn effects on the fighter: each damaging effect gets its own hit
	/// animation, then all heals and mana regen are summed and played once each. delay grows by one
	/// per animation so they play one after another.
	/// </summary>
	public void displayAllEffectOnFighter(Fighter fighter) {
		Debug.Log ("display effects on char begin of the turn");

		float delay = 0;

		int healValue = 0;
		int manaRegenValue = 0;
		List <EffectApplied> moveToAnotherCharEffectList = new List <EffectApplied> ();
		foreach (EffectApplied effectApplied in effectAppliedList) {

			if (effectApplied.getDamagePerTurn () > 0) {

                FightModel.Instance.historyTurnList.Add(new FightHistoryTurn(fighter, effectApplied));

                fighter.prepareDisplayDamageAndEffect (effectApplied.getDamagePerTurn (), false, false, effectApplied.effect.effectId, effectApplied.level, true, delay);
				fighter.getHittedWithDelay (DamageType.MAGICAL, delay);
				delay++;
				

					int totalDamage = effectApplied.getDamagePerTurn ();
					// Adds the number of other damage-over-time effects on the fighter, not the
					// field's value. Example: 5 damage per turn with three DoTs active deals 5 + 2
					// = 7.
					if (effectApplied.effect.damageIncreasedForOtherDoT > 0) {
						totalDamage = totalDamage + ((fighter.getEffectManager().getNumberOfEffectWithDoT () - 1));
					}

				fighter.getFighter ().life = fighter.getFighter().life - totalDamage;
				// On death, life is clamped to 0 and the method returns at once, so jumps, heals,
				// mana regen and the slider refresh are skipped for this turn.
				if (fighter.getFighter().life <= 0) {
					fighter.getFighter ().life = 0;
					Debug.Log ("die by effect");
					fighter.dieInDelay (1f);
					fighter.hideSpells ();
                    FightModel.Instance.fightMain.forceNextTurnWithDelay(2f);
					return;
				}
                FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(fighter);

            }

            // Jumping effects are only collected here and moved after the loop, so
            // effectAppliedList is not changed while it is enumerated.
            if(effectApplied.effect.switchToAnotherChar)
            {
                moveToAnotherCharEffectList.Add(effectApplied);
            }

			healValue = healValue + effectApplied.getHealPerTurn ();
			manaRegenValue = manaRegenValue + effectApplied.getManaRegenPerTurn ();
		}
		applyJumpOnEffects (fighter, moveToAnotherCharEffectList);

		if (healValue > 0) {
			fighter.playHealAnimationAfterDelay (delay, HealType.HEAL, healValue);
			fighter.getFighter ().getHealed (healValue);
			delay++;
            FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(fighter);
        }

		if (manaRegenValue > 0) {
			fighter.playHealAnimationAfterDelay (delay, HealType.MANA_REGEN, manaRegenValue);
			fighter.getFighter ().regenMana (manaRegenValue);
			delay++;
            FightModel.Instance.fightMain.infoFighter.GetComponent<InfoFighter>().loadForFighter(fighter);
        }

		fighter.refreshSliders ();
	}

    /// <summary>
    /// Moves each jumping effect to a random living fighter on the same side that does not already
    /// carry it. The target gets one turn less: turnLeft 3 arrives as 2. If that leaves no turns
    /// the effect is simply removed. Without any candidate the effect stays on this fighter.
    /// </summary>
    public void applyJumpOnEffects(Fighter fighter, List <EffectApplied> moveToAnotherCharEffectList)
    {
        foreach(EffectApplied effectApplied in moveToAnotherCharEffectList)
        {
            List <GameObject> listGameObjectPossible = new List<GameObject>();
            if (fighter.isAMonster())
            {
                foreach (GameObject monsterFigther in FightModel.Instance.fightMain.monsterObjectList)
                {
                    if (monsterFigther.GetComponent<Fighter>().isAlive() && monsterFigther.GetComponent<Fighter>() != fighter)
                    {
                        listGameObjectPossible.Add(monsterFigther);
                    }
                }

            }
            else
            {
                foreach (GameObject warriorFigther in FightModel.Instance.fightMain.characterObjectList)
                {

                    if (warriorFigther.GetComponent<Fighter>().isAlive() && warriorFigther.GetComponent<Fighter>() != fighter)
                    {
                        listGameObjectPossible.Add(warriorFigther);
                    }
                }
            }
            

            List<GameObject> listToAttack = new List<GameObject>();
            foreach (GameObject gameObj in listGameObjectPossible)
            {
                if (!gameObj.GetComponent<Fighter>().getEffectManager().hasEffect(effectApplied.effect.effectId))
                {
                    listToAttack.Add(gameObj);
                }
            }
            if(listToAttack.Count > 0)
            {
                GameObject targetGameObjectForJump = listToAttack.ElementAt(UnityEngine.Random.Range(0, listToAttack.Count));
                Debug.Log("move on " + targetGameObjectForJump.GetComponent<Fighter>().position);
                if (effectApplied.turnLeft - 1 > 0)
                {
                    // Goes through the target's own addEffect, so its resistances and duration
                    // talent apply. If it resists, the effect is still taken off here.
                    targetGameObjectForJump.GetComponent<Fighter>().getEffectManager().addEffect(effectApplied.effect, effectApplied.level, effectApplied.turnLeft - 1);
                }
                effectAppliedList.Remove(effectApplied);
            }
            else
            {
                Debug.Log("no target to move effect: " + effectApplied.effect.name);
            }
            
        }

    }

	/// <summary>
	/// Counts the effects for which displayAllEffectOnFighter plays something: damage, heal or mana
	/// regen greater than zero.
	/// </summary>
	public int getNumberOfEffectWhichNeedAnimations() {
		int result = 0;
		foreach (EffectApplied effectApplied in effectAppliedList) {
			if (effectApplied.getDamagePerTurn () > 0 || effectApplied.getHealPerTurn () > 0 || effectApplied.getManaRegenPerTurn () > 0) {
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Counts damage-over-time effects; this count, minus the current effect, feeds the damage
	/// bonus in displayAllEffectOnFighter.
	/// </summary>
	public int getNumberOfEffectWithDoT() {
		int result = 0;
		foreach (EffectApplied effectApplied in effectAppliedList) {
			if (effectApplied.getDamagePerTurn () > 0) {
				result++;
			}
		}
		return result;
	}

	public int getNumberOfDebuff() {
		int result = 0;
		foreach (EffectApplied effectApplied in effectAppliedList) {
			if (effectApplied.effect.buff == false) {
				result++;
			}
		}
		return result;
	}

	public bool hasEffect(int effectId) {
		foreach (EffectApplied e in this.effectAppliedList) {
			if (e.effect.effectId == effectId) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first stun or sleep effect in list order, or null when the fighter may act.
	/// </summary>
	public EffectApplied getEffectWhichBlocksTurn() {
		foreach (EffectApplied e in this.effectAppliedList) {
			if (e.effect.isStunned() || e.effect.isSleep()) {
				return e;
			}
		}
		return null;
	}

    public bool isEnraged()
    {
        foreach (EffectApplied e in this.effectAppliedList)
        {
            if (e.effect.isEnraged)
            {
                return true;
            }
        }
        return false;
    }

    public bool isStunned()
    {
        foreach (EffectApplied e in this.effectAppliedList)
        {
            if (e.effect.isStunned())
            {
                return true;
            }
        }
        return false;
    }

    public bool isSleeping()
    {
        foreach (EffectApplied e in this.effectAppliedList)
        {
            if (e.effect.isSleep())
            {
                return true;
            }
        }
        return false;
    }

    public bool isSilenced()
    {
        foreach (EffectApplied e in this.effectAppliedList)
        {
            if (e.effect.isSilenced())
            {
                return true;
            }
        }
        return false;
    }

    public bool isTracked()
    {
        foreach (EffectApplied e in this.effectAppliedList)
        {
            if (e.effect.isTracked())
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Sums each effect's level-scaled bonus; no cap or floor is applied here.
	/// </summary>
	public int getDamageDealtAmplification() {
		int result = 0;
		foreach (EffectApplied e in this.effectAppliedList) {
			result = result + e.effect.getDamageDealtAmplificiation (e.level);
		}
		return result;
	}

	public int getDamageReceivedAmplification() {
		int result = 0;
		foreach (EffectApplied e in this.effectAppliedList) {
			result = result + e.effect.getDamageReceivedAmplification (e.level);
		}
		return result;
	}

	public int getVampirismValue() {
		int result = 0;
		foreach (EffectApplied e in this.effectAppliedList) {
			result = result + e.getVampirismValue();
		}
		return result;
	}

	public bool isInDefendPosition() {
		foreach (EffectApplied e in this.effectAppliedList) {
			// Matches only effect id 32.
			if (e.effect.effectId == 32) {
				return true;
			}
		}
		return false;
	}

    public bool hasSomethingToRemoveCostOfNextAttack()
    {
        return !(getEffectWhichRemoveCostOfNextAttack() == null);
    }

    /// <summary>
    /// Returns the first effect flagged removeCostOnNextAttack in list order, or null.
    /// </summary>
    public Effect getEffectWhichRemoveCostOfNextAttack()
    {
        foreach (EffectApplied e in this.effectAppliedList)
        {
            if (e.effect.removeCostOnNextAttack) 
            {
                return e.effect;
            }
        }
        return null;
    }

	/// <summary>
	/// Adds one turn to timed debuffs only; never-expiring debuffs at -1 are skipped. No stat
	/// refresh is sent, since levels and values do not change.
	/// </summary>
	public void increaseAllDebuffDuration() {
		foreach (EffectApplied effectApplied in effectAppliedList) {
			if (effectApplied.turnLeft >= 1 && !effectApplied.effect.buff) {
				effectApplied.turnLeft++;
			}
		}
	}

	/// <summary>
	/// Plain sum of every effect's reflection value, with no cap applied.
	/// </summary>
	public int getDamageReflectionPourcent() {
		int result = 0;
		foreach (EffectApplied effectApplied in effectAppliedList) {
			result = result + effectApplied.getDamageReflection ();
		}
		return result;
	}
}
