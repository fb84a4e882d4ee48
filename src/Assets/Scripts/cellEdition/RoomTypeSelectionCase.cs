/*
 * Each instance is one room-type choice. It shows the type's preview for the dungeon's theme and
 * marks the type of the selected cell's room. Choosing it sets that room type, redraws the cell
 * and closes editing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomTypeSelectionCase : MonoBehaviour {

	public Image roomImage;
	public GameObject selectedSprite;
	public CellEdition linkedCellEdition;

	public RoomType roomType;

	// Use this for initialization
	void Start () {

		// Start runs after loadRoomTypes has set these fields; without a type or a selected cell,
		// nothing is drawn.
		if(roomType == null || linkedCellEdition.selectedCell == null){
			return;
		}

		string sprImagePath = "sprites/mapping/theme_"+DungeonModel.Instance.dungeon.theme+"/room_"+roomType.roomId+"_1";

		roomImage.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(sprImagePath);

		if(roomImage.sprite == null){
			Debug.Log("img not found : "+sprImagePath);
		}
		selectedSprite.SetActive(roomType.roomId == linkedCellEdition.selectedCell.room.getRoomType().roomId);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void selectThisRoomType()
	{
		linkedCellEdition.selectedCell.room.setRoomType(roomType.roomId);
		linkedCellEdition.selectedCell.refreshCell();
		PlayerModel.Instance.dungeonCreationMain.closeCellEdition();
	}
}
