/*
 * Fills the bottom-screen fighter panel. loadForFighter first destroys leftover effect displays,
 * then shows the fighter's face and localized name, sizes three bars from current and maximum
 * life, mana and stamina, and rebuilds the effect list from the fighter's applied effects. A click
 * reaches OnMouseDown, which checks the fight model's interaction gate before calling showDetail.
 * showDetail passes the stored fighter to the full-detail panel once that panel is loaded.
 * selectedFighter is the state shared by both paths, so a click shows whichever fighter
 * loadForFighter last received.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InfoFighter : MonoBehaviour
{
    /// <summary>
    /// Set by loadForFighter and read by showDetail when the panel is clicked.
    /// </summary>
    public Fighter selectedFighter;
    public GameObject fighterFace;
    public Text nameText;

    /// <summary>
    /// barreList and textList are read by index, 0 life, 1 mana and 2 stamina, so each needs at
    /// least three entries.
    /// </summary>
    public List<GameObject> barreList;
    public List<Text> textList;
    public GameObject effectInfoContainer;

    public infoStatsContainer infoStatsContainer;

    public GameObject detailEffectInfoContainer;
    public GameObject rlist;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void loadForFighter(Fighter fighter)
    {
        // Removes every object tagged EffectInfo in the whole scene, not only children of this
        // panel.
        GameObject[] effectInfoList = GameObject.FindGameObjectsWithTag("EffectInfo");
        foreach (GameObject go in effectInfoList)
        {
            Destroy(go);
        }

        selectedFighter = fighter;
        fighterFace.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(fighter.getFaceName());
        nameText.text = Strings.Get(fighter.getNameKey());
        ObjectWithCaract fightObj = fighter.getFighter();
        // With a zero maxLife the method stops after setting face and name, so bars and effects
        // keep their previous content; this also avoids dividing by zero below.
        if (fightObj.maxLife == 0)
        {
            Debug.Log("WTF ??? " + fighter.getFighter().life + "/" + fighter.getFighter().maxLife);
            return;
        }

        // The ratio becomes the bar's horizontal scale, e.g. 30 life of 120 gives 0.25 while the
        // text shows "30 / 120".
        float lifeBarSize = (float) fightObj.life / (float) fightObj.maxLife;
        textList.ElementAt(0).text = fightObj.life + " / " + fightObj.maxLife;
        barreList.ElementAt(0).GetComponent<RectTransform>().transform.localScale = new Vector3(lifeBarSize, 1, 0);

        float manaBarSize = (float) fightObj.mana / (float) fightObj.maxMana;
        textList.ElementAt(1).text = fightObj.mana + " / " + fightObj.maxMana;
        barreList.ElementAt(1).GetComponent<RectTransform>().transform.localScale = new Vector3(manaBarSize, 1, 0);

        float staminaBarSize = (float) fightObj.stamina / (float) fightObj.maxStamina;
        textList.ElementAt(2).text = fightObj.stamina + " / " + fightObj.maxStamina;
        barreList.ElementAt(2).GetComponent<RectTransform>().transform.localScale = new Vector3(staminaBarSize, 1, 0);

        // Children are copied into a separate list before Destroy is called, so the transform
        // hierarchy is not enumerated while it is being changed.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in effectInfoContainer.transform) children.Add(child.gameObject);
        children.ForEach(
            child => {
                Destroy(child);
                    return;
            }
            );

        foreach (EffectApplied effectApplied in fighter.getEffectManager().effectAppliedList)
        {
            // Creates one prefab instance per applied effect. Local position and scale are reset
            // after SetParent because parenting keeps the world transform by default.
            GameObject effectGo = (GameObject) Instantiate(Resources.Load("prefabs/fight/effectDisplay"));
            effectGo.GetComponent<EffectInformation>().loadForEffectApplied(effectApplied);
            effectGo.GetComponent<EffectInformation>().notInOverlay = true;
            effectGo.transform.SetParent(effectInfoContainer.transform);
            effectGo.transform.localPosition = new Vector3(0, 0, 0);
            effectGo.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void loadEffectInContainer(GameObject container)
    {
    }

    public void OnMouseDown()
    {
        // Clicks are ignored while the fight model disallows interaction.
        if (!FightModel.Instance.canInteract())
        {
            return;
        }
        showDetail();
    }

    public void showDetail()
    {
        // Does nothing until the fight main reports its detail panel as loaded.
        if (!FightModel.Instance.fightMain.detailLoaded)
        {
            return;
        }
        FightModel.Instance.fightMain.fighterFullDetail.loadForFighter(selectedFighter);
    }
}
