/*
 * Shows a lock image to mark a button as locked; that image's own active flag is the lock state.
 */
using UnityEngine;

public class LockableButton : MonoBehaviour {
    public GameObject lockImage;


	// Use this for initialization
	void Start () {
	
	}

    public void setLocked(bool locked)
    {
        lockImage.SetActive(locked);
    }

    public bool isLocked()
    {
        return lockImage.activeSelf;
    }
}
