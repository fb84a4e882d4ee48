using UnityEngine;
using UnityEngine.UI;

public class ToolsRaycastBlocker : MonoBehaviour
{
  
    public ToolsRaycastBlocker()
    {
    }

    /// <summary>
    /// this aims at being able to deselect tool when click on an object on the board
    /// </summary>
    public void OnMouseOver()
    {
        Debug.Log("on mouse over ==!!!");
        PlayerModel.Instance.dungeonCreationMain.onTool = true;
        // Every hover frame queues another unlock 0.2 s later, so onTool clears 0.2 s after the
        // last hover.
        Invoke("unlock", 0.2f);

    }

    public void OnMouseDown()
    {
        Debug.Log("on mouse down ==!!!");
        PlayerModel.Instance.dungeonCreationMain.onTool = true;
        Invoke("unlock", 0.2f);
    }

    public void unlock()
    {
        PlayerModel.Instance.dungeonCreationMain.onTool = false;
    }
}
