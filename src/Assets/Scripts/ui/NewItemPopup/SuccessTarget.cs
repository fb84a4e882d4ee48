/*
 * Shows one challenge line with a tick and reveals success or failure after a delay. Each overload
 * stores the outcome, plus any animator data, and schedules displaySuccess with Invoke.
 * displaySuccess makes the tick opaque, then either brightens the text and may fire the trigger,
 * or hides the tick and dims the text to 40% alpha. reset makes the tick transparent again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessTarget : MonoBehaviour
{

    public Text successText;
    public Image cocheSprite;
    public bool success;
    Animator animator;
    string triggerName;
    bool fullValidated;
    bool isVisible = false;


    private void Start()
    {
    }

    /// <summary>
    /// This overload does not touch animator, triggerName or fullValidated, so values stored by an
    /// earlier call still apply in displaySuccess.
    /// </summary>
    public void animationForSuccess(bool success, float timeBeforeAnim)
    {

        Debug.Log("anim success : " + success);
        this.success = success;
        Invoke("displaySuccess", timeBeforeAnim);
    }

    public void animationForSuccess(BonusChallenge bonusChallenge, bool success, float timeBeforeAnim)
    {
        animationForSuccess(bonusChallenge, success, timeBeforeAnim, null, null, false);
    }

    public void animationForSuccess(BonusChallenge bonusChallenge, bool success, float timeBeforeAnim, Animator animator, string triggerName, bool fullValidated)
    {
        // The key is CHALLENGE_ followed by the challenge's integer value, e.g. CHALLENGE_3.
        successText.GetComponent<I18NText>().key = "CHALLENGE_" + (int)bonusChallenge;
        successText.GetComponent<I18NText>().reloadText();
        this.animator = animator;
        this.triggerName = triggerName;
        this.fullValidated = fullValidated;
        Debug.Log("anim success : " + success);
        this.success = success;
        Invoke("displaySuccess", timeBeforeAnim);
    }

    public void displaySuccess()
    {
        cocheSprite.color = new Color(1f, 1f, 1f, 1f);
        if (success)
        {
            
            successText.color = new Color(1f, 1f, 1f, 1f);
            // With no animator or when already fully validated, no trigger fires and the tick's
            // enabled state is left as it was.
            if (animator != null && !fullValidated)
            {
                cocheSprite.enabled = true;

                animator.SetTrigger(triggerName);
            }


        }
        else
        {
            cocheSprite.enabled = false;
            successText.color = new Color(1f, 1f, 1f, 0.4f);
        }


    }

    public void reset()
    {
        cocheSprite.color = new Color(1f, 1f, 1f, 0f);
    }
}
