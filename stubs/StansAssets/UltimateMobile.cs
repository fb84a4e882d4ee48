// Stand-in for Stan's Assets Ultimate Mobile (UM_): the store connects but nothing is bought (a purchase answers failed, a restore finds nothing to restore); the game service follows Game Center, keeps best scores in memory and prints its UI; share sheets answer cancelled.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true });
    }

    public void Purchase(string productId)
    {
        Finish(productId, false);
    }

    // Nothing was bought (see the header), so there is nothing to restore.
    public void RestorePurchases()
    {
    }

    void Finish(string productId, bool success)
    {
        if (OnPurchaseFinished != null) OnPurchaseFinished(new UM_PurchaseResult { isSuccess = success, product = new UM_InAppProduct { id = productId } });
    }
}

public static class UM_InAppPurchaseManager
{
    public static readonly UM_InAppClient Client = new UM_InAppClient();
    public static readonly List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();
}

public enum UM_TimeSpan { ALL_TIME }

public enum UM_CollectionType { GLOBAL }

public class UM_Score
{
    public long LongScore;
}

public class UM_Leaderboard
{
    readonly long best;

    public UM_Leaderboard(long best)
    {
        this.best = best;
    }

    /// <summary>
    /// The time span and collection arguments are ignored, so every query gives the same best score
    /// kept by SubmitScore.
    /// </summary>
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        return new UM_Score { LongScore = best };
    }
}

public class UM_Result : Result
{
    public UM_Result() { }
    public UM_Result(Error error) : base(error) { }
}

public class UM_LeaderboardResult : UM_Result
{
    public UM_Leaderboard Leaderboard;

    public UM_LeaderboardResult(Error error, UM_Leaderboard leaderboard) : base(error)
    {
        Leaderboard = leaderboard;
    }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    public static event Action<UM_Result> ActionFriendsListLoaded;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    public List<string> FriendsList = new List<string>();

    public bool IsConnected { get { return GameCenterManager.IsInitialized; } }

    /// <summary>
    /// Success still leaves FriendsList empty, because no friends are ever loaded into it.
    /// </summary>
    public void LoadFriends()
    {
        if (ActionFriendsListLoaded != null) ActionFriendsListLoaded(IsConnected ? new UM_Result() : new UM_Result(new Error(1, "not connected")));
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        UM_LeaderboardResult result;
        if (!IsConnected)
        {
            result = new UM_LeaderboardResult(new Error(1, "not connected"), null);
        }
        else
        {
            long best;
            if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
            result = new UM_LeaderboardResult(null, new UM_Leaderboard(scores[leaderboardId]));
        }
        if (ActionScoreSubmitted != null) ActionScoreSubmitted(result);
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        long best;
        Debug.Log("[leaderboard " + leaderboardId + "] " + (scores.TryGetValue(leaderboardId, out best) ? "best score " + best : "no score"));
    }

    public void ShowAchievementsUI()
    {
        foreach (KeyValuePair<string, GK_AchievementTemplate> a in GameCenterManager.Achievements) Debug.Log("[achievement " + a.Key + "] " + a.Value._progress);
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Debug.Log("[share sheet] cancelled: " + caption + " " + message);
    }
}
