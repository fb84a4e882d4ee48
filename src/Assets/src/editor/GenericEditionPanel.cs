using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for the panels switched by CellEdition; refresh runs each time its tab is selected.
/// </summary>
public abstract class GenericEditionPanel : MonoBehaviour
{
    public CellEdition linkedCellEdition;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Room getRoomSelected()
    {
        // Needs linkedCellEdition, which CellEdition.selectTab sets before calling refresh.
        return linkedCellEdition.selectedCell.room; 
    }

    public abstract void refresh();
}
