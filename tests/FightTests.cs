using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The fight: quest 0's first monster group against the new game's team, on the host's FightScene.
public class FightTests
{
    readonly ITestOutputHelper log;
    public FightTests(ITestOutputHelper log) { this.log = log; }

    static FightMain StartFight(int group, FightEventType fightEvent = FightEventType.NONE)
    {
        MethodInfo build = typeof(Program).GetMethod("BuildScene", BindingFlags.NonPublic | BindingFlags.Static);
        Engine.SceneLoader = name => (int)build.Invoke(null, new object[] { name });
        Engine.LoadScene("SplashScene");
        Frames(3);
        DungeonModel.Instance.currentQuest = GameModel.Instance.GetQuestList().First();
        DungeonModel.Instance.dungeon = DungeonModel.Instance.currentQuest.dungeon;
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
        FightMain fight = StartFight(0);
        Warrior hero = PlayerModel.Instance.team.warriorList.Single();
        PlayToTheEnd(fight);
        Assert.True(fight.winWindow.gameObject.activeSelf);
        Assert.Equal(100 + 2 * (GameModel.Instance.monsterList[0].price / 20), PlayerModel.Instance.player.gold);
        Assert.Equal(2 * GameModel.Instance.monsterList[0].exp, hero.exp);
        fight.winWindow.finishFight();
        Frames(3);
        Assert.Equal("ExplorationScene", Engine.currentScene);
        Assert.Contains("\"exp\":" + hero.exp, File.ReadAllText(Path.Combine(dir, "team.json")));
    }

    [Fact]
    public void AFightLostShowsTheGameOverWindowAndLeadsBackToTheCampaign()
    {
        InProcess.FreshPlayer();
        PlayerModel.Instance.team.warriorList.Single().life = 1;
        FightMain fight = StartFight(3);
        PlayToTheEnd(fight);
        Assert.True(fight.gameOverWindow.activeSelf);
        Assert.False(fight.winWindow.gameObject.activeSelf);
        fight.gameOverWindow.GetComponent<GameOverWindow>().ExitDungeon();
        Frames(3);
        Assert.Equal("CampaignScene", Engine.currentScene);
        Assert.Equal(PlayerModel.Instance.team.warriorList.Single().maxLife, PlayerModel.Instance.team.warriorList.Single().life);
    }

    [Fact]
    public void Scratch()
    {
        InProcess.FreshPlayer();
        FightMain fight = StartFight(0);
        log.WriteLine("launcher " + fight.launcher + " can " + fight.canSelectSpell + " turns " + FightModel.Instance.turnList.Count);
        CharInFight hero = (CharInFight)fight.launcher;
        hero.spellList[0].GetComponent<SpellBehaviour>().select();
        MonsterInFight rat = fight.monsterObjectList[0].GetComponent<MonsterInFight>();
        log.WriteLine("rat " + rat.monster.life + " target " + rat.targetType + " stored " + fight.targetListStored.Count);
        rat.PointerDown();
        for (int i = 0; i < 40; i++) { Frames(10); log.WriteLine(i + " rat " + rat.monster.life + " hero " + hero.warrior.life + " turn " + FightModel.Instance.currentTurnIndex + " over " + fight.fightIsOver + " can " + fight.canSelectSpell); }
    }
}
