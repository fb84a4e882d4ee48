/*
 * Modal that shows the item a gamble produced. The gambling buttons set item, call refreshItem and
 * then activate the object. refreshItem sets the sprite and the localized name, and colours the
 * name blue for enchanted items and dark yellow otherwise. Start sets the localized title, and
 * dismissModal hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamblingResultModal : InfoContainer
{
	public GameObject title;
	public GameObject itemImage;
	public GameObject itemName;

	public Item item;

	public bool refreshed;
	
	public GamblingResultModal()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{
        base.Start();
        // Adds 1 to the z scale when Start runs, leaving x and y unchanged.
        this.transform.localScale += Vector3.forward;
        title.GetComponent<Text> ().text = Strings.Get ("GAMBLING_RESULT");
	}
	
	// Update is called once per frame
	void Update ()
	{
        base.Update();
	}

	public void refreshItem(){
		refreshed = true;
		// With a null item, only the refreshed flag changes and the previous sprite and name stay
		// on screen.
		if(item!=null){
			itemImage.GetComponent<Image> ().sprite = SpriteCacheGetter.GetSpriteCache().GetSprite (item.getSpriteName ());
			itemName.GetComponent<Text> ().text = Strings.Get (item.name);
            if (!item.isEnchanted)
            {
                itemName.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.DARK_YELLOW_TEXT;
            }
            else
            {
                itemName.GetComponent<TextWithColorTheme>().themeColor = TextThemeColor.BLUE_TEXT;
            }
        }
	}

	public void dismissModal(){
		this.gameObject.SetActive (false);
	}
}
