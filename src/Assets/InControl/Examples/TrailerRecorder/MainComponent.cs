/*
 * Public entry points each stage a scripted fight and then load FightScene with a strip fade. Each
 * one writes into shared singletons: a fresh Dungeon with a theme number, a team, and a monster
 * group picked by index from GameModel.Instance.groupList. The scene load comes last, so all of
 * that state is in place before the transition starts. The empty-fight variants build their team
 * through fakeTeamOnlyElian, take it from PlayerModel.Instance.team, and set
 * FightModel.Instance.emptyFight to true.
 */
using UnityEngine;
using System.Linq;
using InControl;


public class TrailerRecorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void launchFakeFightForFrank()
    {

        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 3;

        DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamTrailerFrankJungle();
        // ElementAt throws ArgumentOutOfRangeException if groupList has fewer than 20 entries. The
        // same holds for every index used below, such as 35, which needs 36 entries.
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(19);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }

    public void launchFakeFightForMelinda()
    {
        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 1;

        DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamTrailerAgainstMelinda();
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(12);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }

    public void launchFakeFightInDesert()
    {
        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 4;

        DungeonModel.Instance.team = LevelDesignTestHelper.fakeTeamTrailerInPyramides();
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(35);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }

    public void launchEmptyFight1()
    {
        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 1;

        // The return value is not used. The team assigned next is read from
        // PlayerModel.Instance.team instead.
        LevelDesignTestHelper.fakeTeamOnlyElian();

        DungeonModel.Instance.team = PlayerModel.Instance.team;
        // This flag is set to true here and in the other empty fights. The fake-team methods above
        // do not assign it.
        FightModel.Instance.emptyFight = true;
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(21);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }

    public void launchEmptyFight2()
    {
        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 2;

        LevelDesignTestHelper.fakeTeamOnlyElian();

        DungeonModel.Instance.team = PlayerModel.Instance.team;
        FightModel.Instance.emptyFight = true;
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(20);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }

    public void launchEmptyFight3()
    {
        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 3;

        LevelDesignTestHelper.fakeTeamOnlyElian();

        DungeonModel.Instance.team = PlayerModel.Instance.team;
        FightModel.Instance.emptyFight = true;
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(19);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }

    public void launchEmptyFight4()
    {
        DungeonModel.Instance.dungeon = new Dungeon();
        DungeonModel.Instance.dungeon.theme = 4;

        LevelDesignTestHelper.fakeTeamOnlyElian();

        DungeonModel.Instance.team = PlayerModel.Instance.team;
        FightModel.Instance.emptyFight = true;
        // Uses the same theme and group index as launchFakeFightInDesert, but with the
        // single-member team and the empty-fight flag.
        FightModel.Instance.monsterGroup = GameModel.Instance.groupList.ElementAt(35);

        SceneTransition.LoadSceneWithStripFade("FightScene");
    }
}
