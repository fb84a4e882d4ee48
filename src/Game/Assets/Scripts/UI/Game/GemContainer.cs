/*
 * Plays numbered gem sounds that step up with each call, gem_1 then gem_2 and so on, until
 * resetGemNumber restarts the count.
 */
using UnityEngine;

public class GemContainer : SoundPlayer {

	private int gemNumber = 0;

	// Update is called once per frame
	void Update () {
	
	}

	public void resetGemNumber () {
		this.gemNumber = 0;	
	}

	public void playGemSound () {
		gemNumber++;
		play ("exploration/gem_" + gemNumber);
	}

	public void playShineSound () {
		play ("exploration/gems_Shine");
	}
}
