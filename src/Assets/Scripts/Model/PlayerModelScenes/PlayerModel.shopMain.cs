public partial class PlayerModel
{
    public ShopMain shopMain;
}
