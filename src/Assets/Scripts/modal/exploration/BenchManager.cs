/*
 * Rebuilds the bench list each time the panel is enabled, with one switchable TrapResultOnChar row
 * per warrior on the player's bench.
 */
using UnityEngine;

public class BenchManager : MonoBehaviour
{
    public GameObject benchListContainer;

    void OnEnable()
    {
        loadBench();
    }

    public void loadBench()
    {
        foreach (Transform child in benchListContainer.transform)
        {
            // Destroy runs at the end of the frame, so the old rows are still children while the
            // new ones are added.
            Destroy(child.gameObject);
        }

        foreach (Warrior warrior in PlayerModel.Instance.bench.warriorList)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("prefabs/team/TrapResultOnChar"));
            item.transform.SetParent(benchListContainer.transform);
            // SetParent keeps the world transform by default, so the scale is reset to 1 under the
            // container.
            item.transform.localScale = new Vector3(1, 1, 1);
            item.GetComponent<TrapResultOnChar>().loadForWarrior(warrior);
            item.GetComponent<TrapResultOnChar>().position = warrior.position;
            item.GetComponent<TrapResultOnChar>().switchable = true;
        }
    }
}
