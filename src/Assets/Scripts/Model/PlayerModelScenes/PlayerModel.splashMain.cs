public partial class PlayerModel
{
    public SplashMain splashMain;
}
