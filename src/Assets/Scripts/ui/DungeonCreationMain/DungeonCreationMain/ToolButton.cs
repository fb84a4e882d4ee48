/*
 * Drives one dungeon-creation tool button. LateUpdate draws it at full brightness when
 * dungeonCreationMain's selectedToolType equals this button's creationToolType, and half grey
 * otherwise. SelectTool makes it the selected tool and loads its cursor. Pointer enter and click
 * set the shared onTool flag, while exit and click schedule unlock to clear the flag 0.2 s later.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToolButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public CreationToolType creationToolType;

            

    public Image toolImage;

    private void Start()
    {

    }

    private void Update()
    {
        
    }

    void LateUpdate()
    {
        bool isToolBeingUsed = PlayerModel.Instance.dungeonCreationMain.selectedToolType == creationToolType;

        if (isToolBeingUsed)
        {
           
           toolImage.color = new Color(1f, 1f, 1f, 1f);
        
        }
        else
        {
      
           toolImage.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PlayerModel.Instance.dungeonCreationMain != null)
        {
            PlayerModel.Instance.dungeonCreationMain.onTool = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The pending Invoke is never cancelled, so re-entering within 0.2 s still has onTool
        // cleared when the delay runs out.
        Invoke("unlock", 0.2f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PlayerModel.Instance.dungeonCreationMain.onTool = true;
        Invoke("unlock", 0.2f);

    }


    public void unlock()
    {
        PlayerModel.Instance.dungeonCreationMain.onTool = false;
    }

    public void SelectTool()
    {
        PlayerModel.Instance.dungeonCreationMain.selectedToolType = creationToolType;
        CursorManager.LoadCursorForTool(creationToolType);
    }
}
