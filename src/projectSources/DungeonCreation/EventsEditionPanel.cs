/*
 * Rebuilds the list of fight event cells for the selected room each time refresh is called, with
 * one cell per event type except NONE.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EventsEditionPanel : GenericEditionPanel {

  public GameObject eventList;
  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  public override void refresh() {
    loadEventList();
  }

  public void loadEventList() {

    // remove all event cells from content
    foreach(Transform child in eventList.transform) {
      // Destroy takes effect at the end of the frame, so removing children here does not disturb
      // the loop over the transform.
      GameObject.Destroy(child.gameObject);
    }

    System.Array types = System.Enum.GetValues(typeof(FightEventType));

    foreach (FightEventType type in types) {
      if (type == FightEventType.NONE) {
        continue;
      }
      GameObject newCell = (GameObject)Instantiate(Resources.Load("prefabs/dungeonCreation/cellEdition/eventPrefabDisplayer"));
      newCell.GetComponent<EventFightEditionPrefab>().loadForRoom(getRoomSelected(), type);
      newCell.transform.SetParent(eventList.transform);
      // SetParent keeps the world transform, so scale and position are reset relative to the list.
      newCell.transform.localScale    = new Vector3(1, 1, 1);
      newCell.transform.localPosition = new Vector3(0, 0, 0);
    }
  }




}
