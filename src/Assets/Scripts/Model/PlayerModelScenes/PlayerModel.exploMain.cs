public partial class PlayerModel
{
    public ExplorationMain exploMain;
}
