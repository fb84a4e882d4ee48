/*
 * Displays a cost number and hides itself whenever the cost is not positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostContainer : MonoBehaviour {

	public Image costImage;
	public Text costText;

	public void loadCost(int cost)
	{
		this.gameObject.SetActive(cost>0);
		costText.text = cost+string.Empty;
	}
}
