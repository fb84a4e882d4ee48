/*
 * Shows the talent tree for the class of EquipmentMain.selectedWarrior, along with the warrior's
 * remaining talent points. loadTalentTree hides the current tree, then either reuses an instance
 * cached by tree name or instantiates and caches the prefab, fitting it into talentTreeContainer.
 * refreshTalentTree asks each talent line's first child TalentDisplayer to redraw. resetAllPoints
 * resets the warrior's levels and reloads the tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class TalentPanel : MonoBehaviour {
    public Text pointNumberText;

    public GameObject talentTreeContainer;

    private GameObject loadedSkillTree;

    public GameObject buttonAForInfo;

    public int selectedTalentIndex;

    //will keep one running instance of each skill tree for each classe in order to avoid lag any time user switch spells
    public Dictionary<string, GameObject> talentTreeCache = new Dictionary<string, GameObject>();

    public TalentPanel() { }

    public void loadTalentTree() {
        Warrior warrior = EquipmentMain.selectedWarrior;
        // The class name is title-cased with the current culture, so a class named "warrior" needs
        // the prefab prefabs/talents/talent_trees/Talents_Warrior.
        string talentTreeName = "Talents_" + CultureInfo.CurrentCulture.TextInfo.ToTitleCase(warrior.getClasse().name);

        if (loadedSkillTree != null) {
            loadedSkillTree.SetActive(false);
        }

        // A cached tree is reactivated and its talents redrawn. A newly created tree skips
        // refreshTalentTree.
        if (talentTreeCache.ContainsKey(talentTreeName)) {
            loadedSkillTree = talentTreeCache[talentTreeName];
            loadedSkillTree.SetActive(true);
            refreshTalentTree();
            refreshPointsNumber();
            return;
        }

        loadedSkillTree = (GameObject)Instantiate(Resources.Load("prefabs/talents/talent_trees/" + talentTreeName));
        talentTreeCache.Add(talentTreeName, loadedSkillTree);

        loadedSkillTree.transform.SetParent(talentTreeContainer.transform);
        loadedSkillTree.transform.localScale = new Vector3(1, 1, 1);
        // Adjust position and size of skill tree RectTransform
        RectTransform rectTransform = loadedSkillTree.GetComponent<RectTransform>();
        // Zero offsets make the tree's edges match its anchors inside the container.
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);

        loadedSkillTree.SetActive(true);

        refreshPointsNumber();

        // With a gamepad, the menu selection is set to selectedTalentIndex only when a new tree is
        // created.
        if (DevUtils.hasAGamePad()) {
            loadedSkillTree.transform.GetComponentInChildren<MenuWithSelectableElements>().currentSelectedItem = selectedTalentIndex;
        }
    }

    public void refreshTalentTree() {
        // Only direct children named "talents" are scanned. Each talent line must have at least
        // one child, because GetChild(0) throws on an empty one.
        foreach (Transform talents in loadedSkillTree.transform) {
            if (talents.gameObject.name.Equals("talents")) {
                //each talent
                foreach (Transform talentLine in talents) {
                    TalentDisplayer talentDisplayer = talentLine.transform.GetChild(0).GetComponent<TalentDisplayer>();

                    if (talentDisplayer != null) {
                        talentDisplayer.refresh();
                    }
                }
            }
        }
    }

    public void refreshPointsNumber() {
        Warrior warrior = EquipmentMain.selectedWarrior;
        pointNumberText.text = warrior.talentPoints.ToString();

        // Zero points show in red, any other count in green.
        if (warrior.talentPoints == 0) {
            pointNumberText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.RED;
        }
        else {
            pointNumberText.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.GREEN;
        }
    }

    public void resetAllPoints() {
        // Levels are reset before the reload, so the tree and the point count show the reset
        // state.
        EquipmentMain.selectedWarrior.reinitializeTalentLevels();
        loadTalentTree();
        refreshPointsNumber();
    }
}
