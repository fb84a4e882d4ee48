using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;

public class CraftItem {

    public CraftItem() { }

    public ObscuredInt itemId { get; set; }

    public ObscuredInt number { get; set; }
}
