/*
 * Rebuilds the stat list for one fighter: it destroys every object tagged statPrefab, then
 * instantiates one statPrefab per stat, in the reverse of the display order, and parents each one
 * here at local origin with unit scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class infoStatsContainer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void loadForFighter(Fighter fighter) {

        // The tag search covers the whole scene, so stat prefabs under any other container are
        // destroyed as well; Unity's Destroy takes effect at the end of the frame.
        GameObject[] allMonster = GameObject.FindGameObjectsWithTag("statPrefab");

        foreach (GameObject go in allMonster) {
            Destroy(go);
        }

        List<string> statList = StatsListing.orderedStatListForDisplay();
        statList.Reverse();

        foreach(string caract in statList) {
            GameObject statPrefab = (GameObject)Instantiate(Resources.Load("prefabs/fight/statPrefab"));

            // Each viewer gets the fighter's value for that stat name and is marked as not in an
            // overlay.
            statPrefab.GetComponent<CaractViewer>().loadWithCaract(fighter.getFighter().getCaractValue(caract), caract, null);
            statPrefab.GetComponent<CaractViewer>().notInOverlay = true;
            statPrefab.transform.SetParent(this.transform);
            statPrefab.transform.localScale = new Vector3(1, 1, 1);
            statPrefab.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
}
