/*
 * Shows one dungeon room as a card on the exploration map and handles clicks on it. A click on an
 * adjacent room reachable from the current room flips it if unexplored: Update turns the card
 * about its y axis, loads the room image at mid-turn, then hasFinishFlip passes it to
 * exploMain.endFlip or, for a spy reveal, plays a skill animation. A click on another room asks
 * MultipleMoveUtil for a shortest path and starts auto-movement. fillWithToken picks the icon
 * drawn over the room from its contents. State is shared through DungeonModel.Instance and
 * PlayerModel.Instance.exploMain, and OnMouseDown must run before OnMouseUp so the press position
 * and blocking flag are set.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cell : SoundPlayer
{
	// game object
	public SpriteRenderer tokenSprite;
	public SpriteRenderer portalSprite;
	public SpriteRenderer highlightSprite;
	public GameObject effectAnim;
	public GameObject heroicKey;
	public SpriteRenderer eventOnFightSprite;
	

	// attribues
	public Room room;
	public int cellPosX;
	public int cellPosY;
	public bool isInCreation = false;
	public bool adjacent = false;
	public bool unexplored = false;
	public bool accessible = false;
	public bool isFlipping = false;
	public bool imageHasChanged = false;
	public bool selectedForSpy = false;
	public bool skillUsedToAvoidFight = false;
	public Skill skillUsedToReveal = null;
	/// <summary>
	/// Set for one second by OnMouseUp and openDoor; while set, shouldAuthorizeAnyInteraction
	/// refuses clicks.
	/// </summary>
	public bool antiClickSpam = false;
    /// <summary>
    /// Drive the hover tilt in Update: isHovering starts it; halfHovering true turns the card back
    /// toward flat, and false tilts it forward.
    /// </summary>
    private bool isHovering = false;
    private bool halfHovering = false;
    public Vector3 initialMousePosition;
    public bool onMouseUpShouldBeBlocked = false;
    /// <summary>
    /// speed is the y rotation step per frame. During a flip it grows by acceleration × deltaTime ×
    /// 50; at 60 fps that is about 1.25 per frame, so it goes from 4 to 20 in about 13 frames. It
    /// is not reset in this class.
    /// </summary>
    private float speed = 4;
    private float maxSpeed = 20;
    private float acceleration = 1.5f;

	/// <summary>
	/// Index of the room used for the visited and cleaned checks in DungeonModel and
	/// DungeonService.
	/// </summary>
	public int roomIndex { get; set; }

	void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// Explored cards that are not flipping clear the hover state and stop. rotation.y here is the
	/// quaternion's y component, not an angle in degrees.
	/// </summary>
	void Update ()
	{
		if (!this.unexplored && !this.isFlipping) {
			transform.Rotate (new Vector3 (0, 0, 0));
            this.isHovering = false;
            return;
		}
        if(this.isHovering && !this.isFlipping)
        {
            // Backward tilt after the pointer leaves rotates by -speed until y is back at or below
            // 0; forward tilt adds speed until y passes 0.15.
            if(transform.rotation.y > 0 && this.halfHovering)
            {
                transform.Rotate(new Vector3(0, -speed, 0));
                if(transform.rotation.y <= 0)
                {
                    transform.Rotate(new Vector3(0, 0, 0));
                    this.isHovering = false;
                }
        }
            else if(!this.halfHovering)
            {
                if (transform.rotation.y > 0.15f)
                {
                    this.isHovering = false;
                    return;
                }
                transform.Rotate(new Vector3(0, speed, 0));
            }
        }
		// When y reaches that of a 90° turn, the card is edge-on: the room image is loaded and the
		// card jumps to -90° to show the new face. imageHasChanged, cleared by OnMouseUp and set
		// by loadImage, keeps the first half of the turn (y starting at 0) from ending the flip at
		// once.
		if (this.isFlipping) {
			if (transform.rotation.y >= Quaternion.Euler (0, 90, 0).y) {
				loadImage ();
				transform.rotation = Quaternion.Euler (0, -90, 0);
			}
			if (this.imageHasChanged) {
				if (transform.rotation.y >= 0) {
					this.isFlipping = false;
					transform.rotation = Quaternion.Euler (0, 0, 0);
					this.hasFinishFlip ();
					return;
				}
			}
			if (this.speed < maxSpeed) {
                    this.speed = this.speed + this.acceleration* Time.deltaTime*50;
				}
            transform.Rotate (new Vector3 (0, speed, 0));
            return;
		
		}
	}

	void LateUpdate ()
	{
	}

	/// <summary>
	/// Refuses a release more than 20 pixels from its press, any click exploMain refuses, clicks
	/// while the character moves, rooms that are inaccessible and unvisited, and clicks within the
	/// anti-spam window.
	/// </summary>
	public bool shouldAuthorizeAnyInteraction ()
	{
	
	    if(Vector3.Distance(this.initialMousePosition, Input.mousePosition)> 20)
	    {
            Debug.Log("is dragging -> distance : "+Vector3.Distance(this.initialMousePosition, Input.mousePosition));
            return false;
        }
	    
		if (!PlayerModel.Instance.exploMain.shouldAuthorizeClick ()) {
			Debug.Log ("click not authorized");
			return false;
		}
		if (PlayerModel.Instance.exploMain.isMoving) {
			Debug.Log ("already moving, wait he end plz");
			return false;
		}

		if (!accessible && !DungeonModel.Instance.hasVisitedRoomIndex (roomIndex)) {
			Debug.Log ("not accessible, sorry");
			return false;
		}
		if (antiClickSpam) {
			Debug.Log ("anti spam security");
			return false;
		}
		return true;

	}

	/// <summary>
	/// Starts the forward hover tilt for an unexplored, accessible, adjacent room when clicks are
	/// allowed and the platform is not mobile.
	/// </summary>
	public void OnMouseOver ()
	{
        if (this.room == null || !this.unexplored || !this.accessible || !adjacent) {
			return;
		}
		if (!PlayerModel.Instance.exploMain.shouldAuthorizeClick ()) {
			return;
        }
        if (DevUtils.isMobile())
        {
            return;
        }
        this.isHovering = true;
        this.halfHovering = false;
	}


	/// <summary>
	/// The highlight appears only on explored rooms.
	/// </summary>
	public void OnMouseEnter ()
	{
		if (this.room != null && !this.unexplored && this.highlightSprite != null) {
			this.highlightSprite.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Hides the highlight and, off mobile, starts the backward tilt; Update clears it at once for
	/// explored cards.
	/// </summary>
	public void OnMouseExit ()
	{
		if (this.highlightSprite != null) {
			this.highlightSprite.gameObject.SetActive (false);
		}
        if (DevUtils.isMobile())
        {
            return;
        }
        this.isHovering = true;
        this.halfHovering = true;
	}


	/// <summary>
	/// When exploMain refuses the press, the matching OnMouseUp is blocked and initialMousePosition
	/// is left unchanged; otherwise the press position is stored for the drag check.
	/// </summary>
	public void OnMouseDown ()
	{
		if (PlayerModel.Instance.exploMain != null) {
			if (!PlayerModel.Instance.exploMain.shouldAuthorizeClick ()) {
				this.onMouseUpShouldBeBlocked = true;
				return;
			}
		}
        this.initialMousePosition = Input.mousePosition;
	}


	/// <summary>
	/// Consumes the block set by a refused press, then locks clicks for one second through Invoke
	/// of letClickAgain.
	/// </summary>
	public void OnMouseUp ()
	{
        if(this.onMouseUpShouldBeBlocked)
        {
            this.onMouseUpShouldBeBlocked = false;
            return; 
        }
		if (!shouldAuthorizeAnyInteraction ()) {
			return;
		}
	
		this.antiClickSpam = true;
		// when a player click on a card, he cannot click on anything for 1 second
		Invoke ("letClickAgain", 1);

		// An adjacent room with a path from the current room is flipped if unexplored and
		// unvisited; otherwise the move ends directly through endFlip. Setting isFlipping with
		// imageHasChanged false starts the Update flip.
		if (this.adjacent && MovementPath.hasAPathBetweenRooms (this.room, DungeonModel.Instance.getCurrentRoom ())) {
			if (unexplored && !DungeonModel.Instance.hasVisitedRoomIndex (roomIndex)) {
				PlayerModel.Instance.exploMain.characterToken.GetComponent<CharToken> ().hideArrows ();
				imageHasChanged = false;
				isFlipping = true;
				unexplored = false;
				this.play ("exploration/flip_card");
			} else {
				PlayerModel.Instance.exploMain.endFlip (GetComponent<Cell> ());
			}
		} else {
			// Any other room gets a shortest path computed from the visited and cleaned room
			// indexes, which exploMain then follows automatically.
			List<Room> roomForPath = MultipleMoveUtil.getShortestPath (DungeonModel.Instance.getCurrentRoom (), this.room, DungeonModel.Instance.dungeon, DungeonModel.Instance.visitedRoomIndex, DungeonModel.Instance.cleanedRoomIndex);
			PlayerModel.Instance.exploMain.roomToMoveList = roomForPath;
			PlayerModel.Instance.exploMain.isAutoMoving = true;
		}
	}

	public void letClickAgain ()
	{
		this.antiClickSpam = false;
	}

	/// <summary>
	/// Adds DungeonModel.currentRoomIndex to the visited list if it is absent. A normal flip ends
	/// through endFlip. A spy reveal instead tags adjacent cells, plays the animation for the
	/// revealing skill id (other ids play none), clears its flags, refreshes arrows and token, and
	/// lays the card flat.
	/// </summary>
	public void hasFinishFlip ()
	{
		if (!DungeonModel.Instance.visitedRoomIndex.Contains (DungeonModel.Instance.currentRoomIndex)) {
			DungeonModel.Instance.visitedRoomIndex.Add (DungeonModel.Instance.currentRoomIndex);
		}
		if (!this.selectedForSpy) {
			PlayerModel.Instance.exploMain.endFlip (this.GetComponent<Cell> ());
		} else {
			PlayerModel.Instance.exploMain.explorationMap.tagAdjacenteCell (this);
			if (this.skillUsedToReveal != null) {
				switch (this.skillUsedToReveal.skillId) {
				case 6:
					SendAnimTrigger ("tracked");
					break;
				case 16:
					SendAnimTrigger ("trap_detection");
					break;
				case 19:
					SendAnimTrigger ("forest_spirits");
					break;
				case 28:
					SendAnimTrigger ("shadows_spread");
					break;
				}
			}
			this.unexplored = false;
			this.selectedForSpy = false;
			PlayerModel.Instance.exploMain.characterToken.GetComponent<CharToken> ().refreshArrows ();
			this.fillWithToken ();
			this.transform.rotation = Quaternion.Euler (0, 0, 0);
		}
	}

	/// <summary>
	/// Enables the effect object and its Animator before setting the trigger.
	/// </summary>
	public void SendAnimTrigger(string trigger)
	{
		this.effectAnim.gameObject.SetActive (true);
		this.effectAnim.GetComponent<Animator> ().enabled = true;
		this.effectAnim.GetComponent<Animator> ().SetTrigger (trigger);
	}
	public void SendTriggerToTokenSpriteAnimator(string trigger)
	{
		this.tokenSprite.GetComponent<Animator> ().enabled = true;
		this.tokenSprite.GetComponent<Animator> ().SetTrigger (trigger);
	}

	/// <summary>
	/// For each effect on the room's monster group, sets effectId and fires effectOnCell; every
	/// pair is sent within the same frame.
	/// </summary>
	public void displayAnimationOfEffects()
	{
		foreach (Effect effect in DungeonModel.Instance.getEffectListForGroup(room.getMonsterGroup())) {
			this.tokenSprite.GetComponent<Animator> ().SetInteger ("effectId", effect.effectId);
			SendTriggerToTokenSpriteAnimator ("effectOnCell");
		}
	}

	/// <summary>
	/// Needs a room: recomputes its type, then regenerates its image against the whole dungeon.
	/// </summary>
	public void recalculateRoomType ()
	{
		this.room.recalculateRoomType ();
		this.room.generateImage (DungeonModel.Instance.dungeon);
	}

	public void Refresh ()
	{
		this.loadImage ();
	}

	/// <summary>
	/// Needs a room. Setting imageHasChanged lets Update end a running flip.
	/// </summary>
	public void loadImage ()
	{
		GetComponent<SpriteRenderer> ().sprite = GetSpriteInCache (this.room.roomImage);
		imageHasChanged = true;
		fillWithToken ();
	}

	/// <summary>
	/// Picks one token icon by priority. Entrance, treasure and sign panel return at once, and a
	/// cleaned room outside the editor gets no icon. A door or magic door beats other contents;
	/// among the rest, later checks override earlier ones (monster, trap, key, toggle switch,
	/// portal, vase). Dialog icons apply only if nothing matched, and a secondary event outside the
	/// editor overrides all.
	/// </summary>
	public void fillWithToken ()
	{
		tokenSprite.sprite = null;
		portalSprite.gameObject.SetActive (false);
		if (room.isEntrance) {
			tokenSprite.sprite = GetSpriteInCache ("sprites/mapping/icons/Entrance_Icon");
			return;
		}

		if (room.hasTreasure) {
			tokenSprite.sprite = GetSpriteInCache ("sprites/mapping/icons/Treasure_Icon");
			return;
		}

		if (this.room.hasASignPanel ()) {
			tokenSprite.sprite = GetSpriteInCache ("sprites/mapping/icons/sign_icon");
			return;
		}

		if (DungeonService.isRoomCleaned (this.roomIndex) && !this.isInCreation) {
			return;
		}
		Sprite tokenSpriteTmp = null;
		this.heroicKey.SetActive (false);
		if (this.room.hasAGroup ()) {
			tokenSpriteTmp = GetSpriteInCache ("sprites/mapping/icons/Monster_Icon");
			if (this.room.getMonsterGroup ().hasHeroicKey) {
				this.heroicKey.SetActive (true);
			}
		}

		this.eventOnFightSprite.gameObject.SetActive (false);
		if (this.room.hasAnEventOnFight ()) {
			this.eventOnFightSprite.gameObject.SetActive (true);
			this.eventOnFightSprite.sprite = GetSpriteInCache ("sprites/fight/events/" + this.room.getFightEvent());
		}

		if (this.room.hasATrap ()) {
			tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite (this.room.getTrap ().getSpritePath ());
		}

		if (this.room.hasADoor ()) {
			string doorPath = string.Empty;
			switch (this.room.numberOfKeyRequired) {
				case 1:
					doorPath = "door_1_key";
					break;
				case 2:
					doorPath = "door_2_keys";
					break;
				case 3:
					doorPath = "door_3_keys";
					break;
			}
			tokenSprite.sprite = GetSpriteInCache ("sprites/mapping/icons/" + doorPath);
			return;
		} else if (this.room.hasAMagicDoor ()) {
			tokenSprite.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/magic_door");
			return;
		}
		if (this.room.hasAKey ()) {
			tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/key_icon");
		}
		if (this.room.hasAToggleSwitch ()) {
			tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/toggle_switch_icon");
		}
		if (this.room.hasAPortal ()) {
			tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/portal_icon");
			this.portalSprite.gameObject.SetActive (true);
			this.portalSprite.color = DungeonModel.Instance.dungeon.getPortalColor (this.room.getPortalId ());

		}
		// A vase value of 0 means no vase; values without a case leave the icon unchanged.
		if (this.room.vase > 0) {
			switch (this.room.vase) {
				case VaseType.ARMOR_VASE:
					tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/armor_vase_icon");
					break;
				case VaseType.MAGICAL_RES_VASE:
					tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/magical_res_vase_icon");
					break;
				case VaseType.STRENGTH_VASE:
					tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/strength_vase_icon");
					break;
				case VaseType.MAGIC_VASE:
					tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/magic_vase_icon");
					break;
			}
		}
		// The base dialog icon shows only in the editor or a TEST_IT dungeon. An alternative
		// dialog whose condition holds, or a visible initial dialog not yet read or viewed, shows
		// anywhere.
		if (tokenSpriteTmp == null) {
			if (this.isInCreation || DungeonModel.Instance.dungeonType == DungeonType.TEST_IT) {
				if (this.room.hasADialog()) {
					tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/Dialog_Icon");
				}
			}
			if (this.room.hasAnAlternativeDialogRespectCondition()) {
				tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/Dialog_Icon");
			}else if(this.room.isInitialDialogVisible() && !this.room.hasReadAlternativeDialog() && !PlayerModel.Instance.player.dialogAlreadyViewed.Contains(this.room.dialog.getDialogId()))
			{
				tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/mapping/icons/Dialog_Icon");
			}
		}
		if (this.room.secondaryEvent != null && !this.isInCreation) {
			tokenSpriteTmp = SpriteCacheGetter.GetSpriteCache ().GetSprite (this.room.secondaryEvent.getSecondaryEventImagePath());
		}
		if (tokenSpriteTmp != null) {
			this.tokenSprite.sprite = tokenSpriteTmp;
		
		}
	}

	/// <summary>
	/// Locks clicks for one second, as OnMouseUp does, and plays the disabled-token animation.
	/// </summary>
	public void openDoor ()
	{
		antiClickSpam = true;
		Invoke ("letClickAgain", 1);

		SendTriggerToTokenSpriteAnimator ("animTokenDisabled");

	}
	
	public void animTokenBeforeMonsterModal ()
	{
		SendTriggerToTokenSpriteAnimator ("animToken");
	}

	public void animTokenBeforeFight ()
	{
		this.play ("exploration/sword_meet");
		SendTriggerToTokenSpriteAnimator ("animTokenForFight");
	}

	/// <summary>
	/// Redraws the token one second after the disable animation starts.
	/// </summary>
	public void animTokenDisabled ()
	{
		SendTriggerToTokenSpriteAnimator ("animTokenDisabled");
		Invoke ("fillWithToken", 1);
	}

	/// <summary>
	/// Checks the four neighbours in the order top (y+1), left (x-1), bottom (y-1), right (x+1) and
	/// keeps those on the map that the room has access to.
	/// </summary>
	public List<Cell> getAdjacentCellList ()
	{
		ExplorationMap explorationMap = PlayerModel.Instance.exploMain.explorationMap;
		int x = room.posX;
		int y = room.posY;
		List<Cell> adjacentCellList = new List<Cell> ();
		Cell topCell = explorationMap.getCellAtPos (x, y + 1);
		if (topCell != null && room.hasAnAccessToRoom (topCell.room)) {
			adjacentCellList.Add (topCell);
		}

		Cell leftCell = explorationMap.getCellAtPos (x - 1, y);
		if (leftCell != null && room.hasAnAccessToRoom (leftCell.room)) {
			adjacentCellList.Add (leftCell);
		}

		Cell bottomCel = explorationMap.getCellAtPos (x, y - 1);
		if (bottomCel != null && room.hasAnAccessToRoom (bottomCel.room)) {
			adjacentCellList.Add (bottomCel);
		}

		Cell rightCell = explorationMap.getCellAtPos (x + 1, y);
		if (rightCell != null && room.hasAnAccessToRoom (rightCell.room)) {
			adjacentCellList.Add (rightCell);
		}
		return adjacentCellList;
	}

	public Sprite GetSpriteInCache (string spritePath)
	{
		return SpriteCacheGetter.GetSpriteCache ().GetSprite (spritePath);
	}
}
