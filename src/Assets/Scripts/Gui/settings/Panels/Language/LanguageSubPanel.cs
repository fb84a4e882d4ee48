/*
 * Settings row for choosing the interface language. Start merges built-in languages and, except on
 * consoles, community translations into one dictionary, lists them in its order and selects the
 * saved preference. A list change maps the index back to a code, saves it, reloads strings,
 * refreshes texts and shows the warning panel only for community languages.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using InControl;

namespace settings{
public class LanguageSubPanel : SubPanelElement {

	public ListBox languageListBox;
	/// <summary>
	/// Maps a language code to its display name; community entries use their code as the name. Its
	/// enumeration order defines the list-box indices.
	/// </summary>
	private Dictionary<string,string> languages;
	/// <summary>
	/// Swallows at most one change event raised during setup; it is cleared by the first
	/// listBoxChanged call or one second after Start.
	/// </summary>
	private bool ignoreThisChangeLanguage=true;
	public CommunityTranslationPropositionPanel warningPanel;
	
	public LanguageSubPanel():base(){}
	
	// Use this for initialization
	public void Start () {
        base.Start();
        
		
		Debug.Log ("current language : "+Strings.getCurrentLanguage ());
		
		ignoreThisChangeLanguage = true;
		
		languages=new Dictionary<string, string>();
		
		foreach(KeyValuePair<string,string> lang in Strings.availableLanguages){
			languages.Add(lang.Key,lang.Value);
		}
		
		if(!DevUtils.isConsole()){
			foreach(KeyValuePair<string,string> lang in CommunityTranslationUtils.availableLanguages){
				languages.Add(lang.Key,lang.Key);
			}
		}

		List<int> indexList=new List<int>();
		List<string> languageNameList=new List<string>();
		int counter=0;
		int selectedList=0;
		foreach(KeyValuePair<string,string> lang in languages){
			indexList.Add(counter);
			
			languageNameList.Add(lang.Value);
			
			// If the saved preference matches no entry, index 0 stays selected and the warning
			// panel is left as it is.
			if(lang.Key.Equals(PlayerModel.Instance.settings.preferedLanguage)){
				selectedList=counter;
				
				if(CommunityTranslationUtils.availableLanguages.ContainsKey(PlayerModel.Instance.settings.preferedLanguage)){
						warningPanel.gameObject.SetActive(true);
						warningPanel.LoadForLanguage(PlayerModel.Instance.settings.preferedLanguage);
				}else{
						warningPanel.gameObject.SetActive(false);
				}
				
			}
			counter++;
		}
		
		languageListBox.SetOptions(indexList.ToArray(),languageNameList.ToArray(),null);
		languageListBox.SetSelectedIndex(selectedList);									
		
		languageListBox.onValueChanged = listBoxChanged;
		Invoke ("LetHimChangeLanguage", 1);
	}
	
	private void LetHimChangeLanguage(){
		ignoreThisChangeLanguage = false;
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		base.LateUpdate ();
		
		if(PlayerBindings.Instance.bindings.A.WasPressed){
			SceneTransition.LoadScene("SettingsScene");
		}
		
	}
	
	public override void validateAction(){
	}
	
	public override void leftArrow(){
		languageListBox.SetSelectedIndex(languageListBox.GetSelectedIndex()-1);
	}
	
	public override void rightArrow(){																													                                                      
		languageListBox.SetSelectedIndex(languageListBox.GetSelectedIndex()+1);
	}
	
	public void listBoxChanged(ListBox aListBox){
		if(ignoreThisChangeLanguage){
			ignoreThisChangeLanguage=false;
			return;
		}
		
		changeLanguage(aListBox.valueInt);
	}
	
	public void changeLanguage(int languageIndex){
		
		// This works because languages is not modified after Start, so Keys enumerate in the same
		// order used to build the options; for example, index 2 is the third code added.
		string languageAcronym = languages.Keys.ElementAt(languageIndex);
		Debug.Log ("change language : "+languageIndex+" = "+languageAcronym);
		
		changePreferedLanguage (languageAcronym);
		
		if(CommunityTranslationUtils.availableLanguages.ContainsKey(languageAcronym)){
			warningPanel.gameObject.SetActive(true);
			warningPanel.LoadForLanguage(languageAcronym);
		}else{
			warningPanel.gameObject.SetActive(false);
		}
		
		
	}
	
	public void changePreferedLanguage(string language){
		PlayerModel.Instance.settings.preferedLanguage=language;
		PlayerModel.Instance.settings.Save ();
		Strings.reloadForLang(language);
		
		// This runs after reloadForLang so the refreshed texts use the new language's strings.
		PlayerModel.Instance.settingsMain.refreshAllTexts();
	}
}
}
