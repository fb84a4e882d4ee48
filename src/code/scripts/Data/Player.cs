/*
 * Player progress stored as local data. The constructor gives every list an empty value and both
 * dates the current UTC time, and GetSkinManager recreates a null skinManager on demand.
 * getCurrentTheme and getItemLevel map quest numbers onto themes 1 to 4 through per-theme quest
 * counts, and preloadWithQuests marks every known quest finished.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using FacebookFriendsParsing;
using LitJson;
using UnityEngine;

public class Player : LocalDataObject
{
    public string STORAGE_FILE = "player.json";

    public int gold;
    public int currentQuestNumber;
    public int floorAchieved;
    public List<QuestFinished> questFinishedList;
    public OnlineProfile onlineProfile;
    public SkinManager skinManager;
    public List<string> dialogAlreadyViewed;
    public List<string> helpReadList;
    public List<int> themeUnlockedList;
    public List<int> unlockedIconList;
    public List<string> facebookIdList;
    public List<ArenaReward> arenaRewardList;
    public List<Item> itemsInShopList;
    public bool needRefreshShop;
    public bool pirateThemeUnlocked;
    public bool firstMobKilled;
    public bool animationForFlagHasBeenPlayed;
    public bool animationForSecondaryFlagHasBeenPlayed;
    public bool hasOpenedSkinPanelS2;
    public bool dontRemindForReview;
    public bool isOnHackedVersion;
    public string email;
    public DateTime lastSaveDatetime;
    public DateTime nextDateTimeAskReview;

    public Player()
    {
        questFinishedList = new List<QuestFinished>();
        onlineProfile = new OnlineProfile();
        skinManager = new SkinManager();
        dialogAlreadyViewed = new List<string>();
        helpReadList = new List<string>();
        themeUnlockedList = new List<int>();
        unlockedIconList = new List<int>();
        facebookIdList = new List<string>();
        arenaRewardList = new List<ArenaReward>();
        itemsInShopList = new List<Item>();
        needRefreshShop = true;
        lastSaveDatetime = DateTime.UtcNow;
        nextDateTimeAskReview = DateTime.UtcNow;
    }

    public SkinManager GetSkinManager()
    {
        if (skinManager == null)
        {
            skinManager = new SkinManager();
        }
        return skinManager;
    }

    public void RefreshFacebookFriendsWithTheGame()
    {
        FB.API("/me/friends", HttpMethod.GET, result =>
        {
            // On error the old facebookIdList is kept; on success the ids from the response's data
            // array replace it and the player is saved.
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("facebook friends : " + result.Error);
                return;
            }
            FacebookFriendList friendList = JsonMapper.ToObject<FacebookFriendList>(result.RawResult);
            facebookIdList = new List<string>();
            foreach (FacebookFriend friend in friendList.data)
            {
                facebookIdList.Add(friend.id);
            }
            Save();
        });
    }

    public int getCurrentTheme()
    {
        int theme = 1;
        int lastQuestOfTheme = DRUtils.getNumberOfQuestPerTheme(theme);
        // The theme advances while currentQuestNumber reaches the cumulative end of the current
        // theme, capped at 4; with 10 quests per theme, quest 10 gives theme 2 and quest 25 gives
        // theme 3.
        while (theme < 4 && currentQuestNumber >= lastQuestOfTheme)
        {
            theme++;
            lastQuestOfTheme += DRUtils.getNumberOfQuestPerTheme(theme);
        }
        return theme;
    }

    public int getItemLevel(int questNumber)
    {
        int numberOfQuests = 0;
        int minLevel = 1;
        for (int theme = 1; theme <= 4; theme++)
        {
            // numberOfQuests here is the first quest number of this theme, so minLevel ends as the
            // minimum of the last theme started at or before questNumber, and numberOfQuests ends
            // as the total of all four themes.
            if (questNumber >= numberOfQuests)
            {
                minLevel = GamblingUtils.getLevelMinForTheme(theme);
            }
            numberOfQuests += DRUtils.getNumberOfQuestPerTheme(theme);
        }
        // The level grows linearly over the total quest count, then is floored by the theme
        // minimum and capped at MAX_LEVEL; with MAX_LEVEL 50 and 40 quests, quest 20 gives 1 +
        // 1000 / 40 = 26.
        return System.Math.Min(ExpCalculator.MAX_LEVEL, System.Math.Max(minLevel, 1 + questNumber * ExpCalculator.MAX_LEVEL / numberOfQuests));
    }

    public void preloadWithQuests()
    {
        foreach (Quest quest in GameModel.Instance.GetQuestList())
        {
            // Existing entries are kept and missing ones are added with 100; currentQuestNumber
            // only grows, ending one above the highest quest number.
            if (!questFinishedList.Exists(o => o.questId == quest.number))
            {
                questFinishedList.Add(new QuestFinished(quest.number, 100));
            }
            if (currentQuestNumber <= quest.number)
            {
                currentQuestNumber = quest.number + 1;
            }
        }
    }
}
