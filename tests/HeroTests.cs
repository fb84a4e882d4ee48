/*
 * Checks hero rules through the single warrior of a fresh player: talent points earned by
 * levelling, talent prerequisites and maximum level, and item level and slot checks.
 */
using System.Linq;
using Xunit;

public class HeroTests
{
    [Fact]
    public void TalentsNeedAPointTheirRequiredTalentAndStopAtTheirLastLevel()
    {
        InProcess.FreshPlayer();
        Warrior hero = PlayerModel.Instance.team.warriorList.Single();
        hero.upgradeTalent(1);
        // With no talent points, the upgrade does nothing.
        Assert.Equal(0, hero.getLevelOfTalent(1));
        hero.winExp(hero.getExpForNextLevel());
        hero.winExp(hero.getExpForNextLevel());
        hero.winExp(hero.getExpForNextLevel());
        hero.winExp(hero.getExpForNextLevel());
        // Each of the four level-ups gives one talent point.
        Assert.Equal(4, hero.talentPoints);
        // Talent 2 stays locked while talent 1 has not been learned.
        Assert.False(hero.canUpgradeTalent(2));
        for (int i = 0; i < 4; i++) hero.upgradeTalent(1);
        Assert.Equal(3, hero.getLevelOfTalent(1));
        Assert.True(hero.isTalentLevelMax(1));
        // Only three of the four upgrades take effect because talent 1 stops at level 3, so 4 − 3
        // = 1 point remains.
        Assert.Equal(1, hero.talentPoints);
        Assert.True(hero.canUpgradeTalent(2));
    }

    [Fact]
    public void AnItemAboveTheHerosLevelOrMadeForAnotherPlaceCannotBeEquipped()
    {
        InProcess.FreshPlayer();
        Warrior hero = PlayerModel.Instance.team.warriorList.Single();
        Assert.False(hero.canEquipItemAtPlace(GameModel.Instance.getItem(22), Place.WEAPON));
        Assert.False(hero.canEquipItemAtPlace(GameModel.Instance.getItem(14), Place.ARMOR));
        Assert.False(hero.canEquipItemAtPlace(GameModel.Instance.getItem(10000), Place.WEAPON));
        hero.winExp(hero.getExpForNextLevel());
        // One level-up is enough for item 22, so its earlier refusal came from the level
        // requirement.
        Assert.True(hero.canEquipItemAtPlace(GameModel.Instance.getItem(22), Place.WEAPON));
    }
}
