/*
 * Runs data consistency checks on start and logs each result. Every check returns a list of
 * problem strings. displayListOrOk prints a green OK line for an empty list, or a red header
 * followed by one line per entry. The checks cover translation keys per available language, quest
 * layouts, and missing sprites, translations or sounds for classes, monsters, traps, items,
 * spells, skills and effects. Titles go straight into the log, so they appear in the language they
 * are written in.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using Facebook.Unity;

using InControl;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestsMain : MonoBehaviour {

    // Use this for initialization
    void Start () {


		displayListOrOk ("Cles manquantes dans le fichier anglais et présentes dans le fichier français", ResourcesTests.CheckKeyNotExistingInEnglish());
		// The languages are enumerated twice, so all missing-translation reports appear before any
		// similarity report.
		foreach ( String language in ResourcesTests.getAvailableLanguages())
		{
			displayListOrOk("missing translation in "+language, ResourcesTests.missingTranslationInLanguage(language));
		}

		foreach ( String language in ResourcesTests.getAvailableLanguages())
		{
			displayListOrOk("values not similar in "+language, ResourcesTests.checkKeysNotSimilareInNewAndOld(language));
		}

		displayListOrOk ("3 défis bonus", ResourcesTests.has3ChallengeBonus());
		displayListOrOk ("Vérification pas de salles en double sur la même case", ResourcesTests.questWithDuplicateRoomAtSamePosition());
		displayListOrOk ("Vérification pas d'ES dans le json", ResourcesTests.noSecondaryEventInJson());
		displayListOrOk ("dialog non présent en anglais", ResourcesTests.dialogInQuestWithoutTranslation());
		displayListOrOk ("même nombre de clefs et portes dans les quêtes", ResourcesTests.sameNumberKeyAndDoorInQuests());
		displayListOrOk ("persos qui ont des sorts ou compétences non existant", ResourcesTests.getListOfClasseWithBadSpellOrSkill());
		displayListOrOk ("monstres qui n'ont pas d'attaque de base", ResourcesTests.getListOfMonstersWithoutBaseAttack());
		displayListOrOk ("monstres qui ont des sorts non existant", ResourcesTests.getListOfMonsterWithBadSpell());

		displayListOrOk ("sprites de pièges manquants", ResourcesTests.getListOfTrapsWithoutSprite());
		displayListOrOk ("traductions de pièges manquantes", ResourcesTests.getListOfTrapsWithoutTranslation());
		displayListOrOk ("sprites d'objets manquants", ResourcesTests.getListOfItemsWithoutSprite());
		displayListOrOk ("traductions d'objets manquantes", ResourcesTests.getListOfItemsWithoutTranslation());
		displayListOrOk ("sprites de sorts manquants", ResourcesTests.getListOfSpellsWithoutSprite());
		displayListOrOk ("traductions de sorts manquantes", ResourcesTests.getListOfSpellsWithoutTranslation());
		displayListOrOk ("sprites de compétences manquants", ResourcesTests.getListOfSkillsWithoutSprite());
		displayListOrOk ("traductions de compétences manquantes", ResourcesTests.getListOfSkillsWithoutTranslation());
		displayListOrOk ("sons de compétences manquants", ResourcesTests.getListOfSkillsWithoutSound());
		displayListOrOk ("sprites d'effets manquants", ResourcesTests.getListOfEffectsWithoutSprite());
		displayListOrOk ("traductions d'effets manquantes", ResourcesTests.getListOfEffectsWithoutTranslation());
	}

	/// <summary>
	/// Count is read without a null check, so each check must return an empty list, not null, when
	/// nothing is wrong.
	/// </summary>
	public void displayListOrOk(string titleKey, List<string> list){
		if (list.Count == 0)
		{
			// The color tags are console rich text and only render as colors where rich text is
			// enabled.
			Debug.Log ("<color=green>====== "+titleKey+" ======> OK</color>");
		}else{
			Debug.Log ("<color=red>====== "+titleKey+" ======></color>");
			foreach (String s in list)
			{
				Debug.Log (s);
			}
		}

	}
}
