/*
 * Spins the roulette wheel so that it eases to a stop on a requested result. Spin maps the result
 * type to a slot, picks a target angle and starts the sound. Update then advances an eased
 * rotation each frame. When the spin finishes, it tells the roulette scene to show the result and
 * re-enables its back action.
 */
using UnityEngine;

public class RouletteAnimation : MonoBehaviour {

    public AudioSource audioSource;

    float speed = 0.15f;

    float rotationProgress = 0;
    int result;

    public bool spinning = false;

    int randomRotationMin = 4;
    int randomRotationMax = 7;

    float timeProgress = 0.5f;

    int resultRotation = 360;

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if(spinning)
        {
            // SmoothStep from minus to plus resultRotation gives 0 at t 0.5 and resultRotation at
            // t 1, so the wheel starts at 0 degrees and slows as it reaches the target.
            rotationProgress = Mathf.SmoothStep(-resultRotation, resultRotation, timeProgress);
            // At a speed of 0.15 per second, moving t from 0.5 to 1 takes about 3.3 seconds.
            timeProgress += Time.deltaTime*speed;
            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotationProgress));
            if (timeProgress >=1)
            {
                spinning = false;
                PlayerModel.Instance.rouletteScene.ShowResult();
                PlayerModel.Instance.rouletteScene.isBackEnabled = true;
                audioSource.Stop();
            }
        }
        
    }

    public void Spin(RouletteResultType wantedResult)
    {
        spinning = true;
        // Resetting t to 0.5 makes each spin start from angle 0.
        timeProgress = 0.5f;
        switch (wantedResult)
        {
            case RouletteResultType.NOTHING:
                // Slots run 0 to 7, and each slot is 45 degrees.
                result = 6;
                break;
            case RouletteResultType.GOLD:
                result = 2;
                break;
            case RouletteResultType.BLUEPRINTS:
                result = 7;
                break;
            case RouletteResultType.RESOURCES:
                result = 1;
                break;
            case RouletteResultType.ITEM:
                result = 5;
                break;
            case RouletteResultType.PIRATE_ITEM:
                result = 3;
                break;
            case RouletteResultType.FIGHT:
                result = 0;
                break;
            case RouletteResultType.SKIN:
                result = 4;
                break;
        }
        RefreshRotationResult();
        PlayerModel.Instance.rouletteScene.isBackEnabled = false;
        audioSource.Play();
    }
    
    public void RefreshRotationResult()
    {
        // The integer Range excludes its maximum, so the wheel makes 4, 5 or 6 full turns.
        int randomRotation = UnityEngine.Random.Range(randomRotationMin,randomRotationMax);
        // For example, GOLD (slot 2) with 5 turns gives 45*2 + 5*360 = 1890 degrees.
        resultRotation =  45*result + randomRotation * 360;
        Debug.Log("randomRotation : "+ randomRotation + " / resultRotation : "+ resultRotation);
    }

    
}
