public partial class PlayerModel
{
    public RouletteMain rouletteScene;
}
