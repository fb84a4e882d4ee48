public class Portal 
{

    /// <summary>
    /// In dungeon all the portals have an id
    /// </summary>
    public int portalId;

    public Portal()
    {
    }

    /// <summary>
    /// Rooms link to a portal through this id, and the edition panel takes it from the dungeon's
    /// next portal id.
    /// </summary>
    public Portal(int portalId)
    {
        this.portalId = portalId;
    }
}
