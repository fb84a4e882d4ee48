/*
 * Base class for components that hold an item list and can be asked to reload it.
 */
using UnityEngine;

public abstract class ItemListInterface : MonoBehaviour
{
    public abstract void reload();
}
