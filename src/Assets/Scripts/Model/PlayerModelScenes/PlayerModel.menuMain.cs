public partial class PlayerModel
{
    public MenuMain menuMain;
}
