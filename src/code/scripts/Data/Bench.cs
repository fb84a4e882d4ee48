/*
 * A local list of warriors that starts empty and names bench.json as its storage file.
 */
using System.Collections.Generic;

public class Bench : LocalDataObject
{
    public string STORAGE_FILE = "bench.json";

    public Bench()
    {
        warriorList = new List<Warrior>();
    }

    public List<Warrior> warriorList { get; set; }
}
