public partial class PlayerModel
{
    public Menus menusInstance;
}
