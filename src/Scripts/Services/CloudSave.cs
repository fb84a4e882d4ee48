/*
 * Bundles the pieces of the player's saved state into one object, from player and team to
 * Workshop, builder information and an in-progress dungeon. The full constructor stores each given
 * reference as is, and the empty constructor leaves every field null.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;

public class CloudSave
{
    public Player player;
    public Team team;
    public Bench bench;
    public Inventory inventory;
    public Settings settings;
    public Workshop Workshop;
    public BuilderInformations builderInformations;
    public DungeonInProgress dungeonInProgress;

    public CloudSave()
    {
    }

    public CloudSave(Player player, Team team, Bench bench, Inventory inventory, Settings settings, Workshop workshop, BuilderInformations builderInformations, DungeonInProgress dungeonInProgress)
    {
        this.player = player;
        this.team = team;
        this.bench = bench;
        this.inventory = inventory;
        this.settings = settings;
        this.Workshop = workshop;
        this.builderInformations = builderInformations;
        this.dungeonInProgress = dungeonInProgress;
    }

}
