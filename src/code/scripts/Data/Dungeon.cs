/*
 * Describes one cell of a dungeon grid and what it holds: exits, a monster group, a trap, keys and
 * doors, dialogs, switches, portals, signs, vases and secondary events. Exits come from a room
 * type looked up in GameModel's roomTypeList, unless a type recalculated from the neighbours
 * through DungeonModel overrides it. Many presence checks consult a linked toggle switch action,
 * so content can be hidden or revealed at run time through isRevealedByToggle. clean and
 * cleanDynamicData reset the run state, and generateImage chooses the sprite path for the
 * dungeon's theme.
 */
using AssemblyCSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Rooms are equal when their positions match, so list lookups such as IndexOf and Contains find
/// rooms by coordinates.
/// </summary>
public class Room : ICloneable
{
	public int posX {get;set;}
	public int posY {get;set;}
	public int roomType {get;set;}
    public string roomImage {get; set;}
    public string customSkin { get; set; }
    public string customSoundOnCase { get; set; }

    public bool isSecretRoom = false;

    /// <summary>
    /// A value above 0 makes getMonsterGroup load a group from GameModel's groupList; at 0, the
    /// room's own group field is used.
    /// </summary>
    public int monsterGroupId { get; set; }
    public Group group { get; set; }
    public GroupReplacement groupReplacement { get; set; }

    /// <summary>
    /// When the trap-added event is set, it takes precedence over this one in getFightEvent.
    /// </summary>
    public FightEventType fightEventType = FightEventType.NONE;
    public FightEventType fightEventTypeAddedByTrap = FightEventType.NONE;
    
    public int trapId { get; set; }
    public int trapLevel { get; set; }

    public bool isEntrance {get;set;}
	
	public bool hasKey {get;set;}
	public bool hasDoor {get;set;}
    public bool hasMagicDoor { get; set; }
    public bool hasTreasure {get;set;}
    public int numberOfKeyRequired = 1;
    public string password { get; set; }
    public ToggleSwitch toggleSwitch;
    public ToggleSwitchAction toggleSwitchActionLinked;
    public Portal portal;
    /// <summary>
    /// Used when the room does not own a portal; 0 means no link.
    /// </summary>
    public int linkedToPortalId;
    /// <summary>
    /// The presence checks read this against the linked toggle action's type; cleanDynamicData sets
    /// it back to false.
    /// </summary>
    public bool isRevealedByToggle;
    
    public SignPanel signPanel { get; set; }
    public Dialog dialog { get; set; }
    public Dialog alternativeDialog { get; set; }
    public List<Dialog> alternativeDialogList { get; set; }
    public string imageDialog { get; set; }

    public SecondaryEvent secondaryEvent { get; set; }
    public bool isInRange = false;
    public bool managed = false;

    public VaseType vase = VaseType.NONE;


    /// <summary>
    /// Both constructors start at trap level 1 with no group replacement.
    /// </summary>
    public Room ()
    {
        this.trapLevel = 1;
        this.groupReplacement = null;

    }
    
	public Room (int posX, int posY)
	{
		this.posX = posX;
        this.posY = posY;
        this.trapLevel = 1;
        this.groupReplacement = null;

    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy: the clone shares the group, dialogs, switches, portal
    /// and other reference fields with this room.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        Room lOtherRoom = (Room)obj;
        return lOtherRoom.posX == this.posX && lOtherRoom.posY == this.posY;
    }
    /// <summary>
    /// Consistent with Equals because it uses the same two coordinates: (2, 3) hashes to 2 * 999 +
    /// 3 = 2001.
    /// </summary>
    public override int GetHashCode()
    {
        return (this.posX * 999) + this.posY;
    }

    public override string ToString()
    {
        return string.Format("[Room: posX={0}, posY={1}, roomType={2}, roomImage={3}, customSkin={4}, isEntrance={5}, monsterGroupId={6}, group={7}, trapId={8}, trapLevel={9}, hasTreasure={10}, dialog={11}, imageDialog={12}]", posX, posY, roomType, roomImage, customSkin, isEntrance, monsterGroupId, group, trapId, trapLevel, hasTreasure, dialog, imageDialog);
    }

    public string coordsAsString()
    {
        return posX + "/" + posY;
    }

	public string getOpenWaysInfo() {
		return "top : " + canGoTop () + " left : " + canGoLeft () + " b : " + canGoBottom () + " r ; " + canGoRight ();
	}

	/// <summary>
	/// Manhattan distance on the grid: from (1, 2) to (4, 0) it is 3 + 2 = 5.
	/// </summary>
	public int getDistanceToRoom(Room room) {
		return Math.Abs(this.posX - room.posX) + Math.Abs(this.posY - room.posY);
	}

	
	/// <summary>
	/// Set by recalculateRoomType. While it is set, it replaces the stored roomType in getRoomType
	/// and therefore in every exit check.
	/// </summary>
	RoomType roomTypeAfterReveal;
	
	
	/// <summary>
	/// Logs and returns null when roomType is not below the size of roomTypeList.
	/// </summary>
	public RoomType getRoomType()
	{
		if (roomTypeAfterReveal != null)
		{
			return roomTypeAfterReveal;
		}

		if (GameModel.Instance.roomTypeList.Count <= roomType)
        {
            Debug.Log("roomtype " + roomType + " not exist");
            return null;
        }
        return GameModel.Instance.roomTypeList.ElementAt(roomType); 
    }
    public void cleanRoomTypeAfterReveal()
    {
        roomTypeAfterReveal= null;
    }

    public void setRoomType(int newRoomType)
    {
        roomType= newRoomType;
    }

    /// <summary>
    /// Rooms linked to a toggle action keep their type. Other rooms derive a type from the open
    /// ways of their neighbours and store it in roomTypeAfterReveal, leaving roomType untouched so
    /// that cleanRoomTypeAfterReveal restores it.
    /// </summary>
    public void recalculateRoomType()
    {
        if (this.hasAToggleSwitchAction())
            return;

        CellWays lWays = DungeonModel.Instance.getOpenCellWaysOfPos(this.posX, this.posY);
        RoomType lRoom = RoomType.getRoomTypeForAccess(lWays);
        roomTypeAfterReveal= lRoom;
    }

    public bool canGoTop()
    {
        return this.getRoomType().top;
    }
    public bool canGoRight()
    {
        return this.getRoomType().right;
    }
    public bool canGoBottom()
    {
        return this.getRoomType().bottom;
    }
    public bool canGoLeft()
    {
        return this.getRoomType().left;
    }

    /// <summary>
    /// Counts the open exits, from 0 to 4; a dead end has 1.
    /// </summary>
    public int getNumberOfExit()
    {
		int lNumber = 0;
		if (this.canGoLeft ())
			lNumber++;
		if (this.canGoTop ())
			lNumber++;
		if (this.canGoRight ())
			lNumber++;
		if (this.canGoBottom ())
			lNumber++;
		return lNumber;
    }

    /// <summary>
    /// Starts from the current exits, including any revealed override, closes the exit in the given
    /// direction and stores the matching type id in roomType. An undefined direction is logged and
    /// the room is left as it was.
    /// </summary>
    public void closeExit(CaseDirection direction)
    {
        CellWays ways = CellWays.cellWayFromRoom(this);
        ways.right = this.canGoRight();
        ways.left = this.canGoLeft();
        ways.bottom = this.canGoBottom();
        ways.top = this.canGoTop();

        
        switch(direction)
        {
            case CaseDirection.TOP:
                ways.top = false;
                break;
            case CaseDirection.BOTTOM:
                ways.bottom = false;
                break;
            case CaseDirection.LEFT:
                ways.left = false;
                break;
            case CaseDirection.RIGHT:
                ways.right = false;
                break;
            default:
                Debug.Log("Error, direction "+ direction+" not defined");
                
                return;
        }

        this.roomType = RoomType.getRoomTypeForAccess(ways).roomId;
    }

    /// <summary>
    /// Only a secret passage that has not yet been revealed makes a room inaccessible.
    /// </summary>
    public bool isRoomAccessible()
    {
        if (hasAToggleSwitchAction() && toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.REVEAL_SECRET_PASSAGE && !isRevealedByToggle)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A hide action removes the group once revealed, and a reveal action keeps it hidden until
    /// revealed. Otherwise the room has a group when it has a group id or when its own group lists
    /// at least one monster.
    /// </summary>
    public bool hasAGroup()
    {
        if (hasAToggleSwitchAction())
        {
            if (toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.HIDE_MONSTER_GROUP && isRevealedByToggle)
                return false;
            else if (toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.REVEAL_MONSTER_GROUP && !isRevealedByToggle)
                return false;
        }
            

        return monsterGroupId > 0 || (group != null &&  group.monsterInPositionList.Count > 0);
    }

    /// <summary>
    /// A replacement group whose condition the player meets comes first. Otherwise an empty group
    /// is created and stored when none exists, and a group id above 0 replaces it with the entry at
    /// that index in GameModel's groupList.
    /// </summary>
    public Group getMonsterGroup()
    {

        if(groupReplacement != null && groupReplacement.doesPlayerRespectCondition())
        {
            return groupReplacement.group;
        }
        if (group == null)
        {
            group = new Group();
        }
		if (monsterGroupId > 0) {
            Debug.LogError("You shoudn't use this property anymore !!");
            group = GameModel.Instance.groupList.ElementAt(monsterGroupId);
		}
        return group;
    }

    /// <summary>
    /// Applies the same hide and reveal rule as hasAGroup to the trap; a trap id of 0 means no
    /// trap.
    /// </summary>
    public bool hasATrap()
    {
        if (hasAToggleSwitchAction())
        {
            if (toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.HIDE_TRAP && isRevealedByToggle)
                return false;
            else if (toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.REVEAL_TRAP && !isRevealedByToggle)
                return false;
        }
        return trapId > 0;
    }

    /// <summary>
    /// Indexes GameModel's trapList directly by trapId.
    /// </summary>
    public Trap getTrap()
    {
        return GameModel.Instance.trapList.ElementAt(trapId);
    }

    /// <summary>
    /// With an alternative dialog, either the initial dialog or the alternative must be visible.
    /// Without one, an initial dialog with a sentence list is enough.
    /// </summary>
    public bool hasADialog()
    {
        if (alternativeDialog != null)
        {
            if (isInitialDialogVisible() || hasAnAlternativeDialogRespectCondition())
                return true;
            else
                return false;
        }
        else return dialog != null && dialog.dialogSentenceList != null || this.hasAnAlternativeDialogRespectCondition();
    }

    public bool hasAnEventOnFight()
    {
        return getFightEvent() != FightEventType.NONE;
    }

    public FightEventType getFightEvent()
    {
        if (fightEventTypeAddedByTrap != FightEventType.NONE)
            return fightEventTypeAddedByTrap;
        return fightEventType;
    }

    /// <summary>
    /// The two dialogs exclude each other once one has been read: the initial one is hidden after
    /// the alternative is read, and hasAnAlternativeDialogRespectCondition hides the alternative
    /// after the initial one is read.
    /// </summary>
    public bool isInitialDialogVisible()
    {
        if (dialog == null || dialog.dialogSentenceList == null)
            return false;

        if (alternativeDialog != null && PlayerModel.Instance.hasAlreadyReadDialog(alternativeDialog))
        {
            return false;
        }
        return dialog.isDialogVisible();
    }

    public bool hasAnAlternativeDialogRespectCondition()
    {
        if (alternativeDialog == null || alternativeDialog.dialogSentenceList == null)
            return false;

        if (dialog != null && PlayerModel.Instance.hasAlreadyReadDialog(dialog))
        {
            return false;
        }
        return alternativeDialog.isDialogVisible();
    }

    public bool hasReadAlternativeDialog()
    {
        if (alternativeDialog == null || alternativeDialog.dialogSentenceList == null)
            return false;
        return alternativeDialog.doesPlayerHasReadThisDialog();
    }

    public bool hasSecondaryEvent()
    {
        return secondaryEvent != null;
    }

    public bool hasAMecanism()
    {
        return this.hasADoor()
            || this.hasAKey()
            || this.hasASignPanel()
            || this.hasATreasure()
            || this.hasAMagicDoor()
            || this.isEntrance;
    }

    public bool hasAKey()
    {
        if (hasAToggleSwitchAction() && toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.REVEAL_KEY && ! isRevealedByToggle)
        {
            return false;
        }
        return this.hasKey;
    }

    public bool hasADoor()
    {
        return this.hasDoor;
    }

    public bool hasAMagicDoor()
    {
        return this.hasMagicDoor;
    }

    public bool hasATreasure()
    {
        return this.hasTreasure;
    }

    public bool hasAToggleSwitch()
    {
        if (hasAToggleSwitchAction() && toggleSwitchActionLinked.toggleSwitchType == ToggleSwitchType.REVEAL_SWITCH && !isRevealedByToggle)
        {
            return false;
        }
        return this.toggleSwitch != null;
    }

    public bool hasAToggleSwitchAction()
    {
        return this.toggleSwitchActionLinked != null;
    }
    
    public bool isToogleActionValid()
    {
        return getToggleActionErrorKey() == null;
    }

    /// <summary>
    /// Returns null when there is no action or when the room holds what the action targets;
    /// otherwise it returns an error key naming the missing content. A secret passage action is
    /// always valid. The monster check calls getMonsterGroup, which can create and store an empty
    /// group.
    /// </summary>
    public string getToggleActionErrorKey()
    {
        if (toggleSwitchActionLinked == null)
            return null;
        string ret = null;
        switch (toggleSwitchActionLinked.toggleSwitchType)
        {
            case ToggleSwitchType.REVEAL_SECRET_PASSAGE:
                return null;
            case ToggleSwitchType.HIDE_MONSTER_GROUP:
            case ToggleSwitchType.REVEAL_MONSTER_GROUP:
                if (getMonsterGroup().monsterInPositionList.Count == 0) ret = "NO_MONSTER_GROUP_IN_THIS_ROOM";
                break;
            case ToggleSwitchType.HIDE_TRAP:
            case ToggleSwitchType.REVEAL_TRAP:
                if (trapId == 0) ret = "NO_TRAP_IN_THIS_ROOM";
                break;
            case ToggleSwitchType.REVEAL_KEY:
                if (!hasKey) ret = "NO_KEY_IN_THIS_ROOM";
                break;
            case ToggleSwitchType.REVEAL_SWITCH:
                if (toggleSwitch == null) ret = "NO_SWITCH_IN_THIS_ROOM";
                break;
        }
        return ret;
    }

    /// <summary>
    /// A room counts as having a portal whether it owns one or only links to one by id; getPortalId
    /// prefers the owned portal's id.
    /// </summary>
    public bool hasAPortal()
    {
        return portal != null || linkedToPortalId > 0;
    }

    public int getPortalId()
    {
        if (portal != null)
            return portal.portalId;
        else
            return linkedToPortalId;
    }

	public bool hasASignPanel()
	{
		return signPanel != null;
	}

	/// <summary>
	/// Works like isEmpty but ignores dialogs and a linked toggle switch action, so a room holding
	/// only a dialog has no blocker yet is not empty.
	/// </summary>
	public bool hasNothingBlockerInTheCase()
	{
        return !this.isEntrance && !this.hasTreasure
            && !this.hasATrap()
            && !this.hasAGroup()
            && !this.hasADoor()
            && !this.hasAKey()
            && !this.hasSecondaryEvent()
            && !this.hasASignPanel()
            && !this.hasAToggleSwitch()
            && !this.hasAToggleSwitch()
            && !this.hasAPortal()
            && !this.hasAMagicDoor()
            && this.vase == VaseType.NONE;
	}

	/// <summary>
	/// Content hidden by a toggle action does not count against emptiness in the checks that
	/// consult it, but a room linked to any toggle action is never empty.
	/// </summary>
	public bool isEmpty()
    {
        return !this.isEntrance && !this.hasTreasure
            && !this.hasATrap()
            && !this.hasAGroup()
            && !this.hasADialog()
            && !this.hasADoor()
            && !this.hasAKey()
            && !this.hasSecondaryEvent()
            && !this.hasASignPanel()
            && !this.hasAToggleSwitch()
            && !this.hasAToggleSwitch()
            && !this.hasAToggleSwitchAction()
            && !this.hasAPortal()
            && !this.hasAMagicDoor()
            && this.vase == VaseType.NONE;
    }
    
    /// <summary>
    /// Drops the trap and monster group data and then the run state; keys, doors, dialogs and other
    /// content stay.
    /// </summary>
    public void clean()
    {
        trapId = 0;
        monsterGroupId = 0;
        group = null;
        cleanDynamicData();
    }
    
    /// <summary>
    /// Resets only what changes during a run: the revealed type, the secondary event, the reveal
    /// flag and the trap-added fight event.
    /// </summary>
    public void cleanDynamicData()
    {
        roomTypeAfterReveal = null;
        secondaryEvent = null;
        isRevealedByToggle = false;
        fightEventTypeAddedByTrap = FightEventType.NONE;
    }

    /// <summary>
    /// Both rooms must be grid neighbours with the facing exits open, and the horizontal offset is
    /// tested first: a room at (3, 5) reaches (4, 5) only if it can go right and the other room can
    /// go left.
    /// </summary>
    public bool hasAnAccessToRoom(Room room)
    {
        if (posX - room.posX == -1)
        {
            return this.canGoRight() && room.canGoLeft();
        }
        else if (posX - room.posX == 1)
        {
            return this.canGoLeft() && room.canGoRight();
        }
        else if (posY - room.posY == -1)
        {
            return this.canGoTop() && room.canGoBottom();
        }
        else if (posY - room.posY > 0)
        {
            return this.canGoBottom() && room.canGoTop();
        }
        return false;
    }

    /// <summary>
    /// A custom skin found in Resources under the theme folder is used as it is; a missing one is
    /// logged and a random image is chosen instead.
    /// </summary>
    public void generateImage(Dungeon dungeon)
    {
        string lThemeFolder = "sprites/mapping/theme_" + dungeon.theme + "/";

        if (this.customSkin != null)
        {
            if (Resources.Load(lThemeFolder + this.customSkin) != null)
            {
                Debug.Log("load custom skin : " + this.customSkin);
                roomImage = lThemeFolder + this.customSkin;
                return;
            }
            else
                Debug.Log("WARNING : custom skin not found : " + lThemeFolder + this.customSkin);
        }


        // Theme numbers start at 1 in the theme list, and theme 0 is also mapped to the first
        // entry.
        int lThemeIndex = 0;
        if (dungeon.theme > 0)
        {
            lThemeIndex = dungeon.theme - 1;
        }
        DungeonTheme lTheme = GameModel.Instance.dungeonThemeList.ElementAt(lThemeIndex);
        int lImageAvailable = lTheme.getNumberOfImageAvailableForRoomType(getRoomType().roomId);
        // Unity's int Random.Range excludes the upper bound, so with 4 images for the type the id
        // is 1 to 4. For theme 3 and room type 5 this gives a path such as
        // sprites/mapping/theme_3/room_5_2.
        int randomImageId = UnityEngine.Random.Range (1, lImageAvailable + 1);
        string lImageName = "room_" + getRoomType().roomId + "_" + randomImageId;
        roomImage = lThemeFolder + lImageName;
    }

    

}
