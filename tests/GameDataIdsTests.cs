/*
 * Loads a fresh player in process and checks that the game data holds every id, index and count
 * the game code relies on. It covers quests with their themes, heroic versions and dungeon
 * features, and the class, spell, item, skill and monster tables. It also checks the English and
 * French string tables. Each test starts with InProcess.FreshPlayer, so it reads a newly created
 * GameModel and PlayerModel.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Every id that a line of code names stands in the shipped data, with the meaning the code gives it.
public class GameDataIdsTests
{
    [Fact]
    public void EachQuestFromZeroToTheLastLoadsWithAHeroicVersionAndTheQuestsUseEachDungeonFeature()
    {
        InProcess.FreshPlayer();
        var quests = GameModel.Instance.GetQuestList();
        // Quest numbers must run 0 to 69 in list order, so a quest number can also be used as its
        // index.
        Assert.Equal(Enumerable.Range(0, 70), quests.Select(q => q.number));
        foreach (Quest quest in quests)
        {
            // The theme follows from the quest number: 0–10 is theme 1, 11–29 theme 2, 30–48 theme
            // 3, 49–69 theme 4. For example, quest 29 gives 2 and quest 30 gives 3.
            Assert.Equal(quest.number <= 10 ? 1 : quest.number <= 29 ? 2 : quest.number <= 48 ? 3 : 4, quest.dungeon.theme);
            Quest heroic = GameModel.Instance.GetHeroicQuest(quest.number);
            Room treasure = heroic.dungeon.getTreasureRoom();
            // Each heroic dungeon needs a room with a group, no key and no door, more than one
            // step from the treasure room.
            Assert.Contains(heroic.dungeon.roomList, r => r.hasAGroup() && !r.hasKey && !r.hasDoor && r.getDistanceToRoom(treasure) > 1);
        }
        Assert.Equal(5, quests.Single(q => q.isManor).manorLevelList.Count);
        // The infinite dungeon quest must come after every quest of theme 1.
        Assert.True(quests.Single(q => q.isInfiniteDungeon).number > DRUtils.getNumberOfQuestPerTheme(1));
        var rooms = quests.SelectMany(q => q.dungeon.roomList).ToList();
        Func<Room, bool>[] features = { r => r.hasKey, r => r.hasDoor, r => r.trapId > 0, r => r.toggleSwitch != null,
            r => r.toggleSwitchActionLinked != null, r => r.portal != null, r => r.linkedToPortalId > 0, r => r.hasMagicDoor && r.password != null,
            r => r.signPanel != null, r => r.vase != VaseType.NONE, r => r.getNumberOfExit() == 1 && r.isEmpty() };
        // Each feature predicate must match at least one room across all the quests' dungeons, not
        // necessarily the same room.
        Assert.All(features, feature => Assert.Contains(rooms, r => feature(r)));
    }

    [Fact]
    public void ClassesSpellsGroupsItemsSkillsMonstersAndStringsHoldTheIdsTheCodeNames()
    {
        InProcess.FreshPlayer();
        GameModel game = GameModel.Instance;
        Assert.Equal(Enumerable.Range(0, 10), game.classeList.Select(c => c.classeId));
        // Classes from index 2 on must have a first talent whose id is the class id times 100 plus
        // 1, e.g. class 2 needs talent 201.
        Assert.All(game.classeList.Skip(2), c => Assert.NotNull(game.getTalentWithId(c.classeId * 100 + 1)));
        Assert.Equal("POTIONS", game.spellList.ElementAt(10).name);
        Assert.Equal(Enumerable.Range(0, 68), game.spellList.Select(s => s.spellId));
        Assert.Equal(35, game.groupList.ElementAt(35).id);
        int[] items = { 98, 99, 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 120, 75, 76, 115, 1058 };
        // Range(23, 50) covers item ids 23 to 72, Range(1001, 15) covers 1001 to 1015, and
        // Range(10000, 20) covers 10000 to 10019.
        Assert.All(items.Concat(Enumerable.Range(23, 50)).Concat(Enumerable.Range(1001, 15)).Concat(Enumerable.Range(10000, 20)), id => Assert.NotNull(game.getItem(id)));
        Assert.Equal(new[] { Place.WEAPON, Place.LEFT_HAND, Place.RING }, new[] { 35, 72, 48 }.Select(id => game.getItem(id).place));
        Assert.Contains(game.getAllItems(), i => i.isPirate && i.type == Item.TYPE_EQUIPEMENT && !i.isHeroic);
        Assert.Contains(game.getAllItems(), i => i.resetSkills);
        // For each theme 1 to 4 there must be exactly four heroic items, with level requirement
        // twice the theme: 2, 4, 6 and 8.
        Assert.All(Enumerable.Range(1, 4), theme => Assert.Equal(4, game.getAllItems().Count(i => i.isHeroic && i.lvl_req == theme * 2)));
        Assert.All(new[] { 0, 2, 4, 6, 16, 19, 21, 27, 28 }, id => Assert.Equal(SkillType.OUT_OF_FIGHT, game.skillList.ElementAt(id).type));
        Assert.Equal(new[] { "THUNDER_GOLEM", "ANT_QUEEN", "ANT_QUEEN" }, new[] { 3, 27, 35 }.Select(id => game.monsterList.ElementAt(id).name));
        Assert.Equal(Enumerable.Range(0, 36), game.monsterList.Select(m => m.monsterId));
        Assert.True(game.skillList.ElementAt(8).avoidFight && game.skillList.ElementAt(10).specialSkill == "WAR_CRY");

        // Adding the Strings component is what loads the language tables; before that, Strings.Get
        // only wraps the key.
        new GameObject("strings").AddComponent<Strings>();
        var english = Strings.GetDictionaryForTesting("English");
        // Both languages must define the same set of keys, compared after sorting.
        Assert.Equal(english.Keys.OrderBy(k => k), Strings.GetDictionaryForTesting("French").Keys.OrderBy(k => k));
        var names = game.classeList.Select(c => c.name).Concat(game.spellList.Select(s => s.name)).Concat(game.skillList.Select(s => s.name))
            .Concat(game.getAllItems().Select(i => i.name)).Concat(game.monsterList.Select(m => m.name))
            .Concat(game.GetQuestList().Select(q => "QUEST_" + q.number + "_NAME"))
            .Concat(game.effectList.Select(e => e.name)).Concat(new[] { "FOG", "FOG_DESC", "CRUMBLING_DESC", "SAND_STORM_DESC", "LifeDesc", "StrDesc", "ArmorDesc", "Life", "Mana", "Stamina" })
            .Concat(new[] { "WOODEN_SWORD_DESC", "villager_face", "witch_face", "INTRODUCTION_Q0", "INTRODUCTION_Q11", "OPEN_TREASURE", "CONFIRM_EXIT", "HEROIC_MODE", "ARENA_REWARD", "SHARE_ARENA_WIN_5", "GIANT", "FUN", "THEME_5" });
        // The key is passed as the assertion message, so a failure names the missing string.
        Assert.All(names, key => Assert.True(english.ContainsKey(key), key));
    }

    [Fact]
    public void EachItemHoldsItsOwnIdAndEachGroupPutsOneMonsterAPosition()
    {
        InProcess.FreshPlayer();
        // If the count of distinct ids equals the item count, no two items share an id.
        Assert.Equal(GameModel.Instance.getAllItems().Count, GameModel.Instance.getAllItems().Select(i => i.item_id).Distinct().Count());
        // Within each group, no two monsters may share a position.
        Assert.All(GameModel.Instance.groupList, g => Assert.Equal(g.monsterInPositionList.Count, g.monsterInPositionList.Select(m => m.pos).Distinct().Count()));
    }
}
