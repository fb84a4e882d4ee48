public partial class PlayerModel
{
    public SkinMain skinScene;
}
