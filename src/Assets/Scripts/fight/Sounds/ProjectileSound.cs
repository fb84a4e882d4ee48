using UnityEngine;

public class ProjectileSound : SoundPlayer {
 

    // Use this for initialization
    void Start() {
        base.Start();
    }

    // Update is called once per frame
    void Update() {
    }

    public void playSoundFight (string sound) {
		// Sound names are resolved under "fight/", so pass them without that prefix.
		play ("fight/" + sound);
	}

	public void playWithLoop (string sound) {
		// The explicit base call is needed. Without it, this method, which has the same signature,
		// would call itself forever.
		base.playWithLoop ("fight/" + sound);
	}

	public void stopSound () {
		stop ();
	}
}
