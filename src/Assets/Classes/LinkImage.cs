using UnityEngine;
using UnityEngine.UI;

public class LinkImage : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void setAsLocked()
	{
		// The locked state keeps a white tint and halves the alpha, so the image looks faded.
		this.GetComponent<Image>().color = new Color(1f,1f,1f,0.5f);
	}

	public void setAsUnlocked()
	{
		Debug.Log("change image color");
		this.GetComponent<Image>().color = ColorsUtil.HexToColor("C89E29FF");
	}
}
