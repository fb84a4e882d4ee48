using UnityEngine;

namespace camera
{
    /// <summary>
    /// RequireComponent makes Unity add a Camera whenever this component is attached.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CustomCamera : MonoBehaviour
    {
        // Start is called before the first frame update
        public void Start()
        {
            if (!DevUtils.isPS4())
            {
                return;
            }
        }
    }
}
