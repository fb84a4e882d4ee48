/*
 * A player's serializable online profile: name, icon, arena points and league, online save state,
 * platform credentials and the dungeon shared online. League text and sprite both come from
 * getLeague, which ranks points against ascending thresholds.
 */
using System;
using UnityEngine;

[Serializable]
public class OnlineProfile
{
    /// <summary>
    /// League thresholds in ascending points; the league is the index of the last one reached.
    /// </summary>
    private static int[] LEAGUE_MIN_POINTS = { 0, 1000, 1500, 2000 };

    public string playerName;
    public string iconName;
    public int points;
    public int lastMonthPoints;
    public int created;
    public bool savedOnline;
    public string deviceId;
    public string secretKey;
    public Platform platform;
    public Dungeon dungeon;

    public OnlineProfile()
    {
        // A new profile starts with an empty name, so alreadySaved is false until a name is set.
        playerName = string.Empty;
        iconName = "icon1";
    }

    public bool alreadySaved()
    {
        return savedOnline && !string.IsNullOrEmpty(playerName);
    }

    public int getLeague()
    {
        int league = 0;
        // Checks every threshold and keeps the last index passed: 1700 points pass 0, 1000 and
        // 1500, giving league 2; points below 0 keep league 0.
        for (int i = 0; i < LEAGUE_MIN_POINTS.Length; i++)
        {
            if (points >= LEAGUE_MIN_POINTS[i])
            {
                league = i;
            }
        }
        return league;
    }

    public string getLeagueText()
    {
        return Strings.Get("LEAGUE_" + getLeague());
    }

    public Sprite getLeagueSprite()
    {
        return Resources.Load<Sprite>("sprites/arena/league_" + getLeague());
    }

    public string getRankText()
    {
        return points + " " + Strings.Get("ARENA_POINTS");
    }

    public string GetNameForSharing()
    {
        return playerName;
    }

    public Sprite GetProfileImageSprite()
    {
        // An icon named after the platform uses the platform's picture, but only once player infos
        // are loaded; otherwise the icon name is a Resources path.
        if (iconName != null && iconName.Equals(PlatformIntegrationManager.Instance.platformService.GetPlatformName()) && OnlineModel.Instance.playerInfos != null)
        {
            return OnlineModel.Instance.playerInfos.platformSprite;
        }
        return Resources.Load<Sprite>("sprites/icons/" + iconName);
    }
}
