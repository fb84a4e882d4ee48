/*
 * Shows a win or lose star sprite, either at once through setSuccess or after a delay through
 * animationForSuccess.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarObject : MonoBehaviour
{

    bool success;


	// Use this for initialization
	void Start ()
	{
	
	}


    public void animationForSuccess(bool success, float timer)
    {
        this.success = success;
        // Invoke calls startAnimation by name after timer seconds using the stored flag. A second
        // call before the delay ends makes both invocations use the newest flag, and renaming
        // startAnimation breaks this string reference.
        Invoke("startAnimation", timer);
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

    void startAnimation()
    {
        setSuccess(success);
    }


    public void setSuccess(bool success)
    {
        if (success)
        {
            GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite ("sprites/campaign/star_win");
        }
        else
        {
            GetComponent<Image>().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite ("sprites/campaign/star_lose");
        }
    }
}
