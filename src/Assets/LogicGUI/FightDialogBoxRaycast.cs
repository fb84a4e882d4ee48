using UnityEngine;
using UnityEngine.EventSystems ;

public class FightDialogBoxRaycast : MonoBehaviour {
	public FightDialogBox linkedDialogBox ;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The raycast blocker hides itself first. With no linked box, the click only hides it.
	/// </summary>
	public void Click()
	{
		gameObject.SetActive(false);
		if(linkedDialogBox !=null)
		{
			linkedDialogBox.close();
		}
	}
}
