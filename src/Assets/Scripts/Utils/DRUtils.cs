/*
 * Static lookups from a theme to its quest count and from a character class and skin number to a
 * theme.
 */
using UnityEngine;

public class DRUtils
{
    public DRUtils()
    {
    }

	/// <summary>
	/// Themes 1 to 4 have fixed counts; any other theme logs an error and returns 0.
	/// </summary>
	public static int getNumberOfQuestPerTheme(int theme){
		switch (theme) {
		case 1:
			return 10;
		case 2:
			return 19;

		case 3:
			return 19;
		case 4:
			return 21;
		}
		Debug.LogError("getNumberOfQuestPerTheme not implemented for theme : "+theme);
		return 0;
	}

	/// <summary>
	/// Pairs not listed fall through to skinNumber + 1, e.g. class 0 skin 1 gives 2, and class 3,
	/// which has no case, skin 2 gives 3.
	/// </summary>
	public static int getThemeForSkin(int classeId, int skinNumber){
		switch (classeId) {
		case 0:
			switch (skinNumber) {
			case 0:
				return 1;

			case 3:
				return 5;
			}
			break;
		case 1:
			switch (skinNumber) {
			case 0:
				return 1;
			case 1:
				return 4;
			}

			break;
		case 2:
			switch (skinNumber) {
			case 0:
				return 1;
			case 1:
				return 4;
			case 2:
				return 2;
			case 3:
				return 5;
			}
			break;
		case 4:
			switch (skinNumber) {
			case 0:
				return 2;
			case 1:
				return 3;
			case 2:
				return 4;
			case 3:
				return 5;
			}
			break;
		case 5:
			switch (skinNumber) {
			case 0:
				return 4;
			case 1:
				return 3;
			case 2:
				return 2;
			}
		break;
		case 6:
			switch (skinNumber) {
			case 0:
				return 3;
			case 1:
				return 1;
			case 2:
				return 2;
			}
		break;
		case 7:
			switch (skinNumber) {
			case 0:
				return 4;
			case 1:
				return 1;
			case 2:
				return 2;
			}
		break;
		case 8:
			switch (skinNumber) {
			case 0:
				return 1;
			case 1:
				return 4;
			case 2:
				return 3;
			}
		break;
		case 9:
			switch (skinNumber) {
			case 0:
				return 3;
			case 1:
				return 1;
			case 2:
				return 4;
			}
		break;
		}
		return skinNumber+1;
	}
}
