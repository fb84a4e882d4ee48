/*
 * Abstract base for UI elements that can be selected and confirmed.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class SelectableObject : ObjectWithDoubleClick
{
    public bool isSelected;

    public GameObject elementToDisplayIfSelected1;
    public GameObject elementToDisplayIfSelected2;

    protected SelectableObject()
    {
    }

    public void LateUpdate ()
    {
        // Each frame, a selected and active element runs validateAction when A is pressed. Both
        // optional highlight objects are then shown or hidden to match isSelected. Subclasses that
        // declare their own LateUpdate must call this one.
        if (PlayerBindings.Instance.bindings.A.WasPressed && this.isSelected && this.gameObject.activeInHierarchy)
        {
            validateAction();
        }
        

        if (elementToDisplayIfSelected1 != null)
        {
            elementToDisplayIfSelected1.SetActive(isSelected);
        }
        if (elementToDisplayIfSelected2 != null)
        {
            elementToDisplayIfSelected2.SetActive(isSelected);
        }
    }

    public abstract void validateAction();

}
