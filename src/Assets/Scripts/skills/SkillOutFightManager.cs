/*
 * Carries out skills used during exploration. useSkill stores the launching warrior and the skill
 * in static fields and branches on the skill id. Most branches pick a room, store it in
 * roomToReveal and ask the exploration map to center the camera with a callback (scout,
 * revealCasesAroundSelectedRoom or flipSelectedRoom) that runs when the move ends. Those callbacks
 * read the static launcher, skillToUse and roomToReveal, so these values must not change before
 * the move ends. Revealing a cell marks it for spying and flipping and records its room as
 * visited. Team-wide skills instead open the team modal and animate every character.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using InControl;
public class SkillOutFightManager
{
    /// <summary>
    /// The warrior whose special talents adjust the scout, shadow spread, treasure and ballad
    /// effects.
    /// </summary>
    static Warrior launcher;

    public static Skill skillToUse;

    /// <summary>
    /// The room the camera callbacks reveal. It is set before centerCameraOnRoom so it is ready
    /// when the callback fires.
    /// </summary>
    public static Room roomToReveal;

    static Action nextActionAssignedToFlip, nextActionAssignedToMobileFlip;
    static Action<int> nextActionAssignedToIntChange;
    static Action<string> nextActionAssignedToStringChange;
    static Action<int> nextActionAssignedToMobileIntChange;
    static Action<string> nextActionAssignedToMobileStringChange;
    static Action nextActionAssignedToMobileCollect;


    public static void useSkill(Skill skill, Warrior warrior){
        launcher = warrior;
        skillToUse = skill;
        switch (skill.skillId)
        {
            // The scout reveal runs as the camera callback once the view is centered on the
            // current cell's room.
            case 0:
                // scout
                PlayerModel.Instance.exploMain.explorationMap.centerCameraOnRoom(PlayerModel.Instance.exploMain.explorationMap.getCurrentCell().room, ExplorationMap.DEFAULT_SMOOTH, scout);
                // Raises a platform stat by 1; the callbacks only log the new value or the error.
                PlatformIntegrationManager.Instance.platformService.IncreaseGameState("SCOUT_SKILL_USED", 1
                    , new SetGameStatCallback(delegate (int value)
                    {
                        Debug.Log("map scouted : " + value);
                    }, delegate (string msg)
                    {
                        Debug.Log("Error : " + msg);
                    }));
                break;
            case 2:
                // show where to find loot 
                findTreasure(skill);
                break;
            case 4:
                spritualBallad(); 
                break;
            case 6:
                // Reveals location of a monster group
                revealGroupWithSkill(skill, true);
                break;
            case 16:
                // trap inspection
                PlatformIntegrationManager.Instance.platformService.IncreaseGameState("TRAP_DETECTION", 1
                    , new SetGameStatCallback(delegate (int value)
                    {
                        Debug.Log("number of inspected: " + value);
                    }, delegate (string msg)
                    {
                        Debug.Log("Error : " + msg);
                    }));
                // The stat is raised before the reveal, even when no trap is left to show.
                revealTrapWithSkill(skill);
                break;
            case 19:
                // reveal nearest monster or trap
                revealNearestThreatWithSkill(skill, true);
                break;
            // Skill ids 21 and 27 both remove one debuff from each warrior.
            case 21:
                removeOneDebuff();
                break;
            case 27:
                // remove one debuff
                removeOneDebuff();
                break;
            case 28:
                // reveal a random unvisited room and its surroundings
                List<Room> myList = getNotVisitedRoomList();
                Debug.Log("number of not visited yet : " + myList.Count);
                if (myList.Count == 0)
                {
                    Debug.Log("No more treasure to show");
                    PlayerModel.Instance.exploMain.infoContainer.showInfo(Strings.Get("NO_MORE_UNVISITED_ROOM"));
                    // Nothing was chosen, so the camera doesn't move and roomToReveal keeps its
                    // previous value.
                    return;
                }
                // Unity's integer Random.Range excludes the max, so the index stays within 0 to
                // Count-1.
                roomToReveal = myList.ElementAt(UnityEngine.Random.Range(0, myList.Count));
                Cell c = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(roomToReveal.posX, roomToReveal.posY);
                PlayerModel.Instance.exploMain.explorationMap.centerCameraOnRoom(c.room, ExplorationMap.DEFAULT_SMOOTH, revealCasesAroundSelectedRoom);
                break;
            default:
                // Unknown ids only log; launcher and skillToUse have already been overwritten.
                Debug.Log("skill not managed : " + skill.name);
                break;
        }
    }

    public static void playSkillSound()
    {
        // Sound files sit under the abilities/ folder; a null sound plays nothing.
        if (skillToUse.sound != null)
        {
            PlayerModel.Instance.exploMain.abilitiesAudioSource.play("abilities/" + skillToUse.sound);
        }
    }

    public static void scout()
    {
        playSkillSound();

        //Talent scout with level 3 special talent
        bool testSuccess = TalentsUtil.doesWarriorHasSpecialTalent(launcher, "SCOUT_THIRD_ROOM");
        int dice = UnityEngine.Random.Range(0, 100);
        // The talent fires when dice (0 to 99) is below its percent, so a 30 percent talent
        // succeeds on 30 of the 100 values.
        bool callTalent = testSuccess && dice < TalentsUtil.getPourcentOfSpecialTalent(launcher, "SCOUT_THIRD_ROOM");
        if (callTalent)
        {
            Debug.Log("success scout 3");
        }

        // Covers cells up to two steps from the current cell, or three when the talent fires. Each
        // unexplored cell met is marked as flipping and its room is recorded as visited.
        foreach (Cell cell in PlayerModel.Instance.exploMain.explorationMap.getCurrentCell().getAdjacentCellList())
        {
            //Talent scout with level 3 special talent
            foreach (Cell cell3 in cell.getAdjacentCellList())
            {
                if (cell3.unexplored)
                {
                    cell3.selectedForSpy = true;
                    cell3.isFlipping = true;
                    DungeonModel.Instance.addRoomAsVisited(cell3.roomIndex);
                }
                if(callTalent)
                {
                    foreach (Cell cell4 in cell3.getAdjacentCellList())
                    {
                        if (cell4.unexplored)
                        {
                            cell4.selectedForSpy = true;
                            cell4.isFlipping = true;
                            DungeonModel.Instance.addRoomAsVisited(cell4.roomIndex);
                        }
                    }
                }
            }

            if (cell.unexplored)
            {
                cell.selectedForSpy = true;
                cell.isFlipping = true;
                DungeonModel.Instance.addRoomAsVisited(cell.roomIndex);
            }
        }
    }

    public static List<Room> getNotVisitedRoomList()
    {
        List<Room> notVisitedRoomList = new List<Room>();
        foreach (Room room in DungeonModel.Instance.dungeon.roomList)
        {
            // Visited state is stored by the cell's room index, so each room is mapped to its cell
            // by position before the check.
            int roomIndex = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(room.posX, room.posY).roomIndex;
            if (!DungeonModel.Instance.visitedRoomIndex.Contains(roomIndex))
            {
                notVisitedRoomList.Add(room);
            }
        }
        return notVisitedRoomList;
    }

    public static void revealCasesAroundSelectedRoom()
    {
        // Uses the same talent roll as scout, here for the shadow spread talent.
        playSkillSound();
        //Talent shadow spread with level 3 special talent
        bool testSuccess = TalentsUtil.doesWarriorHasSpecialTalent(launcher, "SHADOWS_SPREAD_SECOND_ROOM");
        int dice = UnityEngine.Random.Range(0, 100);
        bool callTalent = testSuccess && dice < TalentsUtil.getPourcentOfSpecialTalent(launcher, "SHADOWS_SPREAD_SECOND_ROOM");

        // Only the center cell records the skill that revealed it; its neighbors are just flipped.
        Cell pivotCell = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(roomToReveal.posX, roomToReveal.posY);
        if (pivotCell.unexplored)
        {
            pivotCell.selectedForSpy = true;
            pivotCell.skillUsedToReveal = skillToUse;
            pivotCell.isFlipping = true;
            DungeonModel.Instance.addRoomAsVisited(pivotCell.roomIndex);
        }
        foreach (Cell cell in pivotCell.getAdjacentCellList())
        {
            if (cell.unexplored)
            {
                cell.selectedForSpy = true;
                cell.isFlipping = true;
                DungeonModel.Instance.addRoomAsVisited(cell.roomIndex);
            }
            //Talent shadow spread with level 3 special talent
            if (callTalent)
            {
                foreach (Cell cell2 in cell.getAdjacentCellList())
                {
                    if (cell2.unexplored)
                    {
                        cell2.selectedForSpy = true;
                        cell2.isFlipping = true;
                        DungeonModel.Instance.addRoomAsVisited(cell2.roomIndex);
                    }
                }
            }
        }
    }



    public static List<Room> getNotVisitedRoomListWithES()
    {
        List<Room> notVisitedRoomList = new List<Room>();
        // Same as getNotVisitedRoomList, but limited to rooms the dungeon reports as secondary
        // event rooms.
        foreach (Room room in DungeonModel.Instance.dungeon.getAllSecondaryEventRoom())
        {
            int roomIndex = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(room.posX, room.posY).roomIndex;
            if (!DungeonModel.Instance.visitedRoomIndex.Contains(roomIndex))
            {
                notVisitedRoomList.Add(room);
            }
        }
        return notVisitedRoomList;
    }

    /// <summary>
    /// Usually reveals a random unvisited secondary event room, and sometimes the treasure room
    /// instead.
    /// </summary>
    public static void findTreasure(Skill skill)
    {
        List<Room> myList = getNotVisitedRoomListWithES();
        Room selectedRoom = null;
        Room heroicKey = DungeonModel.Instance.dungeon.getTreasureRoom();

        // Base 5 plus the talent bonus, compared with <=. Dice runs from 0 to 99, so a value of 5
        // wins on six values (0 to 5). The treasure room is also forced when no secondary event
        // room is left.
        int percentForHeroicKey = 5;
        percentForHeroicKey += TalentsUtil.getBonusValueOfSpecialTalent(launcher, "INCREASE_FIND_TREASURE");
        int dice = UnityEngine.Random.Range(0, 100);
        if (dice <= percentForHeroicKey || myList.Count == 0)
        {
            int roomIndex = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(heroicKey.posX, heroicKey.posY).roomIndex;
            // If the treasure room was already visited, nothing is revealed, even when event rooms
            // remain.
            if (DungeonModel.Instance.visitedRoomIndex.Contains(roomIndex))
            {
                Debug.Log("No more treasure to show");
                PlayerModel.Instance.exploMain.infoContainer.showInfo(Strings.Get("NO_MORE_TREASURE"));
                return;
            }
            selectedRoom = heroicKey;
        }
        else {
            selectedRoom = myList.ElementAt(UnityEngine.Random.Range(0, myList.Count));
        }
        revealRoomWithSkill(selectedRoom, skill);
    }

    public static void spritualBallad()
    {
        PlayerModel.Instance.exploMain.showMyTeamModal();
        playSkillSound();
        // Every character entry in the team modal plays the same animation.
        foreach (Transform charToI in PlayerModel.Instance.menusInstance.myTeamModal.characterListContainer.transform)
        {
            charToI.GetComponent<Animator>().SetInteger("animation_type", 3);
            charToI.GetComponent<Animator>().SetTrigger("play");
        }
        // Integer math truncates: 20 percent of a maxMana of 47 gives 47 * 20 / 100 = 9.
        int percent = 20 + TalentsUtil.getBonusValueOfSpecialTalent(launcher, "IMPROVE_SPIRITUAL_BALLAD");
        Debug.Log("regen " + percent + "% of value");
        // Goes through every warrior in the team list, with no life check.
        foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
        {
            warrior.regenMana(warrior.maxMana * percent / 100);
        }
    }

    /// <summary>
    /// Same pattern as removeOneDebuff, but removes one damage-over-time effect per warrior.
    /// </summary>
    public static void removeOneDOT()
    {
        PlayerModel.Instance.exploMain.showMyTeamModal();
        playSkillSound();
        foreach (Transform charToI in PlayerModel.Instance.menusInstance.myTeamModal.characterListContainer.transform)
        {
            charToI.GetComponent<Animator>().SetInteger("animation_type", 7);
            charToI.GetComponent<Animator>().SetTrigger("play");
        }
        foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
        {
            warrior.effectManager.removeDoT(1);
        }

        foreach (Transform charToI in PlayerModel.Instance.menusInstance.myTeamModal.characterListContainer.transform)
        {

            charToI.GetComponent<TrapResultOnChar>().refreshEffectsAfterDelay();
        }
    }

    public static void removeOneDebuff()
    {
        // The team modal is shown first, then its character entries are animated and refreshed.
        PlayerModel.Instance.exploMain.showMyTeamModal();
        playSkillSound();
        foreach (Transform charToI in PlayerModel.Instance.menusInstance.myTeamModal.characterListContainer.transform)
        {
            charToI.GetComponent<Animator>().SetInteger("animation_type", 6);
            charToI.GetComponent<Animator>().SetTrigger("play");
        }
        foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
        {
            // Removes one debuff per warrior; each character entry then refreshes its effects
            // display after a delay.
            warrior.effectManager.removeDebuff(1);
        }

        foreach (Transform charToI in PlayerModel.Instance.menusInstance.myTeamModal.characterListContainer.transform)
        {
            
            charToI.GetComponent<TrapResultOnChar>().refreshEffectsAfterDelay();
        }
    }

    public static void revealGroupWithSkill(Skill skill, bool bossAuthorized)
    {
        // bossAuthorized is passed through to the dungeon query; useSkill always passes true.
        List<Room> myList = DungeonModel.Instance.dungeon.getAllRoomsWithMonsters(bossAuthorized);
        if (myList.Count == 0)
        {
            Debug.Log("No more monster to show");
            PlayerModel.Instance.exploMain.infoContainer.showInfo(Strings.Get("NO_MORE_MONSTER_GROUP"));
            return;
        }
        Room selectedRoom = myList.ElementAt(UnityEngine.Random.Range(0, myList.Count));
        revealRoomWithSkill(selectedRoom, skill);

        // An effectId of 0 means no effect. Otherwise the effect is added to the group right away,
        // before the camera finishes moving and the room flips.
        if(skill.effectId != 0)
        {
            Effect effect = GameModel.Instance.effectList.ElementAt(skill.effectId);
            DungeonModel.Instance.addEffectOnGroup(effect, selectedRoom.getMonsterGroup());
        }
    }

    public static void revealTrapWithSkill(Skill skill)
    {
        List<Room> myList = DungeonModel.Instance.dungeon.getAllRoomsWithTraps();
        if (myList.Count == 0)
        {
            Debug.Log("No more trap to show");
            PlayerModel.Instance.exploMain.infoContainer.showInfo(Strings.Get("NO_MORE_TRAP"));
            return;
        }
        Room selectedRoom = myList.ElementAt(UnityEngine.Random.Range(0, myList.Count));
        revealRoomWithSkill(selectedRoom, skill);
    }

    public static void revealNearestThreatWithSkill(Skill skill, bool bossAuthorized)
    {
        // Monster rooms are listed before trap rooms. With the strict < below, ties keep the
        // earlier room, so a monster room wins a tie.
        List<Room> myList = DungeonModel.Instance.dungeon.getAllRoomsWithMonsters(bossAuthorized).ToArray().Concat(DungeonModel.Instance.dungeon.getAllRoomsWithTraps().ToArray()).ToList();
        Debug.Log("nb of rooms with threat : " + myList.Count);
        if (myList.Count == 0)
        {
            PlayerModel.Instance.exploMain.infoContainer.showInfo(Strings.Get("NO_MORE_THREAT"));
            return;
        }
        Room nearestRoom = null;
        // The null check takes the first room whatever its distance, so 99 is only a starting
        // value.
        int nearestDistance = 99;
        Room currentRoom = PlayerModel.Instance.exploMain.getCurrentCell().room;
        foreach (Room room in myList)
        {
            // Manhattan distance on room grid positions: from (2,3), a room at (5,1) is 3 + 2 = 5
            // away.
            int distance = Math.Abs(room.posX - currentRoom.posX) + Math.Abs(room.posY - currentRoom.posY);
            if (nearestRoom == null || distance < nearestDistance)
            {
                nearestRoom = room;
                nearestDistance = distance;
            }
        }

        revealRoomWithSkill(nearestRoom, skill);

        if (skill.effectId != 0)
        {
            Effect effect = GameModel.Instance.effectList.ElementAt(skill.effectId);
            DungeonModel.Instance.addEffectOnGroup(effect, nearestRoom.getMonsterGroup());
        }
    }

    public static void revealRoomWithSkill(Room selectedRoom, Skill skill)
    {
        roomToReveal = selectedRoom;
        // The reveal waits until the camera reaches the room; flipSelectedRoom then reads
        // roomToReveal and skillToUse.
        PlayerModel.Instance.exploMain.explorationMap.centerCameraOnRoom(selectedRoom, ExplorationMap.DEFAULT_SMOOTH, flipSelectedRoom);
    }

    public static void flipSelectedRoom()
    {
        Debug.Log("end move camera -> flip the card");
        playSkillSound();
        Cell cellToFlip = PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(roomToReveal.posX, roomToReveal.posY);
        // Unlike the area reveals, the cell is marked even if it was already explored.
        cellToFlip.selectedForSpy = true;
        cellToFlip.skillUsedToReveal = skillToUse;
        cellToFlip.isFlipping = true;
        // The guard keeps the visited list free of duplicates when the revealed room was already
        // visited.
        if (!DungeonModel.Instance.hasVisitedRoomIndex(cellToFlip.roomIndex))
        {
            DungeonModel.Instance.addRoomAsVisited(cellToFlip.roomIndex);
        }
    }

}
