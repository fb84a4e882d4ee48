using UnityEngine;
using UnityEngine.UI;

public class HelpBlur : MonoBehaviour
{

    void Start()
    {
        GetComponent<Image>().color = ConstantsDR.blurColor;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Only logs, so a click on the blur does not close the help.
    /// </summary>
    public void OnMouseUp()
    {
        Debug.Log("on mouse up");
    }

}
