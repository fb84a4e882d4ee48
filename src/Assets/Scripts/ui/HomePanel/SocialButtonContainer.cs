/*
 * Home panel social links. Start shows exactly one of the twitter and weibo buttons, depending on
 * DevUtils.isInChinese, and leaves the facebook button as the scene set it. Each Open method opens
 * a fixed web page through Application.OpenURL.
 */
using UnityEngine;

public class SocialButtonContainer : MonoBehaviour {

    public GameObject facebookButton;
    public GameObject twitterButton;
    public GameObject weiboButton;
 

    public SocialButtonContainer()
	{
	}

    public void Start()
    {
        twitterButton.SetActive(!DevUtils.isInChinese());
        weiboButton.SetActive(DevUtils.isInChinese());
    }
  

    public void OpenFacebookPage()
    {
        Application.OpenURL("https://social.example/game-page/");
    }

    public void OpenWeiboPage()
    {
        Application.OpenURL("http://microblog.example/studio-page");
    }

    public void OpenTwitterPage()
    {
        Application.OpenURL("https://shortposts.example/game-page");
    }

    public void OpenRegisterToNewsletter()
    {
        Application.OpenURL("http://newsletter.example/signup");
    }
}
