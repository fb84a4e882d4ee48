/*
 * Grows the local X and Y scale by zoomSpeed each frame for zoomDuration seconds after Start,
 * leaving Z unchanged.
 */
using UnityEngine;

public class ZoomAnimation : MonoBehaviour {
	public float zoomSpeed;
	public float zoomDuration;
	private float timeLeft ;
	
	void Start() {
		timeLeft = zoomDuration;
	}
	
	void Update() {
		timeLeft -= Time.deltaTime;
		if (timeLeft > 0) {
			transform.localScale += new Vector3 (zoomSpeed, zoomSpeed, 0);
		}
	}
}
