/*
 * Copies the target renderer's current sprite onto this object's SpriteRenderer every frame, so
 * the shadow follows sprite changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowBehaviour: MonoBehaviour {

    public SpriteRenderer spriteWillBeShadowed;    

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (spriteWillBeShadowed != null && GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().sprite = spriteWillBeShadowed.sprite;
        }
    }
}
