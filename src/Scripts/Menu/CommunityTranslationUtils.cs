/*
 * Lists the languages players translate and tells whether the device's system language is one of
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommunityTranslationUtils {
	// languages translated by players: language -> page where the translation is made
	public static Dictionary<string, string> availableLanguages = new Dictionary<string, string> {
		{ SystemLanguage.Polish.ToString(), "https://translate.gameservice.example/polish" },
		{ SystemLanguage.Korean.ToString(), "https://translate.gameservice.example/korean" },
		{ SystemLanguage.Turkish.ToString(), "https://translate.gameservice.example/turkish" }
	};

	public static bool IsCurrentLanguageAvailableForCommunity() {
		// Keys are SystemLanguage enum names, so they match Application.systemLanguage.ToString()
		// exactly.
		return availableLanguages.ContainsKey(Application.systemLanguage.ToString());
	}
}
