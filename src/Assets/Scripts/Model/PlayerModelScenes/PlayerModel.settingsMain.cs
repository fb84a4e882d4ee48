public partial class PlayerModel
{
    public SettingsMain settingsMain;
}
