// Stand-in for Steamworks.NET's SteamUser, SteamApps (no DLC owned), SteamFriends, SteamUtils, SteamUserStats and SteamRemoteStorage: the one signed-in user (plain grey avatar, no friends), stats and leaderboards in memory, Steam Cloud files in <persistentDataPath>/steam_cloud.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID(SteamAPI.UserId);
        }
    }

    public static class SteamApps
    {
        public static bool BIsDlcInstalled(AppId_t app)
        {
            return false;
        }
    }

    public static class SteamFriends
    {
        static readonly List<CSteamID> friends = new List<CSteamID>();

        public static string GetPersonaName()
        {
            return SteamAPI.UserName;
        }

        public static int GetFriendCount(EFriendFlags flags)
        {
            return friends.Count;
        }

        public static CSteamID GetFriendByIndex(int index, EFriendFlags flags)
        {
            return friends[index];
        }

        public static string GetFriendPersonaName(CSteamID id)
        {
            return id.Equals(SteamUser.GetSteamID()) ? SteamAPI.UserName : "[unknown]";
        }

        public static EPersonaState GetFriendPersonaState(CSteamID id)
        {
            return id.Equals(SteamUser.GetSteamID()) ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
        }

        public static int GetLargeFriendAvatar(CSteamID id)
        {
            return id.Equals(SteamUser.GetSteamID()) ? SteamUtils.UserAvatar : 0;
        }

        /// <summary>
        /// Opens the page in the system browser through Application.OpenURL rather than in the
        /// Steam overlay.
        /// </summary>
        public static void ActivateGameOverlayToWebPage(string url)
        {
            Application.OpenURL(url);
        }

        public static void ActivateGameOverlayToStore(AppId_t app, EOverlayToStoreFlag flag)
        {
            Application.OpenURL("https://store.steampowered.com/app/" + app.m_AppId);
        }
    }

    public static class SteamUtils
    {
        internal const int UserAvatar = 1;
        const uint AvatarSize = 184;

        public static AppId_t GetAppID()
        {
            return new AppId_t(SteamAPI.AppId);
        }

        public static bool GetImageSize(int image, out uint width, out uint height)
        {
            width = height = image == UserAvatar ? AvatarSize : 0;
            return image == UserAvatar;
        }

        public static bool GetImageRGBA(int image, byte[] dest, int destSize)
        {
            int size = (int)(AvatarSize * AvatarSize * 4);
            if (image != UserAvatar || destSize < size) return false;
            for (int i = 0; i < size; i++) dest[i] = (byte)(i % 4 == 3 ? 255 : 128);
            return true;
        }
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static readonly List<string> leaderboards = new List<string>();
        static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

        public static void RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = (ulong)new CGameID(SteamUtils.GetAppID()) });
        }

        /// <summary>
        /// A name that was never set gives 0 and true, and SetStat accepts any name, whereas
        /// Steamworks.NET returns false for a stat the app does not define.
        /// </summary>
        public static bool GetStat(string name, out int data)
        {
            stats.TryGetValue(name, out data);
            return true;
        }

        public static bool SetStat(string name, int data)
        {
            stats[name] = data;
            return true;
        }

        public static bool StoreStats()
        {
            SteamAPI.Post(new UserStatsStored_t { m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>
        /// Any name is created on its first lookup, whereas Steamworks.NET's FindLeaderboard
        /// reports an unknown board as not found.
        /// </summary>
        public static SteamAPICall_t FindLeaderboard(string name)
        {
            if (!leaderboards.Contains(name)) leaderboards.Add(name);
            return SteamAPI.Call(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)leaderboards.IndexOf(name) + 1) });
        }

        /// <summary>
        /// Nothing is returned and no upload result is posted, whereas Steamworks.NET returns a
        /// call handle. The details are dropped.
        /// </summary>
        public static void UploadLeaderboardScore(SteamLeaderboard_t board, ELeaderboardUploadScoreMethod method, int score, int[] details, int detailCount)
        {
            string name = leaderboards[(int)board.m_SteamLeaderboard - 1];
            int best;
            if (method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest && scores.TryGetValue(name, out best) && best >= score) return;
            scores[name] = score;
        }
    }

    public static class SteamRemoteStorage
    {
        static string Folder { get { return Path.Combine(Application.persistentDataPath, "steam_cloud"); } }

        public static int GetFileSize(string name)
        {
            string path = Path.Combine(Folder, name);
            return File.Exists(path) ? (int)new FileInfo(path).Length : 0;
        }

        public static int FileRead(string name, byte[] data, int size)
        {
            string path = Path.Combine(Folder, name);
            if (!File.Exists(path)) return 0;
            byte[] bytes = File.ReadAllBytes(path);
            int n = Math.Min(size, bytes.Length);
            Array.Copy(bytes, data, n);
            return n;
        }

        public static bool FileWrite(string name, byte[] data, int size)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                using (FileStream f = File.Create(Path.Combine(Folder, name))) f.Write(data, 0, size);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
