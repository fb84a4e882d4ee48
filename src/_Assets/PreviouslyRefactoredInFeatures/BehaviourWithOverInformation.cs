/*
 * Unity component that holds an overWindow reference and declares mouse down, up, over and exit
 * handlers, all with empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BehaviourWithOverInformation : MonoBehaviour
{
	public GameObject overWindow;	

	public void OnMouseDown()
	{
	}

    public void OnMouseUp()
    {	
	}    

	public void OnMouseOver(){
	
	}

	public void OnMouseExit(){
		
	}
}
