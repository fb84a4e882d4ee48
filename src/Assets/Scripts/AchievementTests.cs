/*
 * Pushes a fixed batch of platform stat increments so that achievement progress can be exercised
 * without playing. On start it asks the shared platform service to refresh its status, then
 * schedules the batch two seconds later. Each increment goes through the integration manager
 * singleton with a pair of callbacks: one logs the returned value on success, the other logs the
 * message on failure.
 */
using UnityEngine;

public class AchievementTests : MonoBehaviour {
	
	
	void Start ()
	{
		PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut();
		
		// Invoke finds the method by its name string, so renaming fakeAchievements silently stops
		// the batch from running. The delay puts the increments two seconds after the refresh
		// request instead of in the same frame.
		Invoke("fakeAchievements", 2);
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
	public void fakeAchievements(){
		// Fifty passes, each adding 1 to six stats, so each of those counters gets 50 separate
		// requests rather than one request of 50.
		for(int i = 0; i < 50; i ++){
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("TRAP_DETECTION", 1, new SetGameStatCallback(delegate(int value) {
				Debug.Log ("number of inspected: " + value);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("SCOUT_SKILL_USED", 1, new SetGameStatCallback(delegate(int value) {
				Debug.Log ("map scouted : " + value);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("DUNGEON_FINISHED", 1, new SetGameStatCallback(delegate(int value) {
				Debug.Log ("Nb of treasure openned : " + value);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("SECONDARY_EVENT_INSPECTED", 1, new SetGameStatCallback(delegate(int value) {
				Debug.Log ("number of inspected: " + value);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			
			
			
			// The success callbacks for both craft stats are empty, so only failures are logged
			// for them.
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("CRAFT", 1, new SetGameStatCallback(delegate(int stats) {
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("CRAFT_POTION", 1, new SetGameStatCallback(delegate(int stats) {
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
		}
		
		// Twenty-five passes over three more stats, giving 25 increments to each.
		for(int i = 0; i < 25; i ++){
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("BAIT_SKILL_USED", 1, new SetGameStatCallback(delegate(int stats) {
				Debug.Log ("bait used : " + stats);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("WIN_ARENA_MATCH", 1, new SetGameStatCallback(delegate(int value) {
				Debug.Log ("Nb of arena match won : " + value);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
			PlatformIntegrationManager.Instance.platformService.IncreaseGameState("PLAY_MATCH_WITH_FRIEND", 1, new SetGameStatCallback(delegate(int value) {
				Debug.Log ("Nb of match in friends: " + value);
			},
				delegate(string msg) {
				Debug.Log ("Error : " + msg);
			}));
		}
		
		// Three identical single increments outside the loops, so this stat is raised by 3 in
		// total.
		PlatformIntegrationManager.Instance.platformService.IncreaseGameState("FINISH_A_FULL_MANOR", 1, new SetGameStatCallback(delegate(int stats) {
			Debug.Log ("beat melinda : " + stats);
		},
			delegate(string msg) {
			Debug.Log ("Error : " + msg);
		}));
		PlatformIntegrationManager.Instance.platformService.IncreaseGameState("FINISH_A_FULL_MANOR", 1, new SetGameStatCallback(delegate(int stats) {
			Debug.Log ("beat melinda : " + stats);
		},
			delegate(string msg) {
			Debug.Log ("Error : " + msg);
		}));
		PlatformIntegrationManager.Instance.platformService.IncreaseGameState("FINISH_A_FULL_MANOR", 1, new SetGameStatCallback(delegate(int stats) {
			Debug.Log ("beat melinda : " + stats);
		},
			delegate(string msg) {
			Debug.Log ("Error : " + msg);
		}));
	}

}
