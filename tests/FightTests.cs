using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// The fight, started as ExplorationMain.StartFight does (the models set, then the host's FightScene), in process: the
// monster room of quest 0 cannot be reached through exploration yet.
public class FightTests
{
    static FightMain StartFight(int group, FightEventType fightEvent = FightEventType.NONE, DungeonType type = DungeonType.CAMPAIGN)
    {
        MethodInfo build = typeof(Program).GetMethod("BuildScene", BindingFlags.NonPublic | BindingFlags.Static);
        Engine.SceneLoader = name => (int)build.Invoke(null, new object[] { name });
        // the splash's music player, which lives through every scene
        if (MusicHelper.Instance == null) new GameObject("MusicHelper").AddComponent<MusicHelper>();
        DungeonModel.Instance.currentQuest = GameModel.Instance.GetQuestList().First();
        DungeonModel.Instance.dungeon = DungeonModel.Instance.currentQuest.dungeon;
        DungeonModel.Instance.dungeonType = type;
        DungeonModel.Instance.match = new OnlineMatch { matchId = 7 };
        DungeonModel.Instance.team = PlayerModel.Instance.team;
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(group);
        FightModel.Instance.fightEventType = fightEvent;
        Engine.LoadScene("FightScene");
        Frames(2);
        return FightModel.Instance.fightMain;
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    // Each hero's turn: its first spell on the first monster standing, until the fight ends.
    static void PlayToTheEnd(FightMain fight)
    {
        for (int i = 0; i < 400 && !fight.fightIsOver; i++)
        {
            if (FightModel.Instance.canInteract())
            {
                ((CharInFight)fight.launcher).spellList[0].GetComponent<SpellBehaviour>().select();
                fight.monsterObjectList.Select(o => o.GetComponent<MonsterInFight>()).First(m => m.gameObject.activeSelf && m.isAlive()).PointerDown();
            }
            Frames(10);
        }
    }

    [Fact]
    public void AFightWonGivesGoldAndExpSavesTheTeamAndGoesBackToExploration()
    {
        string dir = InProcess.FreshPlayer();
        Warrior hero = PlayerModel.Instance.team.warriorList.Single();
        hero.winExp(hero.getExpForNextLevel() - 1);
        FightMain fight = StartFight(0);
        PlayToTheEnd(fight);
        Assert.True(fight.winWindow.gameObject.activeSelf);
        Assert.Equal(100 + 2 * (GameModel.Instance.monsterList[0].price / 20), PlayerModel.Instance.player.gold);
        Assert.Equal(2, hero.level);
        fight.winWindow.finishFight();
        Frames(3);
        Assert.Equal("ExplorationScene", Engine.currentScene);
        Assert.Contains("\"exp\":" + hero.exp, File.ReadAllText(Path.Combine(dir, "team.json")));
    }

    [Fact]
    public void AFightLostShowsTheGameOverWindowAndLeadsBackToTheCampaign()
    {
        FightMain fight = LoseAFight(DungeonType.CAMPAIGN);
        Assert.True(fight.gameOverWindow.activeSelf);
        Assert.False(fight.winWindow.gameObject.activeSelf);
        fight.gameOverWindow.GetComponent<GameOverWindow>().ExitDungeon();
        Frames(3);
        Assert.Equal("CampaignScene", Engine.currentScene);
        Assert.Equal(PlayerModel.Instance.team.warriorList.Single().maxLife, PlayerModel.Instance.team.warriorList.Single().life);
    }

    internal static FightMain LoseAFight(DungeonType type)
    {
        InProcess.FreshPlayer();
        PlayerModel.Instance.team.warriorList.Single().life = 1;
        FightMain fight = StartFight(3, FightEventType.NONE, type);
        PlayToTheEnd(fight);
        return fight;
    }

    [Fact]
    public void AnArenaMatchLostSendsItsResultAndWhenTheCallEndsGoesBackToTheArena()
    {
        FightMain fight = LoseAFight(DungeonType.ARENA);
        fight.gameOverWindow.GetComponent<GameOverWindow>().ExitDungeon();
        Assert.Equal("FightScene", Engine.currentScene);
        Frames(5);
        Assert.Equal("ArenaScene", Engine.currentScene);
    }

    static CharInFight Hero(FightMain fight) { return fight.characterObjectList[2].GetComponent<CharInFight>(); }
    static MonsterInFight Monster(FightMain fight, int pos) { return fight.monsterObjectList[pos].GetComponent<MonsterInFight>(); }
    static void UntilTheHerosTurn(FightMain fight) { for (int i = 0; i < 60 && (!FightModel.Instance.canInteract() || fight.selectedSpell != null); i++) Frames(5); }

    [Fact]
    public void TheSpellKeyPicksTheHerosSpellAndAClickOnAMonsterHitsIt()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(0);
        Engine.PressKey(KeyCode.LeftShift);
        Engine.PressKey(KeyCode.A);
        Frames(6);
        Assert.Equal(0, fight.selectedSpell.spellId);
        Assert.Equal(TargetType.SINGLE_TARGET, Monster(fight, 0).targetType);
        Monster(fight, 0).PointerDown();
        Frames(20);
        Assert.True(Monster(fight, 0).monster.life < Monster(fight, 0).monster.maxLife);
        Assert.Equal(Hero(fight), FightModel.Instance.historyTurnList.Single().launcher);
    }

    [Fact]
    public void TheMonstersPlayTheirTurnsInTheTurnListAndTheHistoryShowsEveryTurn()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(0);
        Hero(fight).spellList[0].GetComponent<SpellBehaviour>().select();
        Monster(fight, 2).PointerDown();
        UntilTheHerosTurn(fight);
        Assert.True(Hero(fight).warrior.life < Hero(fight).warrior.maxLife);
        List<TurnDetail> turns = Object.FindObjectsOfType<TurnDetail>().ToList();
        Assert.Equal(3, turns.Count);
        Assert.Single(turns, t => t.hisTurn);
        ((HistoryPanel)Object.FindObjectOfType(typeof(HistoryPanel))).loadHistory();
        Assert.Equal(FightModel.Instance.historyTurnList.Count + FightModel.Instance.historyTurnList.Sum(t => t.historyDamageResultList.Count), GameObject.FindGameObjectsWithTag("historyRow").Length);
        Assert.Equal(3, FightModel.Instance.historyTurnList.Count);
    }

    [Fact]
    public void AStunnedOrSleepingMonsterSkipsItsTurnAndPoisonHurtsAsItsEffectsCountDown()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(0);
        Monster(fight, 0).applyAndPlayEffect(6, 1, false);
        Monster(fight, 2).applyAndPlayEffect(10, 1, false);
        Monster(fight, 2).applyAndPlayEffect(4, 1, false);
        Hero(fight).spellList[0].GetComponent<SpellBehaviour>().select();
        Monster(fight, 0).PointerDown();
        UntilTheHerosTurn(fight);
        Assert.Equal(Hero(fight).warrior.maxLife, Hero(fight).warrior.life);
        Assert.False(Monster(fight, 0).getEffectManager().isStunned());
        EffectManager effects = Monster(fight, 2).getEffectManager();
        Assert.True(effects.isSleeping());
        Assert.Equal(2, effects.effectAppliedList.Single(e => e.effect.effectId == 4).turnLeft);
        Assert.Equal(Monster(fight, 2).monster.maxLife - effects.effectAppliedList.Single(e => e.effect.effectId == 4).getDamagePerTurn(), Monster(fight, 2).monster.life);
    }

    [Fact]
    public void APotionFromTheSupportSpellsHealsTheHeroAndEndsItsTurn()
    {
        InProcess.FreshPlayer();
        InventoryService.AddNumberOfItem(10000, 1);
        PlayerModel.Instance.team.warriorList.Single().life = 10;
        FightMain fight = StartFight(0);
        fight.supportSpellContainer.spellSupportList[0].select();
        Assert.True(fight.potionsPanel.gameObject.activeSelf);
        fight.potionsPanel.selectPotion(GameModel.Instance.getItem(10000));
        fight.potionsPanel.usePotion();
        Frames(40);
        Assert.Equal(10 + GameModel.Instance.getItem(10000).life, Hero(fight).warrior.life);
        Assert.Equal(0, InventoryService.GetNumberOfItem(10000));
        Assert.True(fight.launcher.isAMonster());
    }

    [Fact]
    public void CamouflageHidesTheMonstersAndCrumblingMarksAHeroAndAMonster()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(0, FightEventType.CAMOUFLAGE);
        Assert.False(Monster(fight, 0).isDiscovered);
        InProcess.FreshPlayer();
        fight = StartFight(0, FightEventType.CRUMBLING);
        Assert.True(Hero(fight).targetedForCrumbling);
        Assert.Single(fight.monsterObjectList, o => o.GetComponent<Fighter>().targetedForCrumbling);
    }

    [Fact]
    public void DamageGrowsWithACritHalvesOnAParryAndShrinksWithArmor()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(0);
        Spell sword = GameModel.Instance.spellList[0];
        int damage = DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, false);
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), true, false) > damage);
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, true) < damage);
        Monster(fight, 0).monster.armor += 20;
        Assert.True(DamageCalculator.getDamage(sword, Hero(fight), Monster(fight, 0), false, false) < damage);
    }

    [Fact]
    public void TheIAHealsOnlyWhenAMonsterIsHurtAndRaisesTheHealsPriorityUnderHalfLife()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(2);
        MonsterInFight shaman = Monster(fight, 1);
        Spell heal = GameModel.Instance.spellList[8];
        Assert.Equal(heal.priority, PriorityConditionUtils.getPriorityOfSpell(heal, shaman, fight.monsterObjectList, fight.characterObjectList));
        shaman.monster.life = shaman.monster.maxLife / 3;
        Assert.Equal(heal.priority + 3, PriorityConditionUtils.getPriorityOfSpell(heal, shaman, fight.monsterObjectList, fight.characterObjectList));
    }
}
