/*
 * Shared data types for the platform layer: platform and social network enums, player and friend
 * profiles, install details, and callback holders. Each callback holder pairs a success action
 * with an error action that takes a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// the platform of an online profile: the game's own builds run on Steam
public enum Platform {
    STEAM
}

public enum SocialNetworkType {
    FACEBOOK,
    TWITTER,
    WEIBO,
    OTHER
}

public class PlayerInfos {
    public string name;
    public string platformId;
    public Sprite platformSprite;
}

/// <summary>
/// Holds both handlers for GetPlayerInfos: success receives a PlayerInfos and error receives a
/// string.
/// </summary>
public class PlayerInfosCallback {
    public Action<PlayerInfos> success;
    public Action<string> error;

    public PlayerInfosCallback(Action<PlayerInfos> onSuccess, Action<string> onError) {
        this.success = onSuccess;
        this.error = onError;
    }
}

public class PlayerFriendListCallback {
    public Action<List<PlatformFriend>> success;
    public Action<string> error;

    public PlayerFriendListCallback(Action<List<PlatformFriend>> onSuccess, Action<string> onError) {
        this.success = onSuccess;
        this.error = onError;
    }
}

public class PlatformFriend {
    public enum StatusEnum {
        ONLINE,
        OFFLINE
    }

    public string platformId;
    public string name;
    public StatusEnum status;
    public Sprite iconSprite;

    public PlatformFriend() {}

    /// <summary>
    /// Sets only platformId; name, status and iconSprite keep their defaults.
    /// </summary>
    public PlatformFriend(string platformId) {
        this.platformId = platformId;
    }
}

public class InstallInfos {
    public bool installed;
    public ulong punSizeOnDisk;
    public string pchFolder;
    public uint cchFolderSize = 1024;
    public uint punTimeStamp;
}

public class GetUserVoteCallback {
}
