/*
 * Plays out a triggered trap on the team. applyTrap picks the warriors that can be hit and may add
 * the trap's fight event to one random uncleaned room with a group. It then shows the possible
 * targets, draws the actual ones and starts a chain of delayed calls. cast runs after 0.7 seconds,
 * launchAnimation 0.5 seconds after that, and touchGoodTargets finally marks each targeted
 * character as hit. The trap, its level and targetedList are shared state, so the delayed steps
 * read whatever applyTrap last stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TrapResultModal : GenericExplorationModal
{
    public List<GameObject> trapResultOnCharList;
    public List<GameObject> projectileGameObjectList;
    public Image backgroundImage;
    public Image trapIcon;

    public Animator castAnimator;
    public GameObject textContainer;
    public Text resultText;

    /// <summary>
    /// Seconds between firing projectiles and both hiding them and hitting the targets.
    /// </summary>
    private const float timeToTouchTargets = 0.35f;

    /// <summary>
    /// Holds one flag per fight position from 0 to 4, filled in order by calculateTargets; true
    /// means the character at that position is hit.
    /// </summary>
    public List<bool> targetedList;

    private Trap trap;
    private int trapLevel;

    // Use this for initialization
    private void Start()
    {
        base.Start();
        int theme = DungeonModel.Instance.dungeon.theme;
        if(theme != 0)
            backgroundImage.sprite = Resources.Load<Sprite>("sprites/exploration/background_trap/background_trap_theme_" + theme);
        audioSource.clip = null;
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Hides every character slot and every projectile image.
    /// </summary>
    public void clean()
    {
        foreach (GameObject gameObject in trapResultOnCharList)
        {
            gameObject.SetActive(false);
        }
        foreach (GameObject gameObject in projectileGameObjectList)
        {
            gameObject.SetActive(false);
        }
    }

    public void applyTrap(Trap trap, int trapLevel)
    {
        // A fresh list is needed each time because calculateTargets only appends to it.
        this.targetedList = new List<bool>();
        DungeonModel.Instance.numberOfTrapTriggered++;
        this.trap = trap;
        this.trapLevel = trapLevel;
        this.trapIcon.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(trap.getSpritePath());

        List<Warrior> possibleTargetList = new List<Warrior>();

        // A one-shot flag: it is cleared here, so only this trap is limited to warriors with class
        // id 1. In that case their life is not checked.
        if (DungeonModel.Instance.thorgrimUsedOnlyOnMe)
        {
            Debug.Log("only use on thorgrim");
            DungeonModel.Instance.thorgrimUsedOnlyOnMe = false;
            foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
            {
                if (warrior.getClasse().classeId == 1)
                {
                    possibleTargetList.Add(warrior);
                }
            }
        }
        else
        {
            Debug.Log("all alive warriors can be targeted");
            foreach (Warrior warrior in DungeonModel.Instance.team.warriorList)
            {
                if (warrior.life > 0)
                {
                    possibleTargetList.Add(warrior);
                }
            }
        }

        // Candidates are rooms not yet cleaned that have a group and no fight event. One of them
        // is picked, given the trap's event, marked visited, and has its map cell redrawn and
        // given a token.
        if (trap.addFightEventOnGroup != FightEventType.NORMAL)
        {
            List<Room> roomList = new List<Room>();
            List<Room> tempRoomList = DungeonModel.Instance.dungeon.roomList;
            foreach (Room room in tempRoomList)
            {
                int roomIndex = tempRoomList.IndexOf(room);
                if (DungeonService.isRoomCleaned(roomIndex))
                    continue;
                if (room.hasAGroup() && room.getFightEvent() == FightEventType.NORMAL)
                {
                    roomList.Add(room);
                }
            }
            if (roomList.Count >= 1)
            {
                // Random.Range with ints excludes its maximum, so any index from 0 to Count − 1
                // can be drawn.
                Room roomWithFightEventApplied = roomList.ElementAt(Random.Range(0, roomList.Count));
                roomWithFightEventApplied.fightEventTypeAddedByTrap = trap.addFightEventOnGroup;
                DungeonModel.Instance.addRoomAsVisited(tempRoomList.IndexOf(roomWithFightEventApplied));
                PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(roomWithFightEventApplied.posX, roomWithFightEventApplied.posY).Refresh();
                PlayerModel.Instance.exploMain.explorationMap.getCellAtPos(roomWithFightEventApplied.posX, roomWithFightEventApplied.posY).fillWithToken();
            }
            else
            {
                Debug.LogError("no group to apply the effect");
            }
        }

        // The display uses all possible targets; the actual hits are drawn next.
        displayTrapResultOnCharActive(possibleTargetList);
        calculateTargets(possibleTargetList);

        Invoke("cast", 0.7f);
    }

    public void displayTrapResultOnCharActive(List<Warrior> possibleTargetList)
    {
        int index = 0;
        foreach (GameObject gameObject in trapResultOnCharList)
        {
            Warrior warrior = DungeonModel.Instance.team.getWarriorAtPosition(index);
            // Only possible targets with life above 0 are shown and loaded with the warrior and
            // the trap.
            if (warrior != null && possibleTargetList.Contains(warrior))
            {
                if (warrior.life > 0)
                {
                    trapResultOnCharList.ElementAt(warrior.position).SetActive(true);
                    gameObject.GetComponent<TrapResultOnChar>().loadForWarrior(warrior);
                    gameObject.GetComponent<TrapResultOnChar>().loadTrap(trap, trapLevel);
                }
            }
            else
            {
                Debug.Log("no char at pos : " + index);
            }
            index++;
        }
    }

    public void calculateTargets(List<Warrior> possibleTargetList)
    {
        List<Warrior> targetThoseWarriors = new List<Warrior>();

        // A target of 0 means every possible warrior. A target count at or above the number of
        // candidates also hits all of them.
        if ((trap.target == 0 || trap.target >= possibleTargetList.Count))
        {
            Debug.Log("touch all");
            targetThoseWarriors = possibleTargetList;
        }
        else
        {
            Debug.Log("need random");
            // Draws until trap.target distinct warriors are chosen, discarding repeats. For
            // example, target 2 out of 4 candidates keeps drawing until two different warriors are
            // in.
            while (targetThoseWarriors.Count < trap.target)
            {
                // Range(1, Count + 1) gives 1 to Count, and subtracting 1 below turns that into a
                // list index.
                int rand = Random.Range(1, possibleTargetList.Count + 1);
                Warrior rWarrior = possibleTargetList.ElementAt(rand - 1);

                if (!targetThoseWarriors.Contains(rWarrior))
                {
                    targetThoseWarriors.Add(rWarrior);
                }
            }
        }

        // Always appends exactly five flags, one per position, so the ElementAt(i) reads in
        // launchProjectiles and touchGoodTargets stay within range.
        for (int i = 0; i < 5; i++)
        {
            Warrior warrior = DungeonModel.Instance.team.getWarriorAtPosition(i);
            if (warrior != null)
            {
                if (possibleTargetList.Contains(warrior) && targetThoseWarriors.Contains(warrior))
                {
                    Debug.Log("add position to shoot : " + i);
                    targetedList.Add(true);
                }
                else
                {
                    targetedList.Add(false);
                }
            }
            else
            {
                targetedList.Add(false);
            }
        }
    }

    public void cast()
    {
        // launchAnimation is scheduled first, 0.5 seconds out, so it runs whichever branch below
        // is taken.
        Invoke("launchAnimation", 0.5f);

        // A special cast uses the trap's animation id. Otherwise the damage type picks the
        // mechanical or magical cast along with that type's default sound.
        if (trap.specialCast)
        {
            castAnimator.SetInteger("animation_id", trap.animationId);
        }
        else if (trap.damageType == DamageType.PHYSICAL)
        {
            castAnimator.SetBool("meca_cast", true);
            castAnimator.SetBool("magic_cast", false);
            play("traps/default_sound_meca_trigger");
        }
        else if (trap.damageType == DamageType.MAGICAL)
        {
            castAnimator.SetBool("magic_cast", true);
            castAnimator.SetBool("meca_cast", false);
            play("traps/default_sound_magic_trigger");
        }

        // A custom trigger sound plays from the traps folder; without one, the damage type's
        // default sound plays.
        if (trap.customTriggerSound != null)
        {
            play("traps/" + trap.customTriggerSound);
        }
        else
        {
            switch (trap.damageType)
            {
                case DamageType.PHYSICAL:
                    play("traps/default_sound_meca_trigger");
                    break;
                case DamageType.MAGICAL:
                    play("traps/default_sound_magic_trigger");
                    break;
            }
        }

        castAnimator.SetTrigger("cast");
    }

    public void launchAnimation()
    {
        // Without projectiles, hits land after 1 second; with projectiles, after
        // timeToTouchTargets.
        if (trap.shootProjectiles)
        {
            launchProjectiles();
        }
        else
        {
            Invoke("touchGoodTargets", 1);
        }
    }

    public void launchProjectiles()
    {
        string projectileName = getProjectileNameForTrapAnimation();
        for (int i = 0; i < 5; i++)
        {
            if (targetedList.ElementAt(i))
            {
                Debug.Log("shoot on position : " + i);
                GameObject target = projectileGameObjectList.ElementAt(i);
                target.SetActive(true);
                target.GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/projectiles/" + projectileName);
                // Animation ids 1 to 3 each play their own sound. Other ids fire without a sound
                // but still get the fireball sprite.
                switch (trap.animationId)
                {
                    case 1:
                        target.GetComponent<SoundPlayer>().play("fight/fireball");
                        break;
                    case 2:
                        target.GetComponent<SoundPlayer>().play("fight/crossbow");
                        break;
                    case 3:
                        target.GetComponent<SoundPlayer>().play("fight/icebolt");
                        break;
                }
            }
        }

        // Both calls share the same delay, so projectiles vanish as the hits land.
        Invoke("hideAllProjectile", timeToTouchTargets);
        Invoke("touchGoodTargets", timeToTouchTargets);
    }

    public void touchGoodTargets()
    {
        for (int i = 0; i < 5; i++)
        {
            if (targetedList.ElementAt(i))
            {
                Debug.Log("char at pos : " + i + " is targeted");
                trapResultOnCharList.ElementAt(i).GetComponent<TrapResultOnChar>().getTouched();
            }
        }
    }

    public void hideAllProjectile()
    {
        foreach (GameObject gameObject in projectileGameObjectList)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any animation id other than 2 or 3 uses the fireball sprite.
    /// </summary>
    public string getProjectileNameForTrapAnimation()
    {
        switch (trap.animationId)
        {
            case 1:
                return "trap_fireball";
            case 2:
                return "trap_arrow";
            case 3:
                return "trap_icebolt";
            default:
                return "trap_fireball";
        }
    }
}
