/*
 * Plain data holder for gold, item count, item level and an integer drop list; itemLevel starts at
 * 1 and dropList starts empty.
 */
using System.Collections.Generic;

public class Treasure {
    public int gold { get; set; }
    public int numberOfItems { get; set; }
    public int itemLevel { get; set; }
    public List<int> dropList { get; set; }

    public Treasure ()
    {
        itemLevel = 1;
        dropList = new List<int>();
    }
}
