/*
 * One recipe entry: an item id and a count, held as ObscuredInt values.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CraftItem {

    public CraftItem() { }

    public ObscuredInt itemId { get; set; }

    public ObscuredInt number { get; set; }
}
