/*
 * Drives one editable grid cell of the dungeon editor. Mouse events on the cell apply the editor's
 * selected tool (draw, delete, move, highlight); otherwise they open the cell edition panel, or
 * create a room on a double click. Room data is kept in DungeonModel.Instance. Editor state
 * (selected tool, moving flag, selected cell, edition panel) is kept in
 * PlayerModel.Instance.dungeonCreationMain, which every cell reads and writes. Moving a room takes
 * two steps: move() clones this cell as a dragged copy and stores it as selectedCell, then the
 * OnMouseUp of the cell where it is released calls switchRooms() to swap the rooms and refresh the
 * map. After any room change the cell reloads its sprite and the arrows that mark where its room
 * type disagrees with the open ways at its position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Extends Cell with editor behaviour. Start sets isInCreation, so the inherited fillWithToken
/// shows dialog icons, ignores the cleaned-room shortcut and skips secondary-event icons.
/// </summary>
public class CellCreation : Cell
{
	//	prefabs
	public GameObject movingSprite;
	public GameObject selectedSprite;
	/// <summary>
	/// Arrows indexed by showBadWays: element 1 is top, 2 right, 3 bottom and 4 left, so the list
	/// needs at least five entries; element 0 is reset but never shown there.
	/// </summary>
	public List<GameObject> openWayList;

	// other
	public MonsterGroupOverview monsterGroupOverview;
	public GameObject highlightEdition;
	/// <summary>
	/// Grid position used for every DungeonModel lookup of this cell; refreshPositionWithRoom
	/// copies it back from the room.
	/// </summary>
	public int posX;
	public int posY;
	public bool selected = false;
	/// <summary>
	/// isPressedDown and initialDate, together with a held left button, let LateUpdate detect a
	/// long press on this cell.
	/// </summary>
	public bool isPressedDown = false;
	public DateTime initialDate;
	/// <summary>
	/// Set when a long press has started a move, so that the following OnMouseUp only clears the
	/// press state instead of acting as a click.
	/// </summary>
	public bool dontApplyMouseUp = false;
	public bool isDragging = false;


	/// <summary>
	/// Time.time of the last single click. The value -1 means none is pending, so the next click
	/// cannot count as a double, because Time.time + 1 is never below 0.3 s.
	/// </summary>
	private float doubleClickStart = -1;

	void Start ()
	{
		base.Start ();
		this.isInCreation = true;
	}

	public void Update ()
	{

	}

	public void LateUpdate ()
	{
		// The dragged copy made by move() follows the mouse in world space. The second assignment
		// forces local z back to 0 so the copy stays in the map's plane.
		if (this.isDragging) {
			Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
			GetComponent<RectTransform> ().position = new Vector3 (mousePos.x, mousePos.y, 0);
			GetComponent<RectTransform> ().localPosition = new Vector3 (GetComponent<RectTransform> ().localPosition.x, GetComponent<RectTransform> ().localPosition.y, 0);
		}
		// The selection highlight and long-press detection run only when the pointer is not over a
		// UI element.
		if (!EventSystem.current.IsPointerOverGameObject ()) {
			// While a move is active, a cell whose roomIndex matches the selected cell's shows
			// selectedSprite.
			if (PlayerModel.Instance.dungeonCreationMain.isMovingRoom && PlayerModel.Instance.dungeonCreationMain.selectedCell.roomIndex == this.roomIndex) {
				this.selectedSprite.SetActive (true);
			} else {
				this.selectedSprite.SetActive (false);
			}
			// Example: a left button pressed at time t and still held at t + 1.6 s exceeds 1500
			// ms, so move() runs. Afterwards isMovingRoom is true, which blocks a second trigger
			// on later frames, and dontApplyMouseUp makes the release skip click handling.
			if (Input.GetMouseButton (0) && !this.isDragging && this.isPressedDown
				&& !PlayerModel.Instance.dungeonCreationMain.isMovingRoom) {
				if (DateTime.Now.Subtract (this.initialDate).TotalMilliseconds > 1500) {// minimum tim to consider is for a long press instead of a normal click
					this.dontApplyMouseUp = true;
					move ();

				}

			}
		}
	}

	/// <summary>
	/// Runs on each frame the pointer is over the cell. It calls the base hover logic first; then,
	/// unless the pointer is over UI or onTool is set, it handles right-click edit, highlight and
	/// move feedback and the held-button tool action. Finally it shows the monster group overview.
	/// </summary>
	public new void OnMouseOver ()
	{
		base.OnMouseOver ();

		if (!EventSystem.current.IsPointerOverGameObject ()) {
			if (PlayerModel.Instance.dungeonCreationMain.onTool) {
				return;
			}

			// Right button opens the edition panel for a non-empty room, only when the panel is
			// not already active, so holding the button does not refresh it every frame.
			if (Input.GetKey (KeyCode.Mouse1) && !PlayerModel.Instance.dungeonCreationMain.cellEdition.activeSelf && this.room != null) {
				this.edit ();
			} else {
				if (PlayerModel.Instance.dungeonCreationMain.selectedToolType == CreationToolType.HIGHLIGHT && highlightEdition != null && this.room != null) {
					highlightEdition.SetActive (true);
				}
				if (PlayerModel.Instance.dungeonCreationMain.isMovingRoom) {
					this.movingSprite.SetActive (true);
					highlightEdition.SetActive (true);
				}
				// Applying the tool on every hover frame lets draw and delete paint across cells
				// while the button is held; on touch devices this needs exactly one touch.
				if (DevUtils.isStandAlone () || (Input.touchCount == 1)) {
					this.ApplyAction ();
				}
			}
			changeVisibilityOfMonsterGroupOverview (true);
		}
	}

	/// <summary>
	/// Called from OnMouseDown and from each OnMouseOver frame. The room checks keep a held drag
	/// from acting twice on a cell: draw acts only on an empty cell, and after createRoom the room
	/// is no longer null.
	/// </summary>
	public void ApplyAction ()
	{
		if (PlayerModel.Instance.dungeonCreationMain.onTool) {
			return;
		}
		if (PlayerModel.Instance.dungeonCreationMain.selectedToolType == CreationToolType.DRAW && Input.GetKey (KeyCode.Mouse0)
		    && this.room == null) {
			createRoom ();
		}

		// Delete acts only on a cell that has a room; remove() itself refuses entrance and
		// treasure rooms.
		if (PlayerModel.Instance.dungeonCreationMain.selectedToolType == CreationToolType.DELETE && Input.GetKey (KeyCode.Mouse0)
		    && this.room != null) {
			Debug.Log ("Delete case : " + this.room.coordsAsString ());
			remove ();
			this.tokenSprite.sprite = null;

		}
	}

	/// <summary>
	/// Hides everything OnMouseOver turned on, after the base exit handling.
	/// </summary>
	public void OnMouseExit ()
	{
		base.OnMouseExit ();
		highlightEdition.SetActive (false);
		movingSprite.SetActive (false);
		changeVisibilityOfMonsterGroupOverview (false);
	}

	/// <summary>
	/// The base stores initialMousePosition, which OnMouseUp uses to tell a click from a map drag;
	/// the tool action is then applied on the first press frame.
	/// </summary>
	public new void OnMouseDown ()
	{
		if (!EventSystem.current.IsPointerOverGameObject ()) {
			base.OnMouseDown ();
			ApplyAction ();
		}
	}

	/// <summary>
	/// Resolves a release in priority order: tool panel open, end of a long press, edition panel
	/// open, start of a MOVE-tool move, end of an active move, then single or double click.
	/// </summary>
	void OnMouseUp ()
	{
		if (!EventSystem.current.IsPointerOverGameObject ()) {
			if (PlayerModel.Instance.dungeonCreationMain.onTool) {
				return;
			}
			this.monsterGroupOverview.gameObject.SetActive (false);
			if (this.dontApplyMouseUp) {
				this.dontApplyMouseUp = false;
				this.isPressedDown = false;
				return;
			}
			if (PlayerModel.Instance.dungeonCreationMain.cellEdition.activeSelf) {
				return;
			}


			// With the MOVE tool a plain click starts the move, without waiting for a long press.
			if (PlayerModel.Instance.dungeonCreationMain.selectedToolType == CreationToolType.MOVE
			    && !PlayerModel.Instance.dungeonCreationMain.isMovingRoom) {
				this.move ();
			} else if (PlayerModel.Instance.dungeonCreationMain.isMovingRoom) {
				if (!PlayerModel.Instance.dungeonCreationMain.selectedCell.Equals (PlayerModel.Instance.dungeonCreationMain)) {
					switchRooms ();
				}
				PlayerModel.Instance.dungeonCreationMain.isMovingRoom = false;
				PlayerModel.Instance.dungeonCreationMain.selectedCell = null;
			} else {
				if (PlayerModel.Instance.dungeonCreationMain.hasAToolSelect ()) {
					return;
				}
				// A release more than 20 screen pixels from the press point is treated as a map
				// drag, not a click.
				if (Vector3.Distance (initialMousePosition, Input.mousePosition) > 20) {
					return;
				}
				// Example: clicks at 10.0 s and 10.2 s differ by 0.2 < 0.3, so OnDoubleClick runs;
				// the timer then resets to -1, so a third click starts a new pair.
				if (Time.time - doubleClickStart < 0.3f) {
					this.OnDoubleClick ();
					this.doubleClickStart = -1;
				} else {
					doubleClickStart = Time.time;
					// A single click on an unselected room selects it and opens the edition panel;
					// a click on a selected or empty cell clears the selection.
					if (this.room != null && !this.selected) {
						this.selected = true;
						this.edit ();
					} else {
						this.selected = false;
					}
				}
			}
		}
	}

	public void OnDoubleClick ()
	{
		if (this.room != null) {
			edit ();
		} else {
			Debug.Log ("double click action");
			createRoom ();
		}
	}


	/// <summary>
	/// Re-reads the room at (posX, posY) from the model, so creation, deletion or a swap is picked
	/// up, then redraws the sprite and bad-way arrows.
	/// </summary>
	public void refreshCell ()
	{
		this.room = DungeonModel.Instance.getRoomAtPos (posX, posY);
		loadImage ();
		showBadWays ();
	}


	/// <summary>
	/// Hides Cell.loadImage. The path comes from the editor theme and the room type id instead of
	/// room.roomImage; for example, theme 2 and type 5 give sprites/mapping/theme_2/room_5_1. An
	/// empty cell gets the background tile.
	/// </summary>
	public new void loadImage ()
	{
		if (this.room == null) {
			GetComponent<SpriteRenderer> ().sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/bg_tile");
		} else {
			int roomTypeId = this.room.getRoomType ().roomId;
			string spritePath = "sprites/mapping/theme_" + DungeonCreationMain.selectedTheme + "/room_" + roomTypeId + "_"
			                    + "1";
			// A missing sprite is logged, but the lookup result is still assigned below.
			if (SpriteCacheGetter.GetSpriteCache ().GetSprite (spritePath) == null) {
				Debug.LogError ("sprite not found : " + spritePath);
			}
			GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1);
			GetComponent<SpriteRenderer> ().sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/theme_"
			                                                                                        + DungeonCreationMain.selectedTheme
			                                                                                        + "/room_"
			                                                                                        + roomTypeId + "_1");
			this.imageHasChanged = true;

			// 2 - token sprite
			fillWithToken ();
			// Rooms that are not accessible are drawn at half opacity.
			if (!this.room.isRoomAccessible ()) {
				GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.5f);
			}
			// Resets token opacity before the checks below. For a trap, monster group, toggle
			// switch or key that the room still stores but whose has… check is false, they show a
			// half-transparent icon; the last matching check wins.
			this.tokenSprite.color = new Color (1, 1, 1);
			// token deleted
			if (!this.room.hasATrap () && this.room.trapId != 0) {
				this.tokenSprite.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite (this.room.getTrap ().getSpritePath ());
				showTokenWithTransparence ();
			}

			if (!this.room.hasAGroup () && this.room.getMonsterGroup ().monsterInPositionList.Count > 0) {
				this.tokenSprite.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/Monster_Icon");
				showTokenWithTransparence ();
			}
			if (!this.room.hasAToggleSwitch () && this.room.toggleSwitch != null) {
				this.tokenSprite.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/toggle_switch_icon");
				showTokenWithTransparence ();
			}
			if (!this.room.hasAKey () && this.room.hasKey) {
				this.tokenSprite.sprite = SpriteCacheGetter.GetSpriteCache ().GetSprite ("sprites/mapping/icons/key_icon");
				showTokenWithTransparence ();
			}
			showBadWays ();
		}
	}

	public void showTokenWithTransparence ()
	{
		this.tokenSprite.color = new Color (1, 1, 1, 0.5f);
	}

	/** Method that is called when the pointer is over or leaves the cell. Retrieve the Global monster group for the current cell */
	public void changeVisibilityOfMonsterGroupOverview (bool visibility)
	{
		// Cells without a monster group do nothing; the dragged copy hides the overview instead of
		// loading it.
		if (this.room == null || !this.room.hasAGroup ()) {
			return;
		}
		if (isDragging) {
			this.monsterGroupOverview.gameObject.SetActive (false);
			return;
		}
		this.monsterGroupOverview.loadForMonsterGroup (this.room.getMonsterGroup ());
		this.monsterGroupOverview.gameObject.SetActive (visibility);
	}


	/// <summary>
	/// Swaps the room of the dragged cell (selectedCell) with this cell's room by exchanging
	/// coordinates on the Room objects. The map is then refreshed, the room types at both positions
	/// are redefined, and the map is refreshed again so sprites show the new types.
	/// </summary>
	public void switchRooms ()
	{
		CellCreation movedCell = PlayerModel.Instance.dungeonCreationMain.selectedCell;

		Room oldRoom = movedCell.room;
		if (oldRoom == null) {
			Debug.LogError ("oldRoom == null");
			return;
		}

		// Positions are read before any are overwritten. Example: dropping the room from (1,2)
		// onto (3,4) gives the dragged room (3,4) and any room already at (3,4) gets (1,2).
		int oldPosX = oldRoom.posX;
		int oldPosY = oldRoom.posY;
		int newPosX = this.posX;
		int newPosY = this.posY;

		if (this.room != null) {
			this.room.posX = oldPosX;
			this.room.posY = oldPosY;
			// The dragged cell receives a clone of this cell's room, taken after its coordinates
			// were changed; an empty target leaves it with no room.
			PlayerModel.Instance.dungeonCreationMain.selectedCell.room = this.room.Clone () as Room;
		} else {
			PlayerModel.Instance.dungeonCreationMain.selectedCell.room = null;
		}
		this.room = oldRoom;
		this.room.posX = newPosX;
		this.room.posY = newPosY;

		PlayerModel.Instance.dungeonCreationMain.isMovingRoom = false;

		this.callFullRefreshMap ();
		PlayerModel.Instance.dungeonCreationMain.RedefineRoomTypeAndRefresh (newPosX, newPosY);
		PlayerModel.Instance.dungeonCreationMain.RedefineRoomTypeAndRefresh (oldPosX, oldPosY);
		this.callFullRefreshMap ();

	}

	/// <summary>
	/// Syncs the grid position to the room's coordinates; an empty cell keeps its position.
	/// </summary>
	public void refreshPositionWithRoom ()
	{
		if (this.room == null) {
			return;
		}
		this.posX = this.room.posX;
		this.posY = this.room.posY;
	}

	public void callRefreshMap ()
	{
		PlayerModel.Instance.dungeonCreationMain.fullRefreshMap ();
	}

	public void callFullRefreshMap ()
	{
		PlayerModel.Instance.dungeonCreationMain.fullRefreshMap ();
	}


	/// <summary>
	/// Returns true as soon as one side's open way at this position differs from the room type's
	/// opening on that side. It expects a non-null room.
	/// </summary>
	public bool hasBadWay ()
	{
		CellWays cellWays = DungeonModel.Instance.getOpenCellWaysOfPos (posX, posY);
		if (cellWays.top != this.room.getRoomType ().top) {
			return true;
		}
		if (cellWays.left != this.room.getRoomType ().left) {
			return true;
		}
		if (cellWays.bottom != this.room.getRoomType ().bottom) {
			return true;
		}
		if (cellWays.right != this.room.getRoomType ().right) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hides every arrow, then shows one for each side where the open ways at the position differ
	/// from the room type. Empty cells and positions with no way data show none.
	/// </summary>
	public void showBadWays ()
	{
		//reset
		foreach (var arrow in this.openWayList) {
			arrow.SetActive (false);
		}

		if (this.room == null) {
			return;
		}
		CellWays currentOpenway = DungeonModel.Instance.getOpenCellWaysOfPos (posX, posY);
		if (currentOpenway == null) {
			return;
		}
		if (currentOpenway.top != this.room.getRoomType ().top) {

			this.openWayList.ElementAt (1).SetActive (true);
		}
		if (currentOpenway.left != this.room.getRoomType ().left) {

			this.openWayList.ElementAt (4).SetActive (true);
		}
		if (currentOpenway.bottom != this.room.getRoomType ().bottom) {

			this.openWayList.ElementAt (3).SetActive (true);
		}
		if (currentOpenway.right != this.room.getRoomType ().right) {

			this.openWayList.ElementAt (2).SetActive (true);
		}
	}


	/// <summary>
	/// Adds a room to the model and caches its index in the dungeon room list. It then redraws this
	/// cell and has the editor redefine and refresh the adjacent rooms' types.
	/// </summary>
	public void createRoom ()
	{
		Debug.Log ("create room");
		this.room = DungeonModel.Instance.addRoom (posX, posY);
		roomIndex = DungeonModel.Instance.dungeon.roomList.IndexOf (room);
		refreshCell ();
		PlayerModel.Instance.dungeonCreationMain.redefineRoomTypeOfAdjacentRoomAndRefresh (posX, posY);
	}

	/// <summary>
	/// Stops map scrolling and points the shared edition panel at this cell before activating it,
	/// so fullRefresh reads this cell.
	/// </summary>
	public void edit ()
	{
		GameObject cellEdition = PlayerModel.Instance.dungeonCreationMain.cellEdition;
		PlayerModel.Instance.dungeonCreationMain.explorationMap.stopScroll ();
		cellEdition.GetComponent<CellEdition> ().selectedCell = this;
		cellEdition.SetActive (true);
		cellEdition.GetComponent<CellEdition> ().fullRefresh ();
	}

	/// <summary>
	/// Clones this cell as a UI Image under the Map object with the same scale and local position.
	/// It marks the clone as dragging, so LateUpdate moves it with the mouse, and stores it as
	/// selectedCell for switchRooms.
	/// </summary>
	public void move ()
	{
		Debug.Log ("-- move -- ");
		if (this.room == null) {
			Debug.LogError ("impossible to move empty room");
			return;
		}
		CellCreation newCell = Instantiate (this, gameObject.transform.position, gameObject.transform.rotation) as CellCreation;
		newCell.GetComponent<Image> ().enabled = true;
		newCell.GetComponent<Image> ().sprite = this.GetComponent<SpriteRenderer> ().sprite;
		newCell.transform.SetParent (GameObject.Find ("Map").transform);
		newCell.GetComponent<RectTransform> ().localScale = GetComponent<RectTransform> ().localScale;
		newCell.GetComponent<RectTransform> ().localPosition = GetComponent<RectTransform> ().localPosition;
		newCell.selected = true;
		newCell.isDragging = true;
		PlayerModel.Instance.dungeonCreationMain.isMovingRoom = true;
		PlayerModel.Instance.dungeonCreationMain.selectedCell = newCell;
	}

	/// <summary>
	/// Clears the room's dynamic data, recomputes its type and image, and refreshes the whole map.
	/// </summary>
	public void clean ()
	{
		Debug.Log ("-- clean -- ");
		if (this.room != null) {
			room.cleanDynamicData ();
		}
		this.recalculateRoomType ();
		callRefreshMap ();
	}


	/// <summary>
	/// Entrance and treasure rooms are not deleted. Any other room is removed from the model, the
	/// cell is redrawn empty, and the adjacent rooms' types are redefined.
	/// </summary>
	public void remove ()
	{
		if (this.room.isEntrance || this.room.hasTreasure) {
			Debug.Log ("impossible delete entrance");
			return;
		}

		Debug.Log (this.room.coordsAsString () + " is removed");
		DungeonModel.Instance.removeRoomAtPos (this.posX, this.posY);
		this.room = null;
		this.refreshCell ();
		PlayerModel.Instance.dungeonCreationMain.redefineRoomTypeOfAdjacentRoomAndRefresh (this.posX, this.posY);
	}

	public void recalculatePossiblePath ()
	{

	}

}
