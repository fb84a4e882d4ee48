/*
 * An ItemObject that runs the base Start and then shrinks itself to 0.4 scale in x and y; clicking
 * it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropItem : ItemObject
{

    public DropItem() : base()
    { }


    public void Start()
    {
        base.Start();


        this.gameObject.transform.localScale = new Vector3(.4f, .4f, 1);
    }

    public void OnMouseDown()
    {
    }

}
