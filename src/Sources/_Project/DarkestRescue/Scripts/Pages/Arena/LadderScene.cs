/*
 * Shows one page of the online ranking and the player's own rank, and lets the player share that
 * rank. Start schedules the page fetch and, when the player has points, a position fetch. Update
 * polls both services until each reports done, and their success callbacks rebuild the row list or
 * fill in the rank and medal. Gamepad input in LateUpdate scrolls the list or changes page, and
 * each page change starts a new fetch. Sharing can capture the screen in a coroutine before the
 * message, link and image go to the platform service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SA.Common.Pattern;

public class LadderScene : SceneWithBack
{
    public GameObject content;
    public GameObject loader;
    public GameObject retryContainer;

    public GameObject ladderList;
    public Text playerNameText;
    public Image PlayerProfile;
    public Image medal;
    public Text ladderPosition;
    public GameObject shareContainer;

    /// <summary>
    /// Zero-based page index, with 50 ranks per page, so page 2 asks for entries starting at offset
    /// 100.
    /// </summary>
    public int currentPage;
    private TopRankingService topRankService;
    private TopRankingPositionService topRankingPositionService;
    /// <summary>
    /// Upper clamp for scrollUp. It starts at 1000 and is recomputed from the row count after each
    /// page loads.
    /// </summary>
    private int scrollMaxValue = 1000;
    /// <summary>
    /// Rank put into the share message. It holds the server value only after
    /// LoadRankPositionSuccess has run.
    /// </summary>
    private int playerPosition = 1;

    void Start()
    {
        PlayerModel.Instance.ladderScene = this;
        PlayerModel.Instance.currentScene = "LadderScene";
        // Invoke finds the method by its name string, so renaming loadTopRanking breaks this call
        // without a compile error. The fetch starts 0.1 s later rather than inside Start.
        Invoke("loadTopRanking", 0.1f);
        playerNameText.text = PlayerModel.Instance.player.onlineProfile.playerName;
        PlayerProfile.sprite = PlayerModel.Instance.player.onlineProfile.GetProfileImageSprite();
        // A player with no points gets no position request; the rank shows "-" with the cup sprite
        // instead.
        if (PlayerModel.Instance.player.onlineProfile.points > 0)
        {
            Debug.Log("#### load your ranked position ####");
            Invoke("LoadRankPosition", 0.5f);
        }
        else
        {
            Debug.Log("No rank match played");
            ladderPosition.text = "-";
            medal.sprite = Resources.Load<Sprite>("sprites/arena/cup");
        }

        // The share buttons stay hidden until a position has loaded, so a failed or skipped
        // position fetch leaves sharing unavailable.
        shareContainer.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // Each service is polled every frame until its Update returns true, and clearing the field
        // then stops polling. The success callbacks read response through these fields, so the
        // fields must still be set when the callbacks run.
        if (topRankService != null)
        {
            if (topRankService.Update())
            {
                topRankService = null;

            }
        }
        if (topRankingPositionService != null)
        {
            if(topRankingPositionService.Update())
            {
                topRankingPositionService = null;
            }
        }

    }

    private void LateUpdate()
    {
        base.LateUpdate();
        // Up and Down use IsPressed, so scrolling repeats 10 units for every frame the input is
        // held. Left and Right use WasPressed, so each press moves one page.
        if (PlayerBindings.Instance.bindings.rightMove.Up.IsPressed)
        {
            this.scrollUp();
        }
        if (PlayerBindings.Instance.bindings.rightMove.Down.IsPressed)
        {
            this.scrollDown();
        }
        if (PlayerBindings.Instance.bindings.rightMove.Left.WasPressed)
        {
            this.PaginationPrevious();
        }
        if (PlayerBindings.Instance.bindings.rightMove.Right.WasPressed)
        {
            this.PaginationNext();
        }
    }

    public void scrollUp()
    {
        float ypos = ladderList.GetComponent<RectTransform>().anchoredPosition.y;
        ypos += 10f;
        // Together with scrollDown this keeps the list offset between 0 and scrollMaxValue.
        if(ypos > this.scrollMaxValue)
        {
            ypos = scrollMaxValue ;
        }
        ladderList.GetComponent<RectTransform>().anchoredPosition = new Vector2(ladderList.GetComponent<RectTransform>().anchoredPosition.x, ypos);
    }

    public void scrollDown()
    {
        float ypos = ladderList.GetComponent<RectTransform>().anchoredPosition.y;
        ypos -= 10f;
        if (ypos < 0)
        {
            ypos = 0;
        }
        ladderList.GetComponent<RectTransform>().anchoredPosition = new Vector2(ladderList.GetComponent<RectTransform>().anchoredPosition.x, ypos);
    }

    public override void Back()
    {
        SceneTransition.LoadScene("ArenaScene");
    }

    public void loadTopRanking()
    {
        this.topRankService = new TopRankingService(this.loadTopRankingSuccess, this.loadTopRankingFail);
        this.topRankService.containersManager = new AsyncContainerManager(this.content, this.loader, this.retryContainer);
        // Page offset sent to the service: currentPage 3 gives start 150.
        this.topRankService.start = this.currentPage * 50;
        this.topRankService.Start();
    }
        public void loadTopRankingSuccess()
    {
        // Old rows are collected first and then destroyed, so the transform's child list is not
        // changed while it is being walked.
        List<GameObject> toRemove = new List<GameObject>();
        foreach (Transform child in ladderList.transform)
        {
            toRemove.Add(child.gameObject);
        }
        toRemove.ForEach(child => Destroy(child));

        List<OnlineProfile> rankings = JsonMapper.ToObject<List<OnlineProfile>>(topRankService.response);
        // Displayed ranks continue from the page offset: start 100 labels the first row 101.
        int counter = topRankService.start + 1;
        foreach (OnlineProfile player in rankings)
        {
            GameObject ladderPrefab = (GameObject)Instantiate(Resources.Load("prefabs/arena/rankingPrefab"));
            ladderPrefab.GetComponent<LadderPrefab>().load(player, counter);
            ladderPrefab.transform.SetParent(ladderList.transform);
            ladderPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Reset after SetParent so each new row takes the list's origin and unit scale.
            ladderPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            counter++;
        }
        // Each row counts as 40 units of scroll, less 15, so a full page of 50 rows gives 1985.
        scrollMaxValue = rankings.Count * 40 - 15;
    }

    public void loadTopRankingFail()
    {
    }

    public void LoadRankPosition() {
        topRankingPositionService = new TopRankingPositionService(this.LoadRankPositionSuccess,this.LoadRankPositionFail);
        topRankingPositionService.Start();
        Debug.Log("LoadRankPosition");
    }
    public void LoadRankPositionSuccess() {
        Debug.Log("LoadRankPositionSuccess");
        PlayerRankingsInfo infos = JsonMapper.ToObject<PlayerRankingsInfo>(topRankingPositionService.response);
        ladderPosition.text = infos.position.ToString();
        playerPosition = infos.position;
        // The medal sprite path ends with the player's league name.
        medal.sprite = Resources.Load<Sprite>("sprites/arena/league_" + PlayerModel.Instance.player.onlineProfile.getLeague());

        shareContainer.SetActive(true);
    }
    public void LoadRankPositionFail() {
        Debug.Log("LoadRankPositionFail = " + topRankingPositionService.response);

    }

    /// <summary>
    /// Nothing caps the page count here, while PaginationPrevious stops at page 0. Each call starts
    /// a fresh fetch that replaces the service being polled.
    /// </summary>
    public void PaginationNext()
    {
        currentPage++;
        loadTopRanking();
    }
    public void PaginationPrevious()
    {
        if(currentPage > 0)
        {
            currentPage--;
            loadTopRanking();
        }
    }
    public void OpenProfile()
    {
        // Loads the profile scene directly with SceneManager, without the SceneTransition used by
        // Back.
        SceneManager.LoadScene("ProfileScene");
    }

    public void ShareOnFacebook()
    {
        SharePositionOnNetwork(SocialNetworkType.FACEBOOK);
    }

    public void ShareOnTwitter()
    {
        SharePositionOnNetwork(SocialNetworkType.TWITTER);
    }

    public void ShareOnWeibo()
    {
        SharePositionOnNetwork(SocialNetworkType.WEIBO);
    }

    public void SharePositionOnNetwork(SocialNetworkType socialNetworkType)
    {
        // When the network accepts screenshots, the message goes out from the coroutine with a
        // captured image; otherwise it goes at once with no image.
        if (PlatformIntegrationManager.Instance.platformService.IsScreenshotAvailableOnSocialNetwork(socialNetworkType))
        {
            StartCoroutine(TakeSnapshot(Screen.width, Screen.height, socialNetworkType));
        }
        else
        {
            Share(null, socialNetworkType);
        }
    }

    public IEnumerator TakeSnapshot(int width, int height, SocialNetworkType socialNetworkType)
    {
        Debug.Log("TakeSnapshot");

        // wait 1 second
        yield return new WaitForSeconds(1);
        // ReadPixels needs the frame to be fully rendered, so after the one-second pause the
        // capture waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        Debug.Log("get texture");

        // create a texture that will hold the snapshot
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, true);

        // read screen contents into the texture
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the read pixels, with the mipmaps enabled in the constructor, to the
        // texture.
        texture.Apply();

        Share(texture, socialNetworkType);
    }

    public void Share(Texture2D texture, SocialNetworkType socialNetworkType)
    {
        string message = Strings.Get("SHARE_RANKED_POSITION");
        // The "[NUMBER]" placeholder in the localized text is replaced by the rank; position 42
        // puts "42" in its place.
        message = message.Replace("[NUMBER]", playerPosition.ToString())+ " http://link.example/download";
        string url = null;

        // A store link is attached only to text-only shares; image shares pass a null url.
        if (texture == null)
        {
            url = ConstantsDR.GetStoreURL();
        }

        try
        {
            // The analytics event is sent only if ShareOnSocialNetwork returns without throwing.
            // Any exception is shown to the player in a native popup instead.
            PlatformIntegrationManager.Instance.platformService.ShareOnSocialNetwork(socialNetworkType, message, url, texture);
            string eventName = "SHARE";
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"type", "RANKING"},
                {"platform", PlatformIntegrationManager.Instance.platformService.GetPlatformName()}
            };
            DRAnalyticsUtils.SendAnalytics(eventName, parameters);
        }
        catch (Exception ex)
        {
            IOSNativePopUpManager.showMessage("Failed to post on " + socialNetworkType, ex.ToString());
        }
    }
}
