using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()] //Show the animation effect while in the editor
public class EffectBehaviour : SoundPlayer {
	public GameObject subeffect;

	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate () {
	}

	/// <summary>
	/// Sounds are looked up under "effect/", so callers pass only the name.
	/// </summary>
	public void playSoundFight (string sound) {
		this.play ("effect/" + sound);	
	}

	public void stopSound () {
		this.stop ();
	}
}
