/*
 * Holds the game's named colours as static fields built from 0–255 channel values. It also has
 * helpers that turn channel numbers or hex text into Unity colours, and it hands out per-theme and
 * per-portal colour lists.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ColorsUtil
{
	public static Color blueColorForEffect = colorFromRGB(84, 168, 255);
	public static Color darkOrangeText = colorFromRGB(214, 110, 30);
	public static Color darkYellowTitle = colorFromRGB(200, 158, 41);
	public static Color titleColor = colorFromRGB(236, 214, 160);
	public static Color goldColor = colorFromRGB(255, 200, 40);
	public static Color manaColor = colorFromRGB(60, 110, 255);
	public static Color redColor = colorFromRGB(220, 40, 40);
	public static Color lightGrey = colorFromRGB(190, 190, 190);

	private static Color[] portalColors = {
		colorFromRGB(80, 160, 255), colorFromRGB(255, 120, 40), colorFromRGB(120, 220, 80),
		colorFromRGB(220, 80, 220), colorFromRGB(255, 220, 60), colorFromRGB(60, 220, 220)
	};

	/// <summary>
	/// Divides each channel by 255 and leaves alpha at 1, so (255, 200, 40) gives roughly (1,
	/// 0.784, 0.157, 1).
	/// </summary>
	public static Color colorFromRGB(int r, int g, int b)
	{
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	// "RRGGBBAA"
	public static Color HexToColor(string hex)
	{
		// Each pair of characters is read as hex, so "FF800080" gives about (1, 0.502, 0, 0.502).
		// Six characters give full alpha, fewer than six make Substring throw, and a leading #
		// makes the parse throw.
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	// one background color per dungeon theme, theme 1 first
	public static List<Color> themeColorList()
	{
		// A new list is built on each call, so callers may change it freely.
		return new List<Color> {
			colorFromRGB(70, 80, 110), colorFromRGB(60, 100, 60), colorFromRGB(40, 110, 80),
			colorFromRGB(170, 130, 70), colorFromRGB(100, 60, 110)
		};
	}

	public static List<Color> getPortalColorList(int numberOfPortals)
	{
		List<Color> colors = new List<Color>();
		for (int i = 0; i < numberOfPortals; i++)
		{
			// The index wraps, so eight portals get the six colours and then the first two again;
			// zero or a negative count gives an empty list.
			colors.Add(portalColors[i % portalColors.Length]);
		}
		return colors;
	}
}
