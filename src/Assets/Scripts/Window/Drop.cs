/// <summary>
/// Item id and count; two drops are equal when their item ids match, whatever their counts.
/// </summary>
public class Drop {
	public int itemId;
	public int number;

	public Drop() {
	}

	public Drop(int itemId, int number) {
		this.itemId = itemId;
		this.number = number;
	}

	public override bool Equals(object obj) {
		Drop other = obj as Drop;
		return other != null && other.itemId == itemId;
	}
}
