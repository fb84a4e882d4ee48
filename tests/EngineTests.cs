using System.Linq;
using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void TheMenuStartsWithNoEscapedExceptionAndShowsTheHero()
    {
        string output = HostRun.Run(HostRun.NewDataDir(), "texts\nquit\n");
        Assert.Contains("Menus/rightMenu/charMenuInfoList0/levelText: 1", output);
        Assert.DoesNotContain("Exception:", HostRun.Errors);
    }

    class Counter : MonoBehaviour
    {
        public int updates;
        void Update() { updates++; }
    }

    [Fact]
    public void ACopyMadeByInstantiateIsUpdatedAndFound()
    {
        GameObject original = new GameObject("original");
        original.AddComponent<Counter>();
        Counter copy = Object.Instantiate(original).GetComponent<Counter>();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(2, copy.updates);
        Assert.Contains(copy, Object.FindObjectsOfType<Counter>());
    }

    [Fact]
    public void ADungeonWithRoomsAndGroupsSavesAndLoadsBack()
    {
        InProcess.FreshPlayer();
        Dungeon dungeon = GameModel.Instance.GetQuestList().First().dungeon;
        PlayerModel.Instance.dungeonInProgress.dungeon = dungeon;
        PlayerModel.Instance.saveAll();

        InProcess.DropPlayerModel();
        Dungeon loaded = PlayerModel.Instance.dungeonInProgress.dungeon;
        Assert.Equal(dungeon.roomList.Count, loaded.roomList.Count);
        Room monsters = loaded.roomList.Single(r => r.group != null);
        Assert.Equal(dungeon.roomList.Single(r => r.group != null).group.monsterInPositionList.Count, monsters.group.monsterInPositionList.Count);
    }
}
