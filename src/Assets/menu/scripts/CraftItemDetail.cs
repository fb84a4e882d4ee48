/*
 * Item detail panel that starts in its empty state until an item is loaded.
 */
using UnityEngine;

public class CraftItemDetail : ItemDetail
{
    public CraftItemDetail()
    {
    }

    private void Start()
    {
        clean();
    }

    private void Update()
    {
    }
}
