/*
 * Static content checks over the localization dictionaries, the GameModel data and the Resources
 * folder. Each method scans one kind of data and returns a list of issue strings, so an empty list
 * means the check found nothing. The English dictionary is the reference language in most
 * translation checks. The data checks read GameModel.Instance, so that model must already be
 * loaded before they are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Array = System.Array;
using Random = UnityEngine.Random;

/// <summary>
/// This class is used to test the resources that are in the resources folder
/// </summary>
public class ResourcesTests
{
    public ResourcesTests()
    {
    }

    /// <summary>
    /// Returns French keys that English lacks; keys only in English are not reported here.
    /// </summary>
    public static List<string> CheckKeyNotExistingInEnglish()
    {
        Dictionary<string, string> en = Strings.GetDictionaryForTesting("English");
        Dictionary<string, string> fr = Strings.GetDictionaryForTesting("French");
        List<string> keysNotInEn = new List<string>();

        foreach (KeyValuePair<string, string> item in fr)
        {
            if (!en.ContainsKey(item.Key))
            {
                keysNotInEn.Add(item.Key);
            }
        }
        return keysNotInEn;
    }


    /// <summary>
    /// Walks the old dictionary of the language. A key absent from the new one gives "Not exist:
    /// KEY". A changed value gives "Not same: new // old", without the key. Keys added only in the
    /// new dictionary are not reported.
    /// </summary>
    public static List<string> checkKeysNotSimilareInNewAndOld(string language)
    {
        Dictionary<string, string> newDict = Strings.GetDictionaryForTesting(language);
        Dictionary<string, string> oldDict = Strings.GetDictionaryOldForTesting(language);
        List<string> keysNotSimilareInNewAndOld = new List<string>();

        foreach (var item in oldDict)
        {
            if (!newDict.ContainsKey(item.Key))
            {
                keysNotSimilareInNewAndOld.Add("Not exist: " + item.Key);
            }
            else
            {
                if (!newDict[item.Key].Equals(item.Value))
                {
                    keysNotSimilareInNewAndOld.Add("Not same: " + newDict[item.Key] + " // " + item.Value);
                }
            }
        }
        return keysNotSimilareInNewAndOld;
    }

    /// <summary>
    /// Checks each English key against the given language. A missing key is reported. A present key
    /// counts as untranslated only when its text is exactly one newline or carriage-return
    /// character, so "\r\n" or an empty string is not flagged.
    /// </summary>
    public static List<string> missingTranslationInLanguage(string language)
    {
        Dictionary<string, string> eng = Strings.GetDictionaryForTesting("English");
        Dictionary<string, string> langDict = Strings.GetDictionaryForTesting(language);
        List<string> missingTranslationInFrench = new List<string>();
        foreach (var item in eng)
        {
            if (!langDict.ContainsKey(item.Key))
            {
                missingTranslationInFrench.Add("Missing key : " + item.Key);
            }
            else
            {
                string translation = langDict[item.Key];
                if (translation.Length == 1)
                {
                    if (translation.Equals("\n") || translation.Equals("\r"))
                    {
                        missingTranslationInFrench.Add("Missing text for key : " + item.Key);
                    }
                }
            }

        }
        return missingTranslationInFrench;
    }

    /// <summary>
    /// Seven languages; English is absent because it is the reference the other checks compare
    /// against.
    /// </summary>
    public static List<string> getAvailableLanguages()
    {
        List<string> availableLanguages = new List<string>();
        availableLanguages.Add("French");
        availableLanguages.Add("German");
        availableLanguages.Add("Chinese");
        availableLanguages.Add("Japanese");
        availableLanguages.Add("Russian");
        availableLanguages.Add("Italian");
        availableLanguages.Add("Spanish");
        return availableLanguages;
    }

    /// <summary>
    /// Dialog sentence text is itself used as the translation key, so each sentence of a room's
    /// dialog and alternativeDialog is looked up in the English dictionary; a text repeated in
    /// several rooms is listed once per occurrence.
    /// </summary>
    public static List<string> dialogInQuestWithoutTranslation()
    {
        List<string> dialogWithoutTranslation = new List<string>();
        Dictionary<string, string> dict = Strings.GetDictionaryForTesting("English");
        foreach (var quest in GameModel.Instance.GetQuestList())
        {
            foreach (var room in quest.dungeon.roomList)
            {
                if (room.dialog != null)
                {

                    foreach (var Dialog in room.dialog.dialogSentenceList)
                    {
                        if (!dict.ContainsKey(Dialog.text))
                        {
                            dialogWithoutTranslation.Add(Dialog.text);
                        }

                    }

                }
                if (room.alternativeDialog != null)
                {

                    foreach (var Dialog in room.alternativeDialog.dialogSentenceList)
                    {
                        if (!dict.ContainsKey(Dialog.text))
                        {
                            dialogWithoutTranslation.Add(Dialog.text);
                        }

                    }

                }
            }
        }
        return dialogWithoutTranslation;
    }

    /// <summary>
    /// Counts rooms with a door and rooms with a key per quest; a room can count toward both
    /// totals.
    /// </summary>
    public static List<string> sameNumberKeyAndDoorInQuests()
    {
        List<string> issue = new List<string>();
        foreach (var quest in GameModel.Instance.GetQuestList())
        {
            int numberOfDoors = 0;
            int numberOfKeys = 0;
            foreach (var room in quest.dungeon.roomList)
            {
                if (room.hasADoor())
                {
                    numberOfDoors++;
                }
                if (room.hasAKey())
                {
                    numberOfKeys++;
                }
            }
            // On a mismatch, for example 2 keys and 1 door, the message names the translated quest
            // and appends every door and key coordinate so the rooms can be found on the map.
            if (numberOfKeys != numberOfDoors)
            {
                string mapCoords = string.Empty;
                foreach (var room in quest.dungeon.roomList)
                {
                    if (room.hasADoor())
                    {
                        mapCoords = mapCoords + "- door : " + room.coordsAsString();
                    }
                    if (room.hasAKey())
                    {
                        mapCoords = mapCoords + "- key : " + room.coordsAsString();
                    }
                }
                issue.Add(Strings.Get("QUEST_" + quest.number) + " has " + numberOfKeys + " keys for " + numberOfDoors + " doors " + mapCoords);
            }
        }
        return issue;
    }

    /// <summary>
    /// Every quest must have exactly three bonus challenges; two or four are both reported with the
    /// actual count.
    /// </summary>
    public static List<string> has3ChallengeBonus()
    {
        List<string> issue = new List<string>();
        foreach (var quest in GameModel.Instance.GetQuestList())
        {
            if (quest.bonusChallengeList.Count != 3)
            {
                issue.Add(Strings.Get("QUEST_" + quest.number) + " has " + quest.bonusChallengeList.Count+" bonus challenge and not 3");
            }
        }
        return issue;
    }

    /// <summary>
    /// Within one quest, a room already in the list by Room equality is reported as a duplicate,
    /// with its coordinates.
    /// </summary>
    public static List<string> questWithDuplicateRoomAtSamePosition()
    {
        List<string> issue = new List<string>();
        foreach (var quest in GameModel.Instance.GetQuestList())
        {
            List<Room> knownlist = new List<Room>();
            List<string> coordsKnown = new List<string>();
            foreach (var room in quest.dungeon.roomList)
            {
                if (knownlist.Contains(room))
                {
                    issue.Add("QUEST_" + quest.number + " have duplicate room at pos : " + room.coordsAsString());
                }
                else
                {
                    // Here Contains found no equal room, yet these coordinates were seen before;
                    // this only writes a log error and adds no issue.
                    if(coordsKnown.Contains(room.coordsAsString()))
                    {
                        Debug.LogError("equals is bad");
                    }
                    coordsKnown.Add(room.coordsAsString());
                    knownlist.Add(room);
                }
            }
        }
        return issue;
    }

    /// <summary>
    /// Any room in any quest whose secondaryEvent is set is reported, once per room.
    /// </summary>
    public static List<string> noSecondaryEventInJson()
    {
        List<string> issue = new List<string>();
        foreach (var quest in GameModel.Instance.GetQuestList())
        {
            foreach (var room in quest.dungeon.roomList)
            {
                if (room.secondaryEvent != null)
                {
                    issue.Add("QUEST_" + quest.number + " have ES not null room at pos : " + room.coordsAsString());
                }
            }
        }
        return issue;
    }



    /// <summary>
    /// Check if the spell referenced in classe doesn't overflow spell list
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfClasseWithBadSpellOrSkill()
    {
        List<string> issue = new List<string>();
        foreach (var classe in GameModel.Instance.classeList)
        {
            foreach (var spellId in classe.spellList)
            {
                // A spell id is valid only below the spell count; with 10 spells, ids 0 to 9 pass
                // and 10 is reported.
                if (GameModel.Instance.spellList.Count <= spellId)
                {
                    issue.Add(classe.name + " non existing spell : " + spellId);
                }
            }
            foreach (var skillId in classe.skillList)
            {
                if (GameModel.Instance.skillList.Count < skillId)
                {
                    issue.Add(classe.name + " non existing skill : " + skillId);
                }
            }
        }

        return issue;
    }

    /// <summary>
    /// Check if each monster that is not an obstacle has a spell without cost as base attack
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfMonstersWithoutBaseAttack()
    {
        List<string> issue = new List<string>();
        // Obstacles are skipped. Every other monster needs at least one spell without any cost to
        // count as having a base attack.
        foreach (var monster in GameModel.Instance.monsterList)
        {
            if (monster.isAnObstacle)
            {
                continue;
            }
            bool hasAValidBaseAttack = false;
            foreach (var spellId in monster.spellList)
            {
                // ElementAt throws for an id outside the spell list, so
                // getListOfMonsterWithBadSpell is the check that reports such ids.
                Spell spell = GameModel.Instance.spellList.ElementAt(spellId);
                if (!spell.hasAnyCost())
                {
                    hasAValidBaseAttack = true;
                }

            }

            if (!hasAValidBaseAttack)
            {
                issue.Add(monster.name);
            }
        }

        return issue;
    }

    /// <summary>
    /// Check if the spell referenced in monster doesn't overflow spell list
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfMonsterWithBadSpell()
    {
        List<string> issue = new List<string>();
        foreach (var monster in GameModel.Instance.monsterList)
        {
            foreach (var spellId in monster.spellList)
            {
                if (GameModel.Instance.spellList.Count <= spellId)
                {
                    issue.Add(monster.name + " non existing spell : " + spellId);
                }
            }
        }

        return issue;
    }

    /// <summary>
    /// NO_TRAP is skipped. Any other trap whose sprite path Resources.Load cannot resolve is
    /// reported by that path.
    /// </summary>
    public static List<string> getListOfTrapsWithoutSprite()
    {
        List<string> issue = new List<string>();
        foreach (var trap in GameModel.Instance.trapList)
        {
            if (trap.name.Equals("NO_TRAP"))
            {
                continue;
            }
            Sprite sprite = Resources.Load<Sprite>(trap.getSpritePath());
            if (sprite == null)
            {
                issue.Add(trap.getSpritePath());
            }
        }

        return issue;
    }

    public static List<string> getListOfTrapsWithoutTranslation()
    {
        List<string> issue = new List<string>();
        Dictionary<string, string> dict = Strings.GetDictionaryForTesting("English");
        foreach (var trap in GameModel.Instance.trapList)
        {
            if (trap.name.Equals("NO_TRAP"))
            {
                continue;
            }
            // The name and its _DESC key are checked separately, so a trap missing both appears
            // twice.
            if (!dict.ContainsKey(trap.name))
            {
                issue.Add(trap.name);
            }
            if (!dict.ContainsKey(trap.name+"_DESC"))
            {
                issue.Add(trap.name);
            }
        }

        return issue;
    }
    /// <summary>
    /// Check if an item doesn't have a problem with the sprite
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfItemsWithoutSprite()
    {
        List<string> issue = new List<string>();
        // Covers every item from getAllItems and reports the sprite name that failed to load.
        foreach (var item in GameModel.Instance.getAllItems())
        {
            Sprite sprite = Resources.Load<Sprite>(item.getSpriteName());
            if (sprite == null)
            {
                issue.Add(item.getSpriteName());
            }
        }

        return issue;
    }

    public static List<string> getListOfItemsWithoutTranslation()
    {
        List<string> issue = new List<string>();
        Dictionary<string, string> dict = Strings.GetDictionaryForTesting("English");
        foreach (var item in GameModel.Instance.getAllItems())
        {
            if (!dict.ContainsKey(item.name))
            {
                issue.Add(item.name);
            }
        }

        return issue;
    }

    /// <summary>
    /// Check if a spell don't have any sprite issue
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfSpellsWithoutSprite()
    {
        List<string> issue = new List<string>();
        // Reports each spell whose sprite name Resources.Load cannot resolve, once per spell.
        foreach (var spell in GameModel.Instance.spellList)
        {
            Sprite sprite = Resources.Load<Sprite>(spell.getSpriteName());
            if (sprite == null)
            {
                issue.Add(spell.getSpriteName());
            }
        }

        return issue;
    }

    public static List<string> getListOfSpellsWithoutTranslation()
    {
        List<string> issue = new List<string>();
        Dictionary<string, string> dict = Strings.GetDictionaryForTesting("English");
        foreach (var spell in GameModel.Instance.spellList)
        {
            if (!dict.ContainsKey(spell.name))
            {
                issue.Add(spell.name);
            }
        }

        return issue;
    }

    /// <summary>
    /// Check if a skill don't have any sprite issue
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfSkillsWithoutSprite()
    {
        List<string> issue = new List<string>();
        // Skills use getImagePath rather than a sprite name, and that path is what gets reported.
        foreach (var skill in GameModel.Instance.skillList)
        {
            Sprite sprite = Resources.Load<Sprite>(skill.getImagePath());
            if (sprite == null)
            {
                issue.Add(skill.getImagePath());
            }
        }

        return issue;
    }

    public static List<string> getListOfSkillsWithoutTranslation()
    {
        List<string> issue = new List<string>();
        Dictionary<string, string> dict = Strings.GetDictionaryForTesting("English");
        foreach (var skill in GameModel.Instance.skillList)
        {
            if (!dict.ContainsKey(skill.name))
            {
                issue.Add(skill.name);
            }
        }

        return issue;
    }

    /// <summary>
    /// Check if a non passive skill don't have any sound issue
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfSkillsWithoutSound()
    {
        List<string> issue = new List<string>();
        foreach (var skill in GameModel.Instance.skillList)
        {
            // Passive skills are exempt. Others report a null or empty sound name, or a name with
            // no clip under sounds/abilities.
            if (!skill.type.Equals(SkillType.PASSIVE))
            {
                if (skill.sound == null || skill.sound.Equals(string.Empty))
                {
                    issue.Add("No sound define for skill : " + skill.name);
                }
                else
                {
                    AudioClip sonClip = Resources.Load<AudioClip>("sounds/abilities/" + skill.sound);
                    if (sonClip == null)
                    {
                        issue.Add("Sound resource not found : " + skill.sound);
                    }
                }
            }
        }

        return issue;
    }

    /// <summary>
    /// Check if an effect don't have any sprite issue
    /// </summary>
    /// <returns></returns>
    public static List<string> getListOfEffectsWithoutSprite()
    {
        List<string> issue = new List<string>();
        foreach (var effect in GameModel.Instance.effectList)
        {
            Sprite sprite = Resources.Load<Sprite>(effect.getSpriteName());
            // NO_EFFECT is the only effect allowed to have no sprite.
            if (sprite == null && !effect.name.Equals("NO_EFFECT"))
            {
                issue.Add(effect.getSpriteName());
            }
        }

        return issue;
    }

    public static List<string> getListOfEffectsWithoutTranslation()
    {
        List<string> issue = new List<string>();
        Dictionary<string, string> dict = Strings.GetDictionaryForTesting("English");
        foreach (var effect in GameModel.Instance.effectList)
        {
            // NO_EFFECT is likewise excused from needing an English translation.
            if (!dict.ContainsKey(effect.name))
            {
                if (!effect.name.Equals("NO_EFFECT"))
                {
                    issue.Add(effect.name);
                }
            }
        }

        return issue;
    }
}
