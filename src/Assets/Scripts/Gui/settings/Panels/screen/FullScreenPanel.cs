/*
 * Fullscreen toggle row: LateUpdate copies the saved setting into the toggle every frame, and
 * ChangeFullScreenMode writes the toggle back and saves. Arrows and validate only flip the toggle,
 * so a flip lasts only if ChangeFullScreenMode runs before the next LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace settings{
	public class FullScreenPanel :SubPanelElement {


		public Toggle fullscreenToggle;
		public bool changedByCode=false;

		public FullScreenPanel():base(){}


		
		// Use this for initialization
		public void Start () {
			base.Start();

		}
		
		// Update is called once per frame
		public void LateUpdate () {
			base.LateUpdate ();

			fullscreenToggle.isOn=PlayerModel.Instance.settings.fullScreen;
		}


		public void ChangeFullScreenMode(){
			PlayerModel.Instance.settings.fullScreen=fullscreenToggle.isOn;
			PlayerModel.Instance.settings.Save ();
		}


		public override void leftArrow(){
			fullscreenToggle.isOn=!fullscreenToggle.isOn;
		}
		
		public override void rightArrow(){
			fullscreenToggle.isOn=!fullscreenToggle.isOn;
		}
		
		
		
		public override void validateAction(){
			fullscreenToggle.isOn=!fullscreenToggle.isOn;
		}
	}
}
