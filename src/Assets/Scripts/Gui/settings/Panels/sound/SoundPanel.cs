/*
 * Sound-effects row with the same flow as the music row: Start fills the toggle and slider from
 * settings, and LateUpdate copies them back into settings each frame without saving.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

namespace settings{
public class SoundPanel: SubPanelElement {
	public Toggle enableToggle;
	public Slider soundSlider;
	
	public SoundPanel():base(){}
	
	// Use this for initialization
	public void Start () {
		base.Start();
		enableToggle.isOn=PlayerModel.Instance.settings.soundEnable;
		soundSlider.value=PlayerModel.Instance.settings.soundVolume;
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		base.LateUpdate ();
		PlayerModel.Instance.settings.soundEnable=enableToggle.isOn;
		PlayerModel.Instance.settings.soundVolume=soundSlider.value;
		
		// Input is handled here, after the popup and selection checks, because the arrow overrides
		// called by the base class are empty. Each left or right press moves the volume by 0.05.
		if(RaycastDetector.isAnyPopupWithFocusOpened())
			return;
		if(!isSelected)
			return;
		
		if(PlayerBindings.Instance.bindings.move.Left.WasPressed){
			soundSlider.value-=0.05f;
		}
		if(PlayerBindings.Instance.bindings.move.Right.WasPressed){
			soundSlider.value+=0.05f;
		}
		
		if(PlayerBindings.Instance.bindings.A.WasPressed){
			enableToggle.isOn=!enableToggle.isOn;
		}
	}
	
	public override void leftArrow(){
	}
	
	public override void rightArrow(){																													                                                      
	}
	
	public override void validateAction(){
	}
}
}
