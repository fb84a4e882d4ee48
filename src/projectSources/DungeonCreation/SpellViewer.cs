/*
 * Shows a spell's icon and details for a monster; spellId is a position in GameModel's spell list,
 * not a searched id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SpellViewer : MonoBehaviour {
  public Image spellImage;
  public SpellDetail spellDetail;

  public void loadSpellInfos(int spellId, Monster monster) {
    Spell spell = GameModel.Instance.spellList.ElementAt(spellId);
    spellImage.sprite = Resources.Load<Sprite>(spell.getSpriteName());
    spellDetail.loadSpellDetails(spell, monster, null, monster.getEffectLevel());
  }
}
