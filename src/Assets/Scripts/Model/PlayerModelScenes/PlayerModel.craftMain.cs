public partial class PlayerModel
{
    public CraftMain craftMain;
}
