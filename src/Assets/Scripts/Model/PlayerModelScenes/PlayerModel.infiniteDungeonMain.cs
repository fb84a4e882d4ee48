public partial class PlayerModel
{
    public InfiniteDungeonMain infiniteDungeonMain;
}
