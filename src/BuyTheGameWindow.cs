/*
 * Opens the game's purchase page in the browser, or hides this window.
 */
using UnityEngine;

public class BuyTheGameWindow : MonoBehaviour
{
    public void BuyTheGame()
    {
        Application.OpenURL("http://game-store.example/#buynow");
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
