/*
 * Local save of dungeons made in the builder; loadForDemo adds one empty DungeonCreated only when
 * the list is empty, and saves in either case.
 */
using System.Collections.Generic;

public class BuilderInformations : LocalDataObject
{
    public string STORAGE_FILE = "builder.json";

    public List<DungeonCreated> listDungeonCreated;

    public BuilderInformations()
    {
        listDungeonCreated = new List<DungeonCreated>();
    }

    public void loadForDemo()
    {
        if (listDungeonCreated.Count == 0)
        {
            listDungeonCreated.Add(new DungeonCreated());
        }
        Save();
    }
}
