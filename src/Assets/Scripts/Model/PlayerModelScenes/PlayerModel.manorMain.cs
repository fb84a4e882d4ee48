public partial class PlayerModel
{
    public ManorMain manorMain;
}
