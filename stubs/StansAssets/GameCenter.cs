// Stand-in for Stan's Assets iOS Native (Game Center, game saves, popups, social, notifications): a local player (GAMECENTER_PLAYER_ID, GAMECENTER_PLAYER_ALIAS), achievements in memory, saved games in <persistentDataPath>/GameCenterSaves, popups printed, share sheets answered with their cancel button.
using System;
using System.Collections.Generic;
using System.IO;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Init signs in at once and raises OnAuthFinished with a successful result before it returns,
/// whereas the Game Center sign-in it imitates finishes later.
/// </summary>
public class GK_Player
{
    public string Id;
    public string Alias;
}

public class GK_AchievementTemplate
{
    public float _progress;
}

public static class GameCenterManager
{
    static readonly Dictionary<string, GK_AchievementTemplate> achievements = new Dictionary<string, GK_AchievementTemplate>();

    public static event Action<Result> OnAuthFinished;

    public static bool IsInitialized { get; private set; }

    public static GK_Player Player { get; private set; }

    internal static IEnumerable<KeyValuePair<string, GK_AchievementTemplate>> Achievements { get { return achievements; } }

    public static void Init()
    {
        Player = new GK_Player
        {
            Id = Environment.GetEnvironmentVariable("GAMECENTER_PLAYER_ID") ?? "G:1",
            Alias = Environment.GetEnvironmentVariable("GAMECENTER_PLAYER_ALIAS") ?? "Player"
        };
        IsInitialized = true;
        if (OnAuthFinished != null) OnAuthFinished(new Result());
    }

    public static GK_AchievementTemplate GetAchievement(string id)
    {
        GK_AchievementTemplate achievement;
        if (!achievements.TryGetValue(id, out achievement)) achievements[id] = achievement = new GK_AchievementTemplate();
        return achievement;
    }

    public static void SubmitAchievement(float progress, string id, bool notifyComplete)
    {
        GK_AchievementTemplate achievement = GetAchievement(id);
        achievement._progress = Math.Max(achievement._progress, progress);
    }
}

public class GK_SaveResult : Result { }

public class GK_SavesResolveResult : Result { }

public class GK_FetchResult : Result
{
    public List<GK_SavedGame> SavedGames = new List<GK_SavedGame>();
}

public class GK_SaveDataLoaded : Result
{
    public GK_SavedGame SavedGame;

    public GK_SaveDataLoaded(GK_SavedGame savedGame)
    {
        SavedGame = savedGame;
    }
}

public class GK_SavedGame
{
    public string Name;
    public byte[] Data;

    public event Action<GK_SaveDataLoaded> ActionDataLoaded;

    public GK_SavedGame(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Reads the file synchronously and raises ActionDataLoaded before returning, whereas the Game
    /// Center load it imitates completes later.
    /// </summary>
    public void LoadData()
    {
        Data = File.ReadAllBytes(Path.Combine(ISN_GameSaves.Folder, Name));
        if (ActionDataLoaded != null) ActionDataLoaded(new GK_SaveDataLoaded(this));
    }
}

public class ISN_GameSaves : Singleton<ISN_GameSaves>
{
    internal static string Folder { get { return Path.Combine(Application.persistentDataPath, "GameCenterSaves"); } }

    public static event Action<GK_SaveResult> ActionGameSaved;
    public static event Action<GK_FetchResult> ActionSavesFetched;

    public void SaveGame(byte[] data, string name)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllBytes(Path.Combine(Folder, name), data);
        if (ActionGameSaved != null) ActionGameSaved(new GK_SaveResult());
    }

    public void FetchSavedGames()
    {
        GK_FetchResult result = new GK_FetchResult();
        if (Directory.Exists(Folder))
        {
            foreach (string file in Directory.GetFiles(Folder)) result.SavedGames.Add(new GK_SavedGame(Path.GetFileName(file)));
        }
        if (ActionSavesFetched != null) ActionSavesFetched(result);
    }
}

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message)
    {
        Debug.Log("[popup] " + title + ": " + message);
    }
}

public class IOSSocialManager : Singleton<IOSSocialManager>
{
    public void FacebookPost(string text, string url, Texture2D texture)
    {
        Debug.Log("[share sheet] Facebook post cancelled: " + text + " " + url);
    }

    public void TwitterPost(string text, string url, Texture2D texture)
    {
        Debug.Log("[share sheet] Twitter post cancelled: " + text + " " + url);
    }
}

public class IOSNotificationDeviceToken
{
    public string tokenString;
}
