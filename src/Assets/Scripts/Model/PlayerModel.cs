/*
 * Holds the player's saved state as eight LocalDataObject parts, plus references to scene
 * controllers and navigation flags. The singleton loads on first access. With no player file it
 * starts a new game and saves it. Otherwise it reads every part, falls back to the backup folder,
 * and if both fail it sets SAVE_CORRUPTED instead of throwing. saveAll stamps the time and writes
 * each non-null part, and the backup is written only from a state with a team.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

public class PlayerModel
{
    private static PlayerModel instance = null;

    private static int STARTING_GOLD = 100;

    public Player player;
    public Team team;
    public Bench bench;
    public Inventory inventory;
    public Settings settings;
    public Workshop workshop;
    public BuilderInformations builderInformations;
    public DungeonInProgress dungeonInProgress;

    public BuilderMain builderMain;
    public CampaignMain campaignMain;
    public CraftMain craftMain;
    public DungeonCreationMain dungeonCreationMain;
    public EquipmentMain equipmentMain;
    public ExplorationMain exploMain;
    public FriendsMain friendsMain;
    public InfiniteDungeonMain infiniteDungeonMain;
    public LadderScene ladderScene;
    public ManorMain manorMain;
    public MenuMain menuMain;
    public Menus menusInstance;
    public RouletteMain rouletteScene;
    public SettingsMain settingsMain;
    public ShopMain shopMain;
    public SkinMain skinScene;
    public SplashMain splashMain;

    public string currentScene;
    public string viewToReachAfterConfiguration;
    public bool shouldBackToCampaign;
    public bool menuCollapse;
    public bool dungeonLoaded;
    public bool waitingAsyncLoad;
    /// <summary>
    /// Set when neither the save nor its backup loads. While it is set, tryToUpdateBackup writes
    /// nothing. FirstInitialization and LoadFromCloudSave clear it.
    /// </summary>
    public bool SAVE_CORRUPTED;

    private PlayerModel()
    {
    }

    public static PlayerModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerModel();
                // instance is stored before loadSave runs, so any code reached from loadSave that
                // reads Instance gets this same object instead of building another.
                instance.loadSave();
            }
            return instance;
        }
    }

    private List<LocalDataObject> getParts()
    {
        // Fixed part order shared by saving, backup and cleanup, each of which skips null parts.
        return new List<LocalDataObject> { player, team, bench, inventory, settings, workshop, builderInformations, dungeonInProgress };
    }

    private void loadSave()
    {
        string playerFile = new Player().getStorageFileOfChild();
        // Only the player file decides whether a save exists; an empty or absent player file
        // counts as a new game, whatever the other files hold.
        if (string.IsNullOrEmpty(ContextWriter.ReadFile(playerFile)))
        {
            Debug.Log("no save found : new game");
            FirstInitialization();
            saveAll();
            return;
        }
        try
        {
            loadParts(false);
        }
        catch (Exception e)
        {
            Debug.LogError("Can't load local save : " + e.Message);
            try
            {
                // The backup is tried only if its player file has content; otherwise the thrown
                // exception goes to the outer catch like any other load error.
                if (string.IsNullOrEmpty(ContextWriter.ReadFile("backup/" + playerFile)))
                {
                    throw new InvalidDataException("no backup");
                }
                loadParts(true);
                // Parts restored from the backup are written back as the main save at once.
                saveAll();
            }
            catch (Exception backupException)
            {
                Debug.LogError("Can't load backup : " + backupException.Message);
                SAVE_CORRUPTED = true;
            }
        }
    }

    private void loadParts(bool fromBackup)
    {
        // A new blank part is made only to call its Load or LoadFromBackup, and the parsed object
        // then replaces the field.
        player = JsonMapper.ToObject<Player>(readPart(new Player(), fromBackup));
        team = JsonMapper.ToObject<Team>(readPart(new Team(), fromBackup));
        bench = JsonMapper.ToObject<Bench>(readPart(new Bench(), fromBackup));
        inventory = JsonMapper.ToObject<Inventory>(readPart(new Inventory(), fromBackup));
        settings = JsonMapper.ToObject<Settings>(readPart(new Settings(), fromBackup));
        workshop = JsonMapper.ToObject<Workshop>(readPart(new Workshop(), fromBackup));
        builderInformations = JsonMapper.ToObject<BuilderInformations>(readPart(new BuilderInformations(), fromBackup));
        dungeonInProgress = JsonMapper.ToObject<DungeonInProgress>(readPart(new DungeonInProgress(), fromBackup));
        // A save needs a player and at least one warrior. Failing that, it is rejected like a
        // parse error, which sends loadSave on to the backup.
        if (player == null || team == null || team.warriorList.Count == 0)
        {
            throw new InvalidDataException("save without player or team");
        }
    }

    private string readPart(LocalDataObject part, bool fromBackup)
    {
        return fromBackup ? part.LoadFromBackup() : part.Load();
    }

    public void FirstInitialization()
    {
        player = new Player();
        player.gold = STARTING_GOLD;
        team = new Team();
        bench = new Bench();
        inventory = new Inventory();
        settings = new Settings();
        settings.preferedLanguage = Strings.getCurrentLanguage();
        workshop = new Workshop();
        builderInformations = new BuilderInformations();
        dungeonInProgress = new DungeonInProgress();
        SAVE_CORRUPTED = false;

        // The hero takes the classeId of the first class in GameModel's class list.
        Warrior hero = new Warrior(GameModel.Instance.classeList.ElementAt(0).classeId, 1, 2);
        team.warriorList.Add(hero);
        foreach (Item item in GameModel.Instance.getAllItems().Where(o => o.isStartingItem))
        {
            // A starting item is equipped only if the hero may wear it at its place and that
            // place's item id is still 0. Otherwise one copy goes to the inventory. The test runs
            // item by item, after earlier items were added.
            if (hero.canEquipItemAtPlace(item, item.place) && hero.GetItemAtPlace(item.place).itemId == 0)
            {
                hero.equipement.Add(new ItemOnChar(item.item_id, item.place));
            }
            else
            {
                inventory.itemInventoryList.Add(new ItemInventory(item.item_id, 1));
            }
        }
        // Runs once every starting item is placed, with the effect manager set up last.
        hero.RefreshStats();
        hero.initEffectManager();
    }

    public void saveAll()
    {
        // player must be set, since unlike the other parts it is used without a null check. The
        // UTC time is stamped before writing, so the saved player part carries it.
        player.lastSaveDatetime = DateTime.UtcNow;
        foreach (LocalDataObject part in getParts())
        {
            if (part != null)
            {
                part.Save();
            }
        }
    }

    public void tryToUpdateBackup()
    {
        // Skips the backup when the save is flagged corrupted or the team is missing or empty.
        // That is the same team test loadParts uses to reject a save.
        if (SAVE_CORRUPTED || team == null || team.warriorList.Count == 0)
        {
            return;
        }
        foreach (LocalDataObject part in getParts())
        {
            if (part != null)
            {
                part.SaveInBackup();
            }
        }
    }

    public void cleanBackup()
    {
        foreach (LocalDataObject part in getParts())
        {
            if (part == null)
            {
                continue;
            }
            // Backup files sit under backup/ with each part's own file name, and only existing
            // ones are deleted.
            string backupFile = "backup/" + part.getStorageFileOfChild();
            if (File.Exists(ContextWriter.getPathOfFile(backupFile)))
            {
                ContextWriter.DeleteFile(backupFile);
            }
        }
    }

    public void LoadFromCloudSave(CloudSave cloudSave)
    {
        // Parts are taken from the cloud save as they are. The corrupted flag is cleared and
        // everything is written locally, which needs cloudSave.player to be non-null.
        player = cloudSave.player;
        team = cloudSave.team;
        bench = cloudSave.bench;
        inventory = cloudSave.inventory;
        settings = cloudSave.settings;
        workshop = cloudSave.Workshop;
        builderInformations = cloudSave.builderInformations;
        dungeonInProgress = cloudSave.dungeonInProgress;
        SAVE_CORRUPTED = false;
        saveAll();
    }

    public bool hasAlreadyReadDialog(Dialog dialog)
    {
        // Looks up the dialog's id in dialogAlreadyViewed; hasAlreadyReadDialogForCondition does
        // the same with an id passed in directly.
        return player.dialogAlreadyViewed.Contains(dialog.getDialogId());
    }

    public bool hasAlreadyReadDialogForCondition(string dialogId)
    {
        return player.dialogAlreadyViewed.Contains(dialogId);
    }

    public bool hasChar(int classeId)
    {
        return TeamService.doesTeamContainsChar(classeId);
    }
}
