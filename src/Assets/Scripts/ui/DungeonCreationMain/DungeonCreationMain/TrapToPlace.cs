/*
 * Lets a trap icon be dragged across the screen and puts it back when released. While trap is set,
 * Update applies the trap's cached sprite at full opacity every frame. OnBeginDrag registers this
 * object as the TrapEditionPanel's itemBeingDragged and reparents it to the object named Canvas.
 * OnDrag makes it follow the mouse, and OnEndDrag restores the saved position and refreshes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TrapToPlace : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

	public Vector3 initialPosition;
	public Trap trap;
	public int trapId;

    void Start()
    {

    }

    void Update()
    {
        if (trap != null)
        {
            GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(trap.getSpritePath());

            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public TrapEditionPanel getTrapEditionPanel()
    {
        return (TrapEditionPanel)PlayerModel.Instance.dungeonCreationMain.trapEditionPanel.GetComponent<TrapEditionPanel>();

    }

    #region Drag

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Raycasts are turned off during the drag so that whatever lies under the cursor receives
        // pointer events, not this icon.
        this.GetComponent<CanvasGroup>().blocksRaycasts = false;
        getTrapEditionPanel().itemBeingDragged = this.gameObject;
        getTrapEditionPanel().itemBeingDragged.transform.SetParent(GameObject.Find("Canvas").transform);
        // This is read after reparenting, so it is relative to Canvas. SetParent keeps the world
        // position, so OnEndDrag returns the icon to its start point while it stays under Canvas.
        initialPosition = getTrapEditionPanel().itemBeingDragged.transform.localPosition;


    }

    public void OnDrag(PointerEventData eventData)
    {

        this.transform.position = Input.mousePosition;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        this.GetComponent<CanvasGroup>().blocksRaycasts = true;
        getTrapEditionPanel().itemBeingDragged.transform.localPosition = initialPosition;

        getTrapEditionPanel().refresh();
     
    }
    #endregion
}
