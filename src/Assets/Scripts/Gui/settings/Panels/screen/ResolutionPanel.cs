/*
 * Resolution dropdown row. Start fills the dropdown with one label per SupportedResolution value
 * and selects the saved one; a dropdown change stores the chosen resolution, saves settings and
 * applies it with the current fullscreen flag. Left and right step the dropdown index by one.
 */
using UnityEngine.UI;
using System;
using System.Collections.Generic;


namespace AssemblyCSharp {
	public class ResolutionPanel : settings.SubPanelElement {
		public Dropdown screenResolutionDropdown;
		public Array resolutionArray;

		public ResolutionPanel() : base(){

		}

		public void Start () {
			base.Start();
			LoadResolutionDropdown ();
		}
		
		// Update is called once per frame
		public void LateUpdate () {
			base.LateUpdate ();

		}

		public override void validateAction(){

		}
		
		public override void leftArrow(){
			screenResolutionDropdown.value=screenResolutionDropdown.value-1;
		}
		
		public override void rightArrow(){
			screenResolutionDropdown.value=screenResolutionDropdown.value+1;
		}


		public void LoadResolutionDropdown(){
		
			var options = new List<Dropdown.OptionData>();


			resolutionArray = Enum.GetValues(typeof(SupportedResolution));

			foreach (var item in resolutionArray)
			{
			    Console.WriteLine(string.Format("{0}: {1}", Enum.GetName(typeof(SupportedResolution), item), item));
			    var optionData = new Dropdown.OptionData(SupportedResolutionUtils.GetResolutionString((SupportedResolution)item));
			    options.Add(optionData);
			}

			this.screenResolutionDropdown.options.Clear();

			
			foreach (var item in options)
			{
			    screenResolutionDropdown.options.Add(item);
			}



			screenResolutionDropdown.onValueChanged.AddListener(delegate {
				OnScreenResolutionChange(screenResolutionDropdown.value);
			});


			// This is assigned after the listener is attached, so if it differs from the
			// dropdown's current value the change handler runs and re-saves and reapplies the
			// resolution.
			screenResolutionDropdown.value = (int)PlayerModel.Instance.settings.selectedResolution;
		}

		public  void OnScreenResolutionChange(int index){
			// The dropdown index is cast straight to the enum, which matches the option order
			// built above only while the enum values run 0, 1, 2 in sequence.
			var resolution = (SupportedResolution)index;
		
			PlayerModel.Instance.settings.selectedResolution = resolution;
			PlayerModel.Instance.settings.Save ();
			RefreshScreenWithNewParameters();
		}

		public void RefreshScreenWithNewParameters(){
			ScreenUtil.changeScreenResolution(SupportedResolutionUtils.GetDimensionsForRes(PlayerModel.Instance.settings.selectedResolution), PlayerModel.Instance.settings.fullScreen);
		}
	}
}
