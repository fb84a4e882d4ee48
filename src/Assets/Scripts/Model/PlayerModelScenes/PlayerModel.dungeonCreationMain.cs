public partial class PlayerModel
{
    public DungeonCreationMain dungeonCreationMain;
}
