/*
 * Base for settings rows adjusted with left and right: while the row is selected, each frame's
 * left or right press calls the subclass's leftArrow or rightArrow.
 */
using UnityEngine;


namespace settings{
	public abstract class SubPanelElement:ButtonMenuSelectable {

		public abstract void leftArrow();
		public abstract void rightArrow();

		protected SubPanelElement():base(){}


		// Use this for initialization
		public void Start () {
			base.Start();
		}

		// Update is called once per frame
		public void LateUpdate () {
			base.LateUpdate ();

			if(!isSelected)
				return;

			if(PlayerBindings.Instance.bindings.move.Left.WasPressed){
				leftArrow ();
			}
			if(PlayerBindings.Instance.bindings.move.Right.WasPressed){
				rightArrow ();
			}

		}
	}
}
