using UnityEngine;

//Represents the model rooms and allows the arrangement in the BFS.

public class RoomNode
{
    public RoomNode(Room room, Room parent)
    {
        this.room = room;
        this.parent = parent;
    }

    public Room room; //The reference of the room

    public Room parent { get; set; } //The parent node in the BFS used to store the room.

    /// <summary>
    /// Equality uses room only and ignores parent, so one room reached through different parents
    /// counts as one node.
    /// </summary>
    public override bool Equals(object obj)
    {
        RoomNode node = (RoomNode) obj;
        return node.room == this.room;
    }

    /// <summary>
    /// The hash follows room, to match Equals; room must not be null here.
    /// </summary>
    public override int GetHashCode()
    {
        return room.GetHashCode();
    }
}
