/*
 * Platform-neutral contract for the player profile, friends, stats, leaderboards, cloud and file
 * storage, workshop items and social sharing. PlatformIntegrationManager holds one implementation,
 * either for iOS or for Steam. Most results come back through callback objects, while
 * LoadFromCloud, ReadFromFile, GetItemsSubscribed and IsScreenshotAvailableOnSocialNetwork return
 * their value directly.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IPlatformServices {
    string GetPlatformName();
    void RefreshAndCheckStatut();
    void GetPlayerInfos(PlayerInfosCallback callback);
    void GetFriendList(PlayerFriendListCallback callback);
    void GetGameStat(string gameStat, GetGameStatCallback callback);
    void SetGameStat(string gameStat, int value, SetGameStatCallback callback);
    /// <summary>
    /// Takes an increment, where SetGameStat takes the new value; both report through
    /// SetGameStatCallback.
    /// </summary>
    void IncreaseGameState(string gameStat, int increment, SetGameStatCallback callback);
    void SubmitScore(string leaderboard, int highScore);
    void ShowLeaderboard(string leaderboard);
    string LoadFromCloud(string fileName);
    void SaveInCloud(string data, string fileName);
    string ReadFromFile(string filename, StorageCallback storageCallback);
    void SaveInFile(string json, string fileName, StorageCallback storageCallback);
    void CreateItem(CreateItemCallback callback);
    void UpdateItem(UpdateItemCallback callback, ulong itemId, string patchNotes, string content, string preview, string title, string description, List<string> tagList, string language);
    List<ulong> GetItemsSubscribed();
    void VoteForItem(ulong itemId, bool voteUp);
    void InvitePeopleOnFacebook();
    bool IsScreenshotAvailableOnSocialNetwork(SocialNetworkType socialNetwork);
    void ShareOnSocialNetwork(SocialNetworkType socialNetwork, string text, string url, Texture2D texture);
}
