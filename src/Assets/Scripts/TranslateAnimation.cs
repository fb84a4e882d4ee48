/*
 * Slides the object along local X by moveSpeed each frame for moveDuration seconds after Start. It
 * moves left when direction is 0, right when it is 1, and stays still for any other value.
 */
using UnityEngine;

public class TranslateAnimation : MonoBehaviour {
	public float moveSpeed;
	public float moveDuration;
	public int direction;
	
	const int LEFT = 0;
	const int RIGHT = 1;

	private float timeLeft ;
	
	void Start() {
		timeLeft = moveDuration;
	}
	
	void Update() {
		timeLeft -= Time.deltaTime;
		if (timeLeft > 0) {
			switch (direction) {
			case LEFT:
				transform.localPosition -= new Vector3 (moveSpeed, 0, 0);
				break;
			case RIGHT:
				transform.localPosition += new Vector3 (moveSpeed, 0, 0);
				break;
			}
		}
	}
}
