public partial class PlayerModel
{
    public EquipmentMain equipmentMain;
}
