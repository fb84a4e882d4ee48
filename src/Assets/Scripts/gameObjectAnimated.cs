/*
 * Adds smooth local movement and mouse hover highlighting to a SoundPlayer. While needToMove is
 * set, Update eases each axis toward localPositionToReach; hovering either scales the object by
 * scalingValue or enables highlightSprite, and hover is ignored on mobile unless debugging.
 */
using UnityEngine;

public class GameObjectAnimated : SoundPlayer {

	public GameObject highlightSprite;



	public bool needToMove;
	
	/// <summary>
	/// speed is the velocity SmoothDamp reads and rewrites by ref; the x and y steps share it.
	/// </summary>
	protected float speed = 10.0f;
    protected float maxSpeed = 400.0f;
    protected float smoothTime = 0.125f;

	private Vector3 initialPosition;
	protected Vector3 localPositionToReach;

	public float scalingValue = 1.1f;
	public bool highlightActivated = false;
	public HighlightType highlightType;

	private bool isHighlight = false;
	private float initialScaleX;
	private float initialScaleY;

	void Start () {
		base.Start ();
		this.refreshInitialPosition ();

		if (highlightActivated) {
		}
	}

	// Update is called once per frame
	protected void Update ()  
	{
		
		if (this.needToMove) {
			
			var x = transform.localPosition.x;
			var y = this.transform.localPosition.y;
			
			
			// An axis moves only if its target lay more than 10 units from the start captured by
			// refreshInitialPosition; e.g. start x 0 and target x 8 leave x unchanged.
			if (Mathf.Abs(this.initialPosition.x - this.localPositionToReach.x) > 10 )
			{
				x = Mathf.SmoothDamp(transform.localPosition.x, localPositionToReach.x, ref speed, smoothTime, maxSpeed);
			}
			
			if (Mathf.Abs(this.initialPosition.y - this.localPositionToReach.y) > 10 )
			{
				y = Mathf.SmoothDamp(transform.localPosition.y, localPositionToReach.y, ref speed, smoothTime, maxSpeed);
			}
			
			transform.localPosition = new Vector3 (x, y, this.transform.localPosition.z);
		}
	}
	
	protected void refreshInitialPosition () {
		this.initialPosition = transform.localPosition;
	}
	
	/// <summary>
	/// Call after setting a new target so the 10 unit test measures from the current position.
	/// </summary>
	protected void calculateTrajectory() {
		this.refreshInitialPosition ();
	}

	public void OnMouseOver () {
		if (DevUtils.isMobile () && !DevUtils.IS_DEBUG) {
			return;
		}

		// OnMouseOver fires on every hovered frame, so without this guard a scaling highlight
		// would compound, 1.1 then 1.21 and on.
		if (this.isHighlight && this.highlightType == HighlightType.Scaling) {
			return;
		}
		if (highlightActivated) {
			this.highlight();
		}
	}

	void OnMouseExit() {
		if (DevUtils.isMobile () && !DevUtils.IS_DEBUG) {
			return;
		}

		if (highlightActivated && isHighlight) {
			this.highlightOff();
		}
	}

	public void highlight () {
		this.isHighlight = true;
		switch (highlightType) {
		
		case HighlightType.Scaling:
			// The scale before highlighting is stored so highlightOff can restore it; z is set to
			// 1 both ways.
			this.initialScaleX = this.transform.localScale.x;
			this.initialScaleY = this.transform.localScale.y;
			this.transform.localScale = new Vector3 (initialScaleX * scalingValue, initialScaleY * scalingValue, 1);
			break;

		case HighlightType.Light:
			if (highlightSprite != null) {
				highlightSprite.SetActive(true);
			}
			break;
		}


	}

	public void highlightOff() {
		this.isHighlight = false;
		switch (highlightType) {
			
		case HighlightType.Scaling:

			this.isHighlight = false;
			this.transform.localScale = new Vector3 (initialScaleX, initialScaleY, 1);
			break;

		case HighlightType.Light:
			if (highlightSprite != null) {
				highlightSprite.SetActive(false);
			}
			break;
		}
	}
	

}
