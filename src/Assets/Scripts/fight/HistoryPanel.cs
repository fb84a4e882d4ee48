/*
 * Fills and scrolls the fight history list. loadHistory removes earlier rows, then adds one row
 * per recorded turn, newest first, each followed by one row per damage result of that turn.
 * LateUpdate shifts the list container by 35 units whenever up or down is pressed on either
 * movement binding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using InControl;

public class HistoryPanel : MonoBehaviour {

    public GameObject historyListContainer;

    void Start () {
	
	}

    void Update () {
	
	}

    void LateUpdate () {
        if ( (PlayerBindings.Instance.bindings.move.Down.WasPressed) || (PlayerBindings.Instance.bindings.rightMove.Down.WasPressed) ){
            Vector3 lastPos = this.historyListContainer.transform.localPosition;
            // Pressing down raises the container, which brings the rows further down into view.
            lastPos.y += 35;
            this.historyListContainer.transform.localPosition = lastPos;
        }
        if ( (PlayerBindings.Instance.bindings.move.Up.WasPressed) || (PlayerBindings.Instance.bindings.rightMove.Up.WasPressed) ){
            Vector3 lastPos = this.historyListContainer.transform.localPosition;
            lastPos.y -= 35;
            this.historyListContainer.transform.localPosition = lastPos;
        }
    }

    public void loadHistory(){
        GameObject[] existingHistoryRows = GameObject.FindGameObjectsWithTag("historyRow");
        foreach(GameObject existingHistoryRow in existingHistoryRows){
            Destroy(existingHistoryRow);
        }
        List<FightHistoryTurn> inverseList = FightModel.Instance.getClonedHistoryList();
        // Reversed so the latest turn is listed first.
        inverseList.Reverse();
        Debug.Log("show number of turn history : " + inverseList.Count);

        foreach (FightHistoryTurn turn in inverseList) {
            GameObject historyRowGo = (GameObject)Instantiate(Resources.Load("prefabs/fight/historyRowPrefab"));
            historyRowGo.GetComponent<HistoryRow>().loadForSpellLaunch(turn);
            historyRowGo.transform.SetParent(this.historyListContainer.transform);
            // Scale and position are reset after parenting so they apply in the container's local
            // space.
            historyRowGo.transform.localScale = new Vector3(1,1,1);
            historyRowGo.transform.localPosition = new Vector3(0,0,0);

            int resultCounter = 1;
            int resultSize = turn.historyDamageResultList.Count;

            foreach(HistoryDamageResult result in turn.historyDamageResultList){

                // Only the last result of a turn may show its label. For example, with three
                // results, only the third gets true.
                bool isLastDamageResult = (resultCounter == resultSize);

                GameObject damageResultRow = (GameObject)Instantiate(Resources.Load("prefabs/fight/historyRowPrefab"));

                if(result.damage != 0){
                    // A damage row shows the label only when no effect part follows for the same
                    // result.
                    bool showLabel = ((isLastDamageResult) && (result.effect == null));
                    damageResultRow.GetComponent<HistoryRow>().loadForDamageResult(result,showLabel);

                }


                if(result.effect != null){
                    damageResultRow.GetComponent<HistoryRow>().loadAffectedByEffect(result,isLastDamageResult);
                    damageResultRow.transform.SetParent(this.historyListContainer.transform);
                    damageResultRow.transform.localScale = new Vector3(1,1,1);
                    damageResultRow.transform.localPosition = new Vector3(0,0,0);
                }

                // A single row can combine damage, effect, invocation and resurrection content for
                // the same result.
                if(result.invocationId != 0){
                    damageResultRow.GetComponent<HistoryRow>().loadForInvocation(result,isLastDamageResult);
                }

                if(result.resurrectionId != 0){
                    damageResultRow.GetComponent<HistoryRow>().loadForResurrection(result,isLastDamageResult);
                }

                // The row is added even when none of the branches above filled it, such as for
                // zero damage with no effect, invocation or resurrection.
                damageResultRow.transform.SetParent(this.historyListContainer.transform);
                damageResultRow.transform.localScale = new Vector3(1,1,1);
                damageResultRow.transform.localPosition = new Vector3(0,0,0);

                resultCounter++;
            }
        }

    }

    public void close(){
        this.gameObject.SetActive(false);
    }
}
