using UnityEngine;
using UnityEngine.UI;

public class GameModeDisplayer : MonoBehaviour {

	/// <summary>
	/// Unity builds MonoBehaviours itself; keep this constructor free of scene access.
	/// </summary>
	public GameModeDisplayer() {

	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
