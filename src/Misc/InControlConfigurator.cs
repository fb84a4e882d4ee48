using InControl;
using UnityEngine;

/// <summary>
/// This class allow to configure the game depending on the platform
/// </summary>
[RequireComponent(typeof(InControlManager))]
public class InControlConfigurator : MonoBehaviour
{
    void Awake()
    {
        // On weaker mobile devices the whole object is destroyed, including its InControlManager.
        if (DevUtils.isMobile() && !DevUtils.isPowerfulDevice())
        {
            // Destroy this game object to avoid problems
            Destroy(this.gameObject);
            return;
        }
        if (isMac())
        {
            // The manager is disabled and then enabled again so that it restarts with native input
            // switched on.
            this.GetComponent<InControlManager>().enableNativeInput = true;
            this.GetComponent<InControlManager>().enabled = false;
            this.GetComponent<InControlManager>().enabled = true;
        }
        // Note: this is called once the game object is enable only, put a manager early to avoid issues
    }

    public void Start()
    {
    }

    public bool isMac()
    {
        return Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer;
    }
}
