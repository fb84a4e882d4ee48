/*
 * Static screen helpers: scale factors against a 1024×640 reference, aspect-ratio checks on the
 * main camera, and a resolution change.
 */
using UnityEngine;

public class ScreenUtil
{
	public static float getScreenRateX()
	{
		return (Screen.width/1024f);
	}

	public static float getScreenRateY()
	{
		return (Screen.height/640f);
	}

	public static bool is16on9Screen()
	{
		// The ranges are half-open. For example, 1920×1080 gives 1.777, which counts as 16:9.
		return (Camera.main.aspect >= 1.7 && Camera.main.aspect < 1.8);
	}
	
	public static bool is16on10Screen()
	{
		return (Camera.main.aspect >= 1.6 && Camera.main.aspect < 1.7);
	}

	public static bool isOn5on4Screen()
	{
		return (Camera.main.aspect >= 1.25 && Camera.main.aspect < 1.33);
	}

	public static void changeScreenResolution(ScreenDimensions size, bool fullscreen)
	{
		Screen.SetResolution(size.width, size.height, fullscreen);
	}


}
