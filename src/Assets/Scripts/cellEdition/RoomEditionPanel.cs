/*
 * Drives the room tab of cell editing: a theme dropdown plus room-type choices grouped by exit
 * count. Changing the theme writes it to the dungeon and to the static selected theme. Then
 * refresh destroys the room choices and rebuilds them, so their previews use the new theme.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RoomEditionPanel : GenericEditionPanel {

	public ListBox themeListBox;
	public GameObject deadEndList;
	public GameObject corridorList;
	public GameObject crossroadList;

	void Start () {
		loadThemeListBox();
	}

	void Update () {
	}

	public void loadThemeListBox()
	{
		List<int> ints = new List<int>();
		List<string> list = new List<string>();
		List<Sprite> sprites = new List<Sprite>();


		// Theme numbers are 1-based and follow list order, not any field of DungeonTheme.
		int i = 1;


		foreach(DungeonTheme theme in GameModel.Instance.dungeonThemeList)
		{

			Sprite spr = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/mapping/theme_"+i+"/room_1_1");
			string name = Strings.Get("THEME_"+i);
			ints.Add(i);
			list.Add(name);
			sprites.Add(spr);


			if(DungeonModel.Instance.dungeon.theme == i)
			{
				themeListBox.SetValue(i);
				themeListBox.SetTitle(name);
				themeListBox.SetSprite(spr);
			}

			i++;
		}

		themeListBox.optionInts = ints.ToArray();
		themeListBox.optionStrings = list.ToArray();
		themeListBox.optionSprites = sprites.ToArray();
		themeListBox.onValueChanged = this.themeChanged;

		// The index is 0-based while the values are 1-based, so theme 3 selects index 2.
		themeListBox.SetSelectedIndex(DungeonModel.Instance.dungeon.theme-1);
	}

	public void themeChanged(ListBox aListBox)
	{

		// A value of 0 is ignored and changes nothing.
		if(aListBox.valueInt == 0)
		{
			return;
		}

		Debug.Log("new theme number = "+aListBox.valueInt);
		Debug.Log("new theme = "+aListBox.valueString);

		DungeonCreationMain.selectedTheme = aListBox.valueInt;
		DungeonModel.Instance.dungeon.theme = aListBox.valueInt;
		refresh();

	}

	public override void refresh(){
		GameObject[] roomSelectionGameObjects = GameObject.FindGameObjectsWithTag("roomSelection");

		foreach(GameObject roomSelectionGameObject in roomSelectionGameObjects){
			Destroy(roomSelectionGameObject);
		}

		loadRoomTypes();
	}

	public void loadRoomTypes(){


		foreach(RoomType rt in GameModel.Instance.roomTypeList){

			GameObject roomSelection = (GameObject) Instantiate(Resources.Load("prefabs/dungeonCreation/cellEdition/roomSelection"));

			
			
			GameObject container = null;
			
			
			
			// One exit goes to dead ends, two to corridors, and three or more to crossroads; any
			// other count is logged and shown with the crossroads.
			if(rt.getNumberOfExit() == 1)
			{
				container = deadEndList;
			}else if(rt.getNumberOfExit() == 2)
			{
				container = corridorList;
			}else if(rt.getNumberOfExit() >= 3)
			{
				container = crossroadList;
			}else{
				Debug.Log("wtf this room ??? with room type : "+rt.roomId);
				container = crossroadList;
			}

			roomSelection.transform.SetParent(container.transform);
			roomSelection.transform.localScale = new Vector3(1,1,1);
			roomSelection.transform.localPosition = new Vector3(1,1,0);
			RoomTypeSelectionCase roomTypeSelectCase = roomSelection.GetComponent<RoomTypeSelectionCase>();
			roomTypeSelectCase.linkedCellEdition = linkedCellEdition;
			roomTypeSelectCase.roomType = rt;
		}
	}
}
