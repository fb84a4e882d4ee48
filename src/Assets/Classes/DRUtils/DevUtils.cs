/*
 * Answers build and device questions for the rest of the game. Build flags are compile-time
 * constants, and platform tests read Application.platform. The tests build on each other: isMobile
 * joins the Android and iOS tests, isTablet and isPhone rest on isMobile, and shouldUseSteam and
 * isSupportingShareTools rest on the standalone and console tests. A few methods look into UI
 * state instead: help modals, the feedback window and tooltips.
 */
using UnityEngine;
using InControl;

public class DevUtils
{
	// build flags: this build is the full standalone game
	public const bool IS_DEMO = false;
	public const bool IS_DEMO_EVENT = false;
	public const bool IS_BETA = false;
	public const bool IS_F2P = false;
	public const bool IS_DRM_FREE = false;
	public const bool IS_DUNGEON_CREATOR_ONLY = false;
	public const bool IS_SCREENSHOT = false;
	public const bool IS_DEBUG = false;
	public const bool IS_NETWORK_RESTRICTED = false;
	public const bool IS_SOCIAL_NETWORK_RESTRICTED = false;
	public const bool CLOUD_ENABLED_ON_MOBILE = false;
	public const bool SHOW_CLOUD_IN_SETTINGS = true;

	public const bool isSkinEnabled = true;
	public const bool isPirateEnabled = true;
	public const bool isInfiniteDungeonEnabled = true;
	public const int numberOfDLCReleased = 2;
	public const float CHAR_SCALING = 1f;
	public const string DR_CLOUD_SAVE_NAME = "DungeonRushersSave";
	public const string currentVersionNumber = "1.0.0";

	private const int DEMO_QUEST_LIMIT = 5;
	private const string NO_DEVICE_NAME = "None";
	private const float TABLET_MAX_RATIO = 1.5f;

	public static bool isAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool isIOS()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isMobile()
	{
		return isAndroid() || isIOS();
	}

	public static bool isPS4()
	{
		return Application.platform == RuntimePlatform.PS4;
	}

	public static bool isConsole()
	{
		return isPS4();
	}

	public static bool isStandAlone()
	{
		RuntimePlatform p = Application.platform;
		return p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.LinuxPlayer
			|| p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.OSXEditor || p == RuntimePlatform.LinuxEditor;
	}

	public static bool shouldUseSteam()
	{
		return isStandAlone();
	}

	public static bool hasAGamePad()
	{
		// A device reporting the name "None" counts as no gamepad.
		return InputManager.ActiveDevice.Name != NO_DEVICE_NAME;
	}

	/// <summary>
	/// A tablet is a mobile screen whose long side is under 1.5 times its short side: 2048x1536
	/// gives 1.33, a tablet, and 1920x1080 gives 1.78, a phone. The shortSide check keeps a
	/// zero-sized screen from dividing by zero.
	/// </summary>
	public static bool isTablet()
	{
		float longSide = Mathf.Max(Screen.width, Screen.height);
		float shortSide = Mathf.Min(Screen.width, Screen.height);
		return isMobile() && shortSide > 0 && longSide / shortSide < TABLET_MAX_RATIO;
	}

	public static bool isPhone()
	{
		return isMobile() && !isTablet();
	}

	public static bool isPowerfulDevice()
	{
		// systemMemorySize is in megabytes, so mobiles need about 2 GB; every non-mobile platform
		// passes.
		return !isMobile() || SystemInfo.systemMemorySize >= 2000;
	}

	public static bool isInChinese()
	{
		return Strings.getCurrentLanguage() == SystemLanguage.Chinese.ToString();
	}

	public static bool isSupportingShareTools()
	{
		return !isConsole() && !IS_SOCIAL_NETWORK_RESTRICTED;
	}

	/// <summary>
	/// Reads the number after "API-" up to the next space, so "... API-28 (...)" gives 28. The
	/// result is 0 when the marker is missing or the text is not a number.
	/// </summary>
	public static int GetAndroidSDKLevel()
	{
		string os = SystemInfo.operatingSystem;
		int index = os.IndexOf("API-");
		int level = 0;
		if (index >= 0)
		{
			int.TryParse(os.Substring(index + 4).Split(' ')[0], out level);
		}
		return level;
	}

	public static bool IsOnHackedAndroidVersion()
	{
		return isAndroid() && PlayerModel.Instance.player.isOnHackedVersion;
	}

	/// <summary>
	/// Returns the demo limit of 5 in every build, whatever the flags are set to.
	/// </summary>
	public static int getQuestLimitForBuildType()
	{
		return DEMO_QUEST_LIMIT;
	}

	/// <summary>
	/// The demo flags are checked before beta; with this build's flags the result is the empty
	/// string.
	/// </summary>
	public static string getDescriptionForBuildType()
	{
		if (IS_DEMO || IS_DEMO_EVENT)
		{
			return "DEMO";
		}
		if (IS_BETA)
		{
			return "BETA";
		}
		return string.Empty;
	}

	public static bool hasAnyHelpModalOpen()
	{
		return RaycastDetector.isAnyHelpOpen();
	}

	public static bool isFeedbackWindowOpen()
	{
		// Looks for an instantiated copy by its "(Clone)" name, and counts it only while it is
		// active in the hierarchy.
		GameObject window = GameObject.Find("feedbackWindow(Clone)");
		return window != null && window.activeInHierarchy;
	}

	public static void closeAllTooltips()
	{
		// FindGameObjectsWithTag returns active objects only, so each tooltip now shown gets
		// hidden.
		foreach (GameObject tooltip in GameObject.FindGameObjectsWithTag("tooltip"))
		{
			tooltip.SetActive(false);
		}
	}
}
