// Stand-in for Stan's Assets Android Native and Google Play (AN_, GP_): the licence request is always refused (answered on the next frame), permission requests are cancelled (nothing granted), saved games live in <persistentDataPath>/GooglePlaySnapshots, push registration fails (no Google service here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidNativeSettings
{
    public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();

    public string base64EncodedPublicKey = string.Empty;
}

public enum AN_LicenseStatusCode { Allow, Dontallow, Error }

public enum AN_LicenseErrorCode { None, NotLicensed, Retry }

public class AN_LicenseRequestResult
{
    public AN_LicenseStatusCode Status;
    public AN_LicenseErrorCode Error;
}

public class AN_LicenseManager : Singleton<AN_LicenseManager>
{
    public static event Action<AN_LicenseRequestResult> OnLicenseRequestResult;

    public void StartLicenseRequest(string base64PublicKey)
    {
        StartCoroutine(Refuse());
    }

    IEnumerator Refuse()
    {
        yield return null;
        if (OnLicenseRequestResult != null) OnLicenseRequestResult(new AN_LicenseRequestResult { Status = AN_LicenseStatusCode.Dontallow, Error = AN_LicenseErrorCode.None });
    }
}

public enum AN_Permission { CAMERA, WRITE_EXTERNAL_STORAGE }

public class AN_GrantPermissionsResult
{
    public Dictionary<AN_Permission, bool> RequestedPermissionsState = new Dictionary<AN_Permission, bool>();
}

public class PermissionsManager : Singleton<PermissionsManager>
{
    static readonly Dictionary<AN_Permission, bool> answers = new Dictionary<AN_Permission, bool>();

    public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;

    public static bool IsPermissionGranted(AN_Permission permission)
    {
        bool granted;
        return answers.TryGetValue(permission, out granted) && granted;
    }

    public void RequestPermissions(params AN_Permission[] permissions)
    {
        AN_GrantPermissionsResult result = new AN_GrantPermissionsResult();
        foreach (AN_Permission p in permissions) result.RequestedPermissionsState[p] = answers[p] = false;
        if (ActionPermissionsRequestCompleted != null) ActionPermissionsRequestCompleted(result);
    }
}

public class GP_SnapshotMeta
{
    public string Title;
}

public class GP_Snapshot
{
    public string stringData;
    public GP_SnapshotMeta meta = new GP_SnapshotMeta();

    public GP_Snapshot(string title, string data)
    {
        meta.Title = title;
        stringData = data;
    }
}

public class GP_SpanshotLoadResult : Result
{
    public GP_Snapshot Snapshot;

    public GP_SpanshotLoadResult(GP_Snapshot snapshot, Error error) : base(error)
    {
        Snapshot = snapshot;
    }

    public string Message { get { return IsSucceeded ? "OK" : Error.Message; } }
}

public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot;
    public GP_Snapshot ConflictingSnapshot;

    public void Resolve(GP_Snapshot snapshot)
    {
        GooglePlaySavedGamesManager.Write(snapshot);
    }
}

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    static string Folder { get { return Path.Combine(Application.persistentDataPath, "GooglePlaySnapshots"); } }

    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    /// <summary>
    /// Nothing in this stub raises ActionConflict, so its handlers never run; the real manager
    /// raises it when Google Play reports conflicting versions of a snapshot.
    /// </summary>
    public static event Action<GP_SnapshotConflict> ActionConflict;

    internal static void Write(GP_Snapshot snapshot)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, snapshot.meta.Title), snapshot.stringData);
    }

    /// <summary>
    /// The result is raised before this method returns, whereas the real manager answers after
    /// Google Play replies.
    /// </summary>
    public void LoadSpanshotByName(string name)
    {
        string file = Path.Combine(Folder, name);
        GP_SpanshotLoadResult result = File.Exists(file)
            ? new GP_SpanshotLoadResult(new GP_Snapshot(name, File.ReadAllText(file)), null)
            : new GP_SpanshotLoadResult(null, new Error(4, "no snapshot named " + name));
        if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result);
    }

    /// <summary>
    /// description, image and playedTime are ignored here and the result is raised at once; Google
    /// Play stores them with the snapshot and answers asynchronously.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, Texture2D image, string data, long playedTime)
    {
        GP_Snapshot snapshot = new GP_Snapshot(name, data);
        Write(snapshot);
        if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult(snapshot, null));
    }
}

public class GP_GCM_RegistrationResult : Result
{
    public string RegistrationDeviceId;

    public GP_GCM_RegistrationResult(Error error) : base(error) { }
}

public class GoogleCloudMessageService : Singleton<GoogleCloudMessageService>
{
    public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;

    public void RgisterDevice()
    {
        if (ActionCMDRegistrationResult != null) ActionCMDRegistrationResult(new GP_GCM_RegistrationResult(new Error(1, "Google Cloud Messaging is not available")));
    }
}
