/*
 * Base modal for the exploration map, offering an animated or instant show, an animated hide, and
 * disableModal to close it. showWithAnimation moves the panel to y 2000, activates it and fires
 * the Animator's Show trigger. Without an Animator it logs an error and leaves the panel active at
 * that offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericExplorationModal : SoundPlayer {

    public Button validButton;

    /// <summary>
    /// Starts this instance.
    /// </summary>
    public new void Start()
    {
        base.Start();
    }

    public void Update()
    {
    }


    public void AdaptForMobile()
    {

        MobileAdapterUtil.ScaleBy150Pourcent(GetComponent<RectTransform>());

    }

    /// <summary>
    /// Shows this panel.
    /// </summary>
    public void showWithAnimation()
    {
        RectTransform rect = GetComponent<RectTransform>();
        GetComponent<RectTransform>().localPosition = new Vector2(rect.localPosition.x, 2000);
        gameObject.SetActive(true);
        Animator animator = GetComponent<Animator>();

        if (animator == null)
        {
            Debug.LogError("modal hasn't animator");
            return;
        }

        animator.SetTrigger("Show");



    }

    public void showWithoutAnimation()
    {
        gameObject.SetActive(true);
    }


    /// <summary>
    /// Hides this panel.
    /// </summary>
    public  void hideWithAnimation()
    {

        Animator animator = GetComponent<Animator>();
        if(animator == null) return;
        // Adds a second to RaycastDetector's timer before firing Hide. With no Animator the method
        // returns before this, so the modal stays open.
        RaycastDetector.addSecInTimer(1);

        animator.SetTrigger("Hide");


    }

    public void disableModal()
    {
        // Does nothing while any help overlay is open, so the modal stays up underneath it.
        if (RaycastDetector.isAnyHelpOpen()) return;
        if(PlayerModel.Instance.exploMain!=null)PlayerModel.Instance.exploMain.explorationMap.stopScroll();
        SoundHelper.Instance.play("button_click");
        gameObject.SetActive(false);
    }
}
