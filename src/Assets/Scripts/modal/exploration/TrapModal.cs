/*
 * Shows a trap before the explorer enters its room. loadUI fills the trap detail and the skills
 * list for that trap. triggerTrap sets isMoving, hides the modal and, 0.2 seconds later, moves the
 * explorer into the selected cell.
 */
using InControl;
using UnityEngine;

public class TrapModal : GenericExplorationModal
{
    public TrapDetail trapDetail;
    public CharSkillsListInModal charSkillsList;

    // Use this for initialization
    private void Start()
    {
        base.Start();
        charSkillsList.gameObjectToIgnoreInRaycastDetector = base.gameObject;
        charSkillsList.ReloadNumberOfElements();
        charSkillsList.refreshSelectedElement();
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }

    private void LateUpdate()
    {

    }

    public void loadUI(int trapId, int trapLevel)
    {
        // The trap record is looked up by id and passed to the skills list along with the current
        // room index.
        Trap trap = GameModel.Instance.trapList[trapId];
        trapDetail.loadUI(trapId, trapLevel);
        charSkillsList.loadWithSkillsList(DungeonModel.Instance.currentRoomIndex, true, trap, gameObject);
    }

    public void triggerTrap()
    {
        PlayerModel.Instance.exploMain.isMoving = true;
        hideWithAnimation();

        Invoke("moveToCell", 0.2f);
    }

    public void moveToCell()
    {
        PlayerModel.Instance.exploMain.moveToSelectedCell();
    }
}
