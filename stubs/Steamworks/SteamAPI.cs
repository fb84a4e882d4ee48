// Stand-in for Steamworks.NET's SteamAPI, Callback<T>, CallResult<T>, handles, result structs and enums (the Steam client is not here): one signed-in user (STEAM_USER_NAME, STEAM_USER_ID) of app STEAM_APP_ID; results are queued and delivered on SteamAPI.RunCallbacks().
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static readonly string UserName = Environment.GetEnvironmentVariable("STEAM_USER_NAME") ?? "Player";
        internal static readonly ulong UserId = ulong.Parse(Environment.GetEnvironmentVariable("STEAM_USER_ID") ?? "76561197960265729");
        internal static readonly uint AppId = uint.Parse(Environment.GetEnvironmentVariable("STEAM_APP_ID") ?? "480");
        static readonly Queue<Action> pending = new Queue<Action>();
        static ulong lastCall;
        static bool running;

        /// <summary>
        /// Init always succeeds here, whereas Steamworks.NET's returns false when the Steam client
        /// is not running.
        /// </summary>
        public static bool Init()
        {
            running = true;
            return true;
        }

        public static void Shutdown()
        {
            running = false;
            pending.Clear();
        }

        public static void RunCallbacks()
        {
            // Only the results queued at entry run, so a result posted by a handler during this
            // pass waits for the next RunCallbacks. After Shutdown, nothing runs.
            for (int n = running ? pending.Count : 0; n > 0; n--) pending.Dequeue()();
        }

        internal static void Post<T>(T data)
        {
            pending.Enqueue(() => Callback<T>.Dispatch(data));
        }

        internal static SteamAPICall_t Call<T>(T data)
        {
            SteamAPICall_t call = new SteamAPICall_t(++lastCall);
            pending.Enqueue(() => CallResult<T>.Dispatch(call, data));
            return call;
        }
    }

    public class Callback<T>
    {
        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        Action<T> func;

        public static Callback<T> Create(Action<T> func)
        {
            Callback<T> c = new Callback<T> { func = func };
            registered.Add(c);
            return c;
        }

        internal static void Dispatch(T data)
        {
            foreach (Callback<T> c in registered.ToArray()) c.func(data);
        }
    }

    public class CallResult<T>
    {
        static readonly List<CallResult<T>> registered = new List<CallResult<T>>();
        Action<T, bool> func;
        SteamAPICall_t call;
        bool waiting;

        public static CallResult<T> Create(Action<T, bool> func)
        {
            CallResult<T> c = new CallResult<T> { func = func };
            registered.Add(c);
            return c;
        }

        public void Set(SteamAPICall_t handle)
        {
            call = handle;
            waiting = true;
        }

        internal static void Dispatch(SteamAPICall_t handle, T data)
        {
            foreach (CallResult<T> c in registered.ToArray())
            {
                if (!c.waiting || !c.call.Equals(handle)) continue;
                c.waiting = false;
                // The I/O-failure flag is always false here, so no call result ever reports a
                // failed request.
                c.func(data, false);
            }
        }
    }

    public struct SteamAPICall_t
    {
        internal ulong m_SteamAPICall;
        internal SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct CSteamID
    {
        internal ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public struct AppId_t
    {
        internal uint m_AppId;
        public AppId_t(uint id) { m_AppId = id; }
    }

    public struct CGameID
    {
        ulong m_GameID;
        public CGameID(AppId_t app) { m_GameID = app.m_AppId; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
    }

    public struct PublishedFileId_t
    {
        public ulong m_PublishedFileId;
        public PublishedFileId_t(ulong id) { m_PublishedFileId = id; }
    }

    public struct UGCUpdateHandle_t
    {
        internal ulong m_UGCUpdateHandle;
        internal UGCUpdateHandle_t(ulong value) { m_UGCUpdateHandle = value; }
    }

    public struct UGCQueryHandle_t
    {
        internal ulong m_UGCQueryHandle;
        internal UGCQueryHandle_t(ulong value) { m_UGCQueryHandle = value; }
    }

    public struct SteamLeaderboard_t
    {
        internal ulong m_SteamLeaderboard;
        internal SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
    }

    public struct UserStatsReceived_t { public ulong m_nGameID; }
    public struct UserStatsStored_t { public EResult m_eResult; }
    public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; }

    public struct CreateItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
        public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
    }

    public struct SubmitItemUpdateResult_t { public EResult m_eResult; }
    public struct SteamUGCQueryCompleted_t { public UGCQueryHandle_t m_handle; public uint m_unNumResultsReturned; }

    public struct SteamUGCDetails_t
    {
        public PublishedFileId_t m_nPublishedFileId;
        public string m_rgchTitle;
        public uint m_unVotesUp;
    }
    public struct SteamUGCRequestUGCDetailsResult_t { }

    public struct DownloadItemResult_t
    {
        public PublishedFileId_t m_nPublishedFileId;
        public EResult m_eResult;
    }

    public struct GetUserItemVoteResult_t
    {
        public bool m_bVotedUp;
        public bool m_bVotedDown;
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFileNotFound = 9,
        k_EResultTimeout = 16,
        k_EResultInsufficientPrivilege = 20,
        k_EResultNotLoggedOn = 21
    }

    public enum EFriendFlags { k_EFriendFlagImmediate = 4 }
    public enum EPersonaState { k_EPersonaStateOffline = 0, k_EPersonaStateOnline = 1 }
    public enum EOverlayToStoreFlag { k_EOverlayToStoreFlag_AddToCartAndShow = 2 }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }
    public enum EWorkshopFileType { k_EWorkshopFileTypeCommunity = 0 }
    public enum ERemoteStoragePublishedFileVisibility { k_ERemoteStoragePublishedFileVisibilityPublic = 0 }
    public enum EUGCQuery { k_EUGCQuery_RankedByVotesUp = 0 }
    public enum EUGCMatchingUGCType { k_EUGCMatchingUGCType_Items_ReadyToUse = 2 }

    [Flags]
    public enum EItemState
    {
        k_EItemStateSubscribed = 1,
        k_EItemStateInstalled = 4,
        k_EItemStateNeedsUpdate = 8,
        k_EItemStateDownloading = 16
    }
}
