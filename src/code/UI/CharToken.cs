/*
 * Drives the player token on the exploration map. beginMoveTo picks a facing animation and starts
 * the move, Update ends the move once the token is within 2.5 units of its target, and endMove
 * tells the exploration controller and resets the animator. The direction arrows on the token
 * follow the exits of the current room, and hideArrows and refreshArrows also switch canMove.
 * Between moves, Update keeps the token sprite on the team's current face.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharToken : GameObjectAnimated {
	public ExplorationArrow topArrow;
	public ExplorationArrow bottomArrow;
	public ExplorationArrow leftArrow;
	public ExplorationArrow rightArrow;


	/// <summary>
	/// Shared by all tokens. Start uses it as the x and y scale.
	/// </summary>
	public static float  tokenSize = 70.0f;

	public bool endAnim;

	/// <summary>
	/// Values written to the animator's goTo integer. Update also writes 0 and endMove writes -1.
	/// </summary>
	private const int TOP = 1;
	private const int RIGHT = 2;
	private const int BOTTOM = 3;
	private const int LEFT = 4;

	// Use this for initialization
	void Start () {
		base.Start();
		transform.localScale = new Vector3(tokenSize, tokenSize, 1);
		// Vector3.forward places the token one unit along z from the origin.
		transform.localPosition = new Vector3(0,0, 0) + Vector3.forward;

		leftArrow.associateKeyCode = KeyCode.LeftArrow;
		topArrow.associateKeyCode = KeyCode.UpArrow;
		rightArrow.associateKeyCode = KeyCode.RightArrow;
		bottomArrow.associateKeyCode = KeyCode.DownArrow;

	}

	// Update is called once per frame
	void Update () {
		base.Update ();
		// The 2.5 threshold ends the move without needing the positions to match exactly.
		if(needToMove && Vector3.Distance(localPositionToReach, transform.localPosition) < 2.5f) {
			endMove ();
		}
		else {
			if(endAnim) {
				endAnim = false;
				GetComponent<Animator>().SetInteger("goTo", 0);
			}
			charToken.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite (TeamService.getFaceForToken ());
		}
	}
	public void beginMoveTo(Vector3 localPositionToReach) {
		this.localPositionToReach = localPositionToReach;
		calculateTrajectory ();
		endAnim = false;
		Animator animator = GetComponent<Animator> ();
		// More than 10 units of horizontal movement wins over vertical, so dx 30 with dy 50
		// selects RIGHT. If both stay within 10, goTo keeps its previous value but move still
		// triggers.
		if(localPositionToReach.x - transform.localPosition.x > 10) {// right
			animator.SetInteger ("goTo", CharToken.RIGHT);
		}
		else if(localPositionToReach.x - transform.localPosition.x < -10) {// left
			animator.SetInteger ("goTo", CharToken.LEFT);
		}
		else {
			if(localPositionToReach.y - transform.localPosition.y > 10) {// up
				animator.SetInteger ("goTo", CharToken.TOP);
			}
			else if(localPositionToReach.y - transform.localPosition.y < -10) { // down
				animator.SetInteger ("goTo", CharToken.BOTTOM);
			}
		}
		animator.SetTrigger ("move");
		needToMove = true;
	}
	public void endMove() {
		needToMove = false;
		PlayerModel.Instance.exploMain.endOfMovement ();
		GetComponent<Animator>().SetInteger("goTo", -1);
	}
	public bool canMove = true;
	public void hideArrows () {
		canMove = false;
		topArrow.gameObject.SetActive (false);
		rightArrow.gameObject.SetActive (false);
		bottomArrow.gameObject.SetActive (false);
		leftArrow.gameObject.SetActive (false);
	}
	public SpriteRenderer charToken;
	public void refreshArrows () {
		// Hiding every arrow first keeps arrows hidden for exits the current room does not allow.
		hideArrows ();
		canMove = true;
		Room room = PlayerModel.Instance.exploMain.getCurrentCell ().room;
		if(room.canGoTop ())
			topArrow.gameObject.SetActive (true);
		if(room.canGoRight ())
			rightArrow.gameObject.gameObject.SetActive (true);
		if(room.canGoBottom ())
			bottomArrow.gameObject.SetActive (true);
		if(room.canGoLeft ())
			leftArrow.gameObject.SetActive (true);
	}
}
