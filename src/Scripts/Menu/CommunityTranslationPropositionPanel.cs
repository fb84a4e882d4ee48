using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the invitation to help translate into a language, followed by that language's translation
/// page.
/// </summary>
public class CommunityTranslationPropositionPanel : MonoBehaviour {
	public Text propositionText;

	public void LoadForLanguage(string language) {
		// The language must be a key of CommunityTranslationUtils.availableLanguages, or the
		// dictionary lookup throws.
		propositionText.text = Strings.Get("COMMUNITY_TRANSLATION_PROPOSITION").Replace("%s", language) + "\n" + CommunityTranslationUtils.availableLanguages[language];
	}
}
