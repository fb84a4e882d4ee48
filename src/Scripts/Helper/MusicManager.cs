/*
 * Builds music resource names from a type, a theme and a random track number. It also tests
 * whether the playing track belongs to a type by checking its name prefix. Theme 5 is treated as
 * theme 1 in every method.
 */
using UnityEngine;

public class MusicManager {
	private static int NB_MUSIC_MENU = 2;
	private static int NB_MUSIC_FIGHT = 1;
	private static int NB_MUSIC_BOSS = 1;
	private static int NB_EXPLO_THEME_1 = 2;
	private static int NB_EXPLO_THEME_2 = 2;
	private static int NB_EXPLO_THEME_3 = 2;
	private static int NB_EXPLO_THEME_4 = 2;
	private static int NB_MUSIC_CREATION = 1;

	/// <summary>
	/// Track count per type. For exploration the count depends on themes 1 to 4; any other theme,
	/// or an unhandled type, gives 0.
	/// </summary>
	public static int getNumberOfMusic(MusicType musicType, int theme) {
		if (theme == 5) {
			theme = 1;
		}
		switch (musicType) {
		case MusicType.MENU:
			return NB_MUSIC_MENU;

		case MusicType.FIGHT:
			return NB_MUSIC_FIGHT;

		case MusicType.BOSS:
			return NB_MUSIC_BOSS;

		case MusicType.EXPLORATION:

			switch (theme) {
			case 1:
				return NB_EXPLO_THEME_1;
			case 2:
				return NB_EXPLO_THEME_2;
			case 3:
				return NB_EXPLO_THEME_3;
			case 4:
				return NB_EXPLO_THEME_4;
			default:
				Debug.LogError("theme not manage for music");
				break;
			}
			break;
		case MusicType.DUNGEON_CREATION:
			return NB_MUSIC_CREATION;
			
		default:
			break;
		}
		return 0;
	}

	public static string getPrefixForType(MusicType musicType, int theme) {
		if (theme == 5) {
			theme = 1;
		}
		switch (musicType) {
		case MusicType.MENU:
			return "menu";

		case MusicType.FIGHT:
			// The theme number goes into the name, for example fight theme 3 gives
			// fight_theme_3_music_.
			return "fight_theme_"+theme+"_music_";

		case MusicType.BOSS:
			return "fight_boss_";

		case MusicType.EXPLORATION:
			return "exploration_theme_"+theme+"_music_";

		case MusicType.DUNGEON_CREATION:
			return "dungeon_creation";

		default:
			break;
		}
		return "other";
	}

	public static string generateMusic(MusicType musicType) {
		// Passes theme 0, which only changes the result for FIGHT and EXPLORATION.
		return generateMusic(musicType, 0);

	}

	public static string generateMusic(MusicType musicType, int theme) {
		if (theme == 5) {
			theme = 1;
		}
		// Example: MENU has 2 tracks, so Random.Range(1, 3) picks 1 or 2 (the int upper bound is
		// exclusive) and gives menu1 or menu2. A count of 0 makes Range(1, 1) return 1.
		int nb = getNumberOfMusic(musicType, theme);
		if (nb == 1) {
			return getPrefixForType(musicType, theme)+1;
		} else {
			int randResult = Random.Range (1, nb+1);
			return getPrefixForType(musicType, theme)+randResult;
		}
	}

	public static bool doesCurrentMusicIsType(MusicType musicType) {
		return doesCurrentMusicIsType(musicType, 0);
	}

	public static bool doesCurrentMusicIsType(MusicType musicType, int theme) {
		if (theme == 5) {
			theme = 1;
		}
		if(MusicHelper.Instance == null || MusicHelper.Instance.currentPlaying == null) {
			return false;
		}
		// A substring test, so the prefix menu matches both menu1 and menu2.
		return MusicHelper.Instance.currentPlaying.Contains(getPrefixForType(musicType, theme));
	}
}
