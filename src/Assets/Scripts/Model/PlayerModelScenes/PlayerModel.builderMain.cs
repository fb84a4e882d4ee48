public partial class PlayerModel
{
    public BuilderMain builderMain;
}
