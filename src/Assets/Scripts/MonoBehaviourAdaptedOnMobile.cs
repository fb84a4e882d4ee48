/*
 * On mobile devices, scales this object's RectTransform once at Start by adaptationRate, which
 * defaults to 1.3.
 */
using UnityEngine;

public class  MonoBehaviourAdaptedOnMobile: MonoBehaviour
{

	public float adaptationRate = 1.3f;

	public void Start() 
	{
		if (DevUtils.isMobile()) {
			this.AdaptForMobile();
		}
	}

	public void AdaptForMobile()
	{
		MobileAdapterUtil.ScaleBy (GetComponent<RectTransform> (), this.adaptationRate);
	}
}
