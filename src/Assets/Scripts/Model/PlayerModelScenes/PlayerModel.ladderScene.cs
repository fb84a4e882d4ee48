public partial class PlayerModel
{
    public LadderScene ladderScene;
}
