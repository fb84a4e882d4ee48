/*
 * Routes a debug message by platform when DevUtils.IS_DEBUG is set: Android and the editor write
 * it to the Unity console, and iOS shows it as a native popup.
 */
namespace utils
{

	public class DebugUtils
	{
		public static void displayMessage(string title, string text)
		{
			if (DevUtils.IS_DEBUG)
			{
				if (DevUtils.isAndroid())
				{
					UnityEngine.Debug.Log(title + " : " + text);
				}
				if (DevUtils.isIOS())
				{
					IOSNativePopUpManager.showMessage(title, text);
				}
				if (UnityEngine.Application.isEditor)
				{
					UnityEngine.Debug.Log(title + " : " + text);
				}
			}
		}
		private static void OnMessageClose()
		{
			UnityEngine.Debug.Log("message closed");
		}
	}
}
