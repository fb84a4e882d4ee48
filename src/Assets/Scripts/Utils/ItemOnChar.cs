/// <summary>
/// Pairs an equipped item id with the slot it occupies.
/// </summary>
public class ItemOnChar
{
    public int itemId;
    public Place place;

    public ItemOnChar()
    {
    }

    public ItemOnChar(int _itemId, Place _place)
    {
        itemId = _itemId;
        place = _place;
    }
}
