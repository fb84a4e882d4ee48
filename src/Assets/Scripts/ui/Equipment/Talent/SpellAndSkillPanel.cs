/*
 * Switches a talent view between a spell container and a skill container. The tab button of the
 * visible container is disabled and the other is enabled. initialize and switchToSpells give the
 * same state. Start only shows spells and disables the in-fight button, leaving the skill
 * container and out-fight button as set in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellAndSkillPanel : MonoBehaviour
{

    public GameObject spellContainer;
    public GameObject skillContainer;

    public Button infightButton;
    public Button outfightButton;

    // Use this for initialization
    void Start()
    {
        spellContainer.SetActive(true);
        infightButton.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void initialize()
    {
        spellContainer.SetActive(true);
        infightButton.interactable = false;

        skillContainer.SetActive(false);
        outfightButton.interactable = true;
    }

    public void switchToSkills()
    {
        spellContainer.SetActive(false);
        infightButton.interactable = true;

        skillContainer.SetActive(true);
        outfightButton.interactable = false;
    }

    public void switchToSpells()
    {
        spellContainer.SetActive(true);
        infightButton.interactable = false;

        skillContainer.SetActive(false);
        outfightButton.interactable = true;
    }
}
