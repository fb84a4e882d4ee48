/*
 * Turns a skill-tree link node gold once every talent it connects is at full rank, and checks this
 * again each frame in LateUpdate. It reads talent levels from the selected warrior, or from a test
 * warrior when none is selected. Unlocking swaps the current sprite for its _gold variant by name,
 * and locking puts back the horizontal node sprite when the current one is gold or missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TalentNode : MonoBehaviour {
    /// <summary>
    /// Talent ids this node depends on. An empty list leaves the node unlocked.
    /// </summary>
    public List<int> linkedTalentIdList;

    public void LateUpdate() {
        Refresh();
    }

    public void Refresh() {
        Warrior nonSelectedWarrior = EquipmentMain.selectedWarrior;
        if (nonSelectedWarrior == null) {
            nonSelectedWarrior = LevelDesignTestHelper.fakeWarriorForSkillTree();
        }
        bool isUnlocked = true;
        foreach (int talentId in this.linkedTalentIdList) {
            Talent t = GameModel.Instance.getTalentWithId(talentId);
            int level = nonSelectedWarrior.getLevelOfTalent(t.talentId);
            // A talent counts only at its maximum level, so 2 of 3 ranks keeps the node locked.
            if (level < t.nbLevel) {
                isUnlocked = false;
            }
        }
        if (isUnlocked) {
            setAsUnlocked();
        } else {
            setAsLocked();
        }
    }

    public void setAsLocked() {
        Sprite sprite = this.GetComponent<Image>().sprite;
        string s = sprite == null ? string.Empty : sprite.name;
        if (s.Contains("_gold") || sprite == null) {
            this.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/talents/UI/node_horizontal");
        }
    }

    public void setAsUnlocked() {
        Sprite sprite = this.GetComponent<Image>().sprite;
        if (sprite == null) {
            return;
        }
        string s = sprite.name;
        // The name check stops the swap from repeating each frame and looking for a _gold_gold
        // sprite.
        if (!s.Contains("_gold")) {
            this.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/talents/UI/" + s + "_gold");
        }
    }
}
