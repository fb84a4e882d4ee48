/*
 * Tests the fight scene in two ways. Some tests run the host program with a command script against
 * a fresh data directory, then assert on its printed texts, its Errors log and the JSON save files
 * it rewrites. Others set the fight models directly in process, load FightScene through the host's
 * own scene builder, and advance Engine frames by hand. The scripted tests build on ToTheRats,
 * which is quest 0's exploration script without its ending. TwoHeroes edits team.json before any
 * fight runs. The in-process tests go through StartFight, then read heroes and monsters out of the
 * FightMain it returns.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The fight, played through the host from a new game's quest 0 (its rats), and the rules it rests on, in process.
public class FightTests
{
    /// <summary>
    /// The quit command is removed so the fight commands can be appended and run in the same host
    /// session.
    /// </summary>
    static readonly string ToTheRats = ExplorationTests.Quest0ToTheFight.Replace("quit\n", "");
    // A round: the current hero's first spell on the first monster standing, then the monsters' turns.
    static readonly string Rounds = string.Concat(Enumerable.Repeat("click SpellBehaviour#0.select\nclick MonsterInFight#0.PointerDown\nframes 300\n", 8));

    // A new game whose team is changed before quest 0: a second hero (Thorgrim at position 1), more changes by the caller.
    static string TwoHeroes(System.Action<JsonNode> change)
    {
        // A new data directory keeps each test's save files apart from the others.
        string dir = HostRun.NewDataDir();
        // A first run that only quits lets the host write its default saves, so team.json exists
        // to be edited.
        HostRun.Run(dir, "quit\n");
        string path = Path.Combine(dir, "team.json");
        JsonNode team = JsonNode.Parse(File.ReadAllText(path));
        // The clone is taken before the caller's change runs, so the second hero gets the first
        // hero's unchanged stats. With exp set to 145, only the first hero has 145.
        JsonNode second = team["warriorList"][0].DeepClone();
        second["classeId"] = 1;
        second["position"] = 1;
        team["warriorList"].AsArray().Add(second);
        // The change applies to the first hero at index 0, never to the clone that was just added.
        change(team["warriorList"][0]);
        File.WriteAllText(path, team.ToJsonString());
        return dir;
    }

    [Fact]
    public void Quest0sRatsBeatenShareTheirExpLevelUpDropTheirLootAndTheDungeonGoesOnToItsTreasure()
    {
        // Elian starts at 145 exp. The two "+10xp" texts and the saved "level":2,"exp":155 show
        // 145 + 10 = 155, which passes the 150 that TeamTests shows as level 1's ceiling.
        string dir = TwoHeroes(elian => elian["exp"] = 145);
        // After reaching the rats, the script plays one attack on the first monster and prints its
        // texts. It then plays eight rounds, prints the history, closes the win window and two
        // help windows, presses UpArrow, confirms, and prints the texts at the treasure.
        string output = HostRun.Run(dir, ToTheRats + "key LeftShift+A\nframes 5\nclick MonsterInFight#0.PointerDown\nframes 20\ntexts\n" + Rounds
            + "click HistoryPanel.loadHistory\ntexts\nclick WinWindow.finishFight\nframes 30\nclick HelpWindow.close\nclick HelpWindow.close\nwait 0.4\nkey UpArrow\nframes 60\nclick ConfirmDialog.confirm\nframes 200\ntexts\nquit\n");
        Assert.Matches("FightScene/monsterObjectList0/damageText: [0-9]+", output);
        Assert.Contains("spellLaunchText: Elian uses Sword strike:", output);
        Assert.Matches("damageTookText: Giant rat took [0-9]+ damage", output);
        Assert.Contains("prefabCharEndFightList0/level: Level 2\n", output.Replace("\r", ""));
        // The count of exactly two matches the two heroes, who each get the same share of
        // experience.
        Assert.Equal(2, Regex.Matches(output, "expText: \\+10xp").Count);
        Assert.Contains("treasureWindow/dungeonName: The rat cellar", output);
        // The saved team must show the level-up, not only the texts on screen.
        Assert.Contains("\"level\":2,\"exp\":155", File.ReadAllText(Path.Combine(dir, "team.json")));
        // quest 0's rats are worth no gold (price 10 / 20): the player's 100 and the treasure's 10
        Assert.Contains("\"gold\":110", File.ReadAllText(Path.Combine(dir, "player.json")));
        // The trailing comma makes the match hold item id 2 exactly, not an id that starts with 2.
        Assert.Contains("\"itemId\":2,", File.ReadAllText(Path.Combine(dir, "inventory.json")));
    }

    [Fact]
    public void APotionFromTheSupportSpellsHealsTheHeroAndShowsInTheHistoryAndTheNextHeroSwitchesPlacesWithHim()
    {
        string dir = TwoHeroes(elian => { });
        // The inventory is replaced with one potion only, so ItemObject#0 in the potion panel can
        // only be that potion.
        File.WriteAllText(Path.Combine(dir, "inventory.json"), "{\"itemInventoryList\":[{\"itemId\":10000,\"number\":1}]}");
        // SpellBehaviour#3 opens the potions and SpellBehaviour#4 is then played on CharInFight#1.
        // The second history print is what shows the switch of places.
        string output = HostRun.Run(dir, ToTheRats + "click SpellBehaviour#3.select\nclick ItemObject#0.OnPointerDown\nclick PotionsPanel.usePotion\nframes 5\nclick HistoryPanel.loadHistory\ntexts\nframes 300\n"
            + "click SpellBehaviour#4.select\nclick CharInFight#1.OnMouseDown\nframes 100\nclick HistoryPanel.loadHistory\ntexts\nquit\n");
        // characterObjectList2 is the same slot that Hero() reads in the in-process tests.
        Assert.Contains("FightScene/characterObjectList2/damageText: 30", output);
        Assert.Contains("historyRowPrefab(Clone)/spellLaunchText: Elian drinks Small health potion:", output);
        Assert.Contains("historyRowPrefab(Clone)/spellLaunchText: Elian switches position with Thorgrim", output);
    }

    [Fact]
    public void ASleepingPoisonedHeroSkipsHisTurnTheRatsKillHimAndTheGameOverLeadsBackToTheCampaign()
    {
        string dir = HostRun.NewDataDir();
        // Entering the campaign once makes the host write dip.json, which the next line edits.
        HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nframes 15\nquit\n");
        string dip = Path.Combine(dir, "dip.json");
        // These Replace calls need the exact default text "life":66 and an empty effect list. If
        // either is missing, the file stays unchanged and the hero fights at full health. The edit
        // gives the hero 4 life, sleep with 1 turn left, and poison of 3 damage for 3 turns.
        File.WriteAllText(dip, File.ReadAllText(dip).Replace("\"life\":66", "\"life\":4").Replace("\"effectAppliedList\":[]", "\"effectAppliedList\":["
            + "{\"effect\":{\"effectId\":10,\"name\":\"SLEEP\",\"turnDuration\":2},\"turnLeft\":1},{\"effect\":{\"effectId\":4,\"name\":\"POISON\",\"damagePerTurn\":3,\"turnDuration\":3},\"turnLeft\":3}]"));
        // This run starts from the saved campaign state with no new game. The keys lead to the
        // monster, and the first spell button is then clicked.
        string output = HostRun.Run(dir, "frames 15\nkey Return\nkey Return\nframes 10\nkey Return\nkey Return\nwait 0.4\nkey UpArrow\nframes 60\nclick MonsterModal.launchFight\nframes 90\n"
            + "click SpellBehaviour#0.select\nframes 300\nclick HistoryPanel.loadHistory\ntexts\nclick GameOverWindow.ExitDungeon\nframes 20\nquit\n");
        // The click finds no active spell button, which is how the test sees that the sleeping
        // hero cannot act.
        Assert.Contains("error: no active SpellBehaviour#0", output);
        Assert.Contains("effectDisplay(Clone)/turnText: 2", output);
        // Poison takes 3 of the 4 life points, which leaves 1 life for the rats to finish.
        Assert.Contains("spellLaunchText: Poison: Elian took 3 damage", output);
        Assert.Contains("gameOverWindow/continueText", output);
        Assert.Contains("scene CampaignScene", output);
        // Leaving through the game-over window clears the saved dungeon.
        Assert.Contains("\"dungeon\":null", File.ReadAllText(dip));
    }

    // In process: the models set as ExplorationMain.StartFight sets them, then the host's FightScene.
    static FightMain StartFight(int group, DungeonType type = DungeonType.CAMPAIGN)
    {
        // Each in-process fight starts from a fresh player, so values changed by an earlier test
        // do not carry over.
        InProcess.FreshPlayer();
        // BuildScene is private and static on Program, so it is reached by reflection. The
        // returned int is passed on as the scene loader's result.
        MethodInfo build = typeof(Program).GetMethod("BuildScene", BindingFlags.NonPublic | BindingFlags.Static);
        // From here on, Engine.LoadScene builds scenes the same way the host does.
        Engine.SceneLoader = name => (int)build.Invoke(null, new object[] { name });
        // the splash's music player, which lives through every scene
        if (MusicHelper.Instance == null) new GameObject("MusicHelper").AddComponent<MusicHelper>();
        // The quest, dungeon and team are set the way the exploration scene would set them before
        // a fight.
        DungeonModel.Instance.currentQuest = GameModel.Instance.GetQuestList().First();
        DungeonModel.Instance.dungeon = DungeonModel.Instance.currentQuest.dungeon;
        DungeonModel.Instance.dungeonType = type;
        DungeonModel.Instance.match = new OnlineMatch { matchId = 7 };
        DungeonModel.Instance.team = PlayerModel.Instance.team;
        // group is an index into the game's monster groups; for example, LoseAFight uses group 3
        // and the golem test uses group 7.
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(group);
        FightModel.Instance.fightEventType = FightEventType.NONE;
        Engine.LoadScene("FightScene");
        // Two frames let the loaded scene start. The returned FightMain is then read from
        // FightModel, so it is whatever the scene stored there.
        Frames(2);
        return FightModel.Instance.fightMain;
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    /// <summary>
    /// The hero under test is the character at index 2 of the character list.
    /// </summary>
    static CharInFight Hero(FightMain fight) { return fight.characterObjectList[2].GetComponent<CharInFight>(); }
    static MonsterInFight Monster(FightMain fight, int pos) { return fight.monsterObjectList[pos].GetComponent<MonsterInFight>(); }

    // The hero at 1 life plays his first spell on the first monster standing until the fight ends.
    internal static FightMain LoseAFight(DungeonType type)
    {
        // The fight uses monster group 3, with the dungeon type chosen by the caller.
        FightMain fight = StartFight(3, type);
        // With 1 life, the hero falls to the first hit that lands, so the fight ends in a loss.
        Hero(fight).warrior.life = 1;
        // The loop is capped at 400 passes of 10 frames each, or 4000 frames in all. It stops
        // early once fightIsOver is set, and if the cap is reached the fight is returned
        // unfinished.
        for (int i = 0; i < 400 && !fight.fightIsOver; i++)
        {
            // Clicks are only sent while the model accepts input, that is, on the hero's turn.
            if (FightModel.Instance.canInteract())
            {
                Hero(fight).spellList[0].GetComponent<SpellBehaviour>().select();
                // First throws InvalidOperationException if no active monster is alive.
                fight.monsterObjectList.Select(o => o.GetComponent<MonsterInFight>()).First(m => m.gameObject.activeSelf && m.isAlive()).PointerDown();
            }
            Frames(10);
        }
        return fight;
    }

    [Fact]
    public void AnArenaMatchLostSendsItsResultAndWhenTheCallEndsGoesBackToTheArena()
    {
        FightMain fight = LoseAFight(DungeonType.ARENA);
        // Right after the exit call, the scene is still FightScene. The asserts show that the
        // switch to ArenaScene only happens during the following frames.
        fight.gameOverWindow.GetComponent<GameOverWindow>().ExitDungeon();
        Assert.Equal("FightScene", Engine.currentScene);
        Frames(5);
        Assert.Equal("ArenaScene", Engine.currentScene);
    }

    [Fact]
    public void DamageGrowsWithACritHalvesOnAParryShrinksWithArmorAndGrowsWithTheDamageTheTargetReceives()
    {
        FightMain fight = StartFight(0);
        // Spell 0 is the first hero's sword strike, the same one the scripted test sees as "Sword
        // strike".
        Spell sword = GameModel.Instance.spellList[0];
        // The two booleans are crit and parry: the assertions show that the first one raises the
        // damage and the second one lowers it.
        int damage = DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, false);
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), true, false) > damage);
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, true) < damage);
        // An effect with 50 damage amplification is put on the target for one turn.
        Monster(fight, 0).getEffectManager().addEffect(new Effect { effectId = 90, damageReceivedAmplification = 50 }, 1);
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, false) > damage);
        // The effect list is cleared so that the armor check is compared against the base damage
        // alone.
        Monster(fight, 0).getEffectManager().effectAppliedList.Clear();
        Monster(fight, 0).monster.armor += 20;
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, false) < damage);
    }

    [Fact]
    public void TheIAHealsOnlyWhenAMonsterIsHurtAndRaisesTheHealsPriorityUnderHalfLife()
    {
        FightMain fight = StartFight(2);
        // In group 2, the monster at index 1 is the one that can heal.
        MonsterInFight shaman = Monster(fight, 1);
        Spell heal = GameModel.Instance.spellList[8];
        // At full life, the heal keeps its base priority.
        Assert.Equal(heal.priority, PriorityConditionUtils.getPriorityOfSpell(heal, shaman, fight.monsterObjectList, fight.characterObjectList));
        // A third of max life is below half, which adds 3 to the priority.
        shaman.monster.life = shaman.monster.maxLife / 3;
        Assert.Equal(heal.priority + 3, PriorityConditionUtils.getPriorityOfSpell(heal, shaman, fight.monsterObjectList, fight.characterObjectList));
    }

    [Fact]
    public void AResistanceRefusesAnEffectAndAnEffectCountsDownToItsEnd()
    {
        // The resistance list holds effect id 6, so adding effect 6 is refused.
        var effects = new EffectManager(new List<int> { 6 }, null);
        effects.addEffect(6, 1);
        // Effect id 10 is the same id the dip.json edit uses for SLEEP.
        effects.addEffect(10, 1);
        Assert.False(effects.isStunned());
        Assert.True(effects.isSleeping());
        // After one decrease the effect still shows 1 turn left; after a second decrease it is
        // removed.
        effects.decreaseTurnNumber();
        Assert.Equal(1, effects.effectAppliedList.Single().turnLeft);
        effects.decreaseTurnNumber();
        Assert.Empty(effects.effectAppliedList);
    }

    [Fact]
    public void AHeroicQuestsFightGivesEachMonsterTheHeroicEffect()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(dir, "quit\n");
        string player = Path.Combine(dir, "player.json");
        // The lazy regex moves the player to quest 1 and fills the first empty list after
        // currentQuestNumber with quest 0 at 100%. This puts the heroic launch of quest 0 within
        // reach of showPrevious.
        File.WriteAllText(player, Regex.Replace(File.ReadAllText(player), "\"currentQuestNumber\":0,(.*?)\\[\\]", "\"currentQuestNumber\":1,$1[{\"questId\":0,\"pourcentAchieved\":100}]"));
        string output = HostRun.Run(dir, "click Menus.OnButtonClick CampaignScene\nclick FlagManager.showPrevious\nclick QuestDetailWindow.launchQuestHeroic\nframes 30\n"
            + "key Return\nkey Return\nkey Return\nkey Return\nframes 20\nwait 0.4\nkey UpArrow\nframes 60\nclick TrapModal.triggerTrap\nframes 150\nclick ExplorationMain.hideTrapResult\nframes 200\n"
            + "wait 1.2\nkey RightArrow\nframes 60\nclick MonsterModal.launchFight\nframes 90\ntexts\nquit\n");
        Assert.DoesNotContain("Exception", HostRun.Errors);
        // Exactly three monster slots must show the Heroic effect.
        Assert.Equal(3, Regex.Matches(output, "monsterObjectList\\d/effectInfoContainer/effectDisplay\\(Clone\\)/effectName: Heroic").Count);
    }

    [Fact]
    public void AGolemsWarCryStrengthensItsGroupAndLeavesTheEmptyPlacesEmpty()
    {
        // group 7: two thunder golems and a rat; the places 2, 4 and 5 stay empty (an alive monster there never ends the fight)
        FightMain fight = StartFight(7);
        // The launcher is set first, as the fight would set it before a monster's spell.
        fight.launcher = Monster(fight, 0);
        // Spell 9 is launched by the first golem, with the monster list as the targets.
        IAManager.selectTargetAndLaunchSpell(Monster(fight, 0), GameModel.Instance.spellList[9], fight.monsterObjectList);
        Frames(30);
        // The monster in place 3 receives effect id 2 from the war cry.
        Assert.True(Monster(fight, 3).getEffectManager().hasEffect(2));
        // No inactive slot may hold a monster that is alive, otherwise the fight could not end.
        Assert.DoesNotContain(fight.monsterObjectList, o => !o.activeSelf && o.GetComponent<MonsterInFight>().isAlive());
    }
}
