public partial class PlayerModel
{
    public FriendsMain friendsMain;
}
