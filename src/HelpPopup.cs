using UnityEngine;

public class HelpPopup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Deactivates the popup's own GameObject, which stays in the scene and can be shown again.
    /// </summary>
    public void Hide()
    {
        Debug.Log("hide");
        this.gameObject.SetActive(false);
    }
}
