/*
 * Music row: Start loads the enabled flag and volume into the toggle and slider, and LateUpdate
 * writes both back into settings every frame without saving.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

namespace settings{
	public class MusicPanel : SubPanelElement {
		public Toggle enableToggle;
		public Slider musicSlider;

		public MusicPanel():base(){}
		
		// Use this for initialization
		public void Start () {
			base.Start();
			enableToggle.isOn=PlayerModel.Instance.settings.musicEnable;
			musicSlider.value=PlayerModel.Instance.settings.musicVolume;
		}
		
		// Update is called once per frame
		public void LateUpdate () {
			base.LateUpdate ();
			PlayerModel.Instance.settings.musicEnable=enableToggle.isOn;
			PlayerModel.Instance.settings.musicVolume=musicSlider.value;

			// While a focused popup is open or the row is unselected, controller input is ignored;
			// otherwise left and right move the volume by 0.05 (0.5 becomes 0.45) and A flips the
			// toggle.
			if(RaycastDetector.isAnyPopupWithFocusOpened())
				return;
			if(!isSelected)
				return;
			
			if(PlayerBindings.Instance.bindings.move.Left.WasPressed){
				musicSlider.value-=0.05f;
			}
			if(PlayerBindings.Instance.bindings.move.Right.WasPressed){
				musicSlider.value+=0.05f;
			}
			
			if(PlayerBindings.Instance.bindings.A.WasPressed){
				enableToggle.isOn=!enableToggle.isOn;
			}
		}

		public override void leftArrow()
		{
		}

		public override void rightArrow()
		{
		}

		public override void validateAction()
		{
		}
	}
}
