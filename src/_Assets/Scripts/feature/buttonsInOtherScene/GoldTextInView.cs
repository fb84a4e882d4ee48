using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoldTextInView: MonoBehaviour {

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Refreshed every frame, so gold changes show without any notification.
		if (GetComponent<Text>() != null){
			GetComponent<Text>().text = "" + PlayerModel.Instance.player.gold;
		}
	}
}
