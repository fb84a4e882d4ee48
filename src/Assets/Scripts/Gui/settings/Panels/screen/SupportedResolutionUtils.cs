/*
 * Reads the size from the SupportedResolution member name itself. It drops the first two
 * characters and splits the rest at 'x' into width and height. GetResolutionString prints them as
 * "width x height".
 */
using System;

public class SupportedResolutionUtils {

	public static ScreenDimensions GetDimensionsForRes(SupportedResolution resolution) {
		string[] size = resolution.ToString().Substring(2).Split('x');
		return new ScreenDimensions(Int32.Parse(size[0]), Int32.Parse(size[1]));
	}

	public static string GetResolutionString(SupportedResolution resolution) {
		ScreenDimensions dimensions = GetDimensionsForRes(resolution);
		return dimensions.width + " x " + dimensions.height;
	}
}
