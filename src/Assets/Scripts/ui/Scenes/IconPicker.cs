/*
 * Displays one selectable profile icon and makes it the player's chosen icon when clicked. Start
 * picks the sprite: the platform's own sprite if the name equals the platform name and player
 * infos exist, otherwise a sprite loaded from sprites/icons, with an empty name falling back to
 * the platform name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IconPicker : MonoBehaviour {

	public Image image;
	public Image selectSprite;
	public string imageName;
	// Use this for initialization
	void Start () {
		if (imageName.Equals(PlatformIntegrationManager.Instance.platformService.GetPlatformName()) && OnlineModel.Instance.playerInfos != null){
			image.sprite = OnlineModel.Instance.playerInfos.platformSprite;
			return;
		}
		else if (imageName == null || imageName.Equals(string.Empty)){
			imageName = PlatformIntegrationManager.Instance.platformService.GetPlatformName();
		}

		if (Resources.Load<Sprite>("sprites/icons/"+imageName) ==null){
			Debug.LogError("can't find image : sprites/icons/"+imageName);
		}
		image.sprite = Resources.Load<Sprite>("sprites/icons/"+imageName);

	}

	// Update is called once per frame
	void Update () {
		if ( imageName.Equals(PlayerModel.Instance.player.onlineProfile.iconName)){
			// Opaque white marks the chosen icon, and every other icon gets a dim, translucent
			// blue tint.
			selectSprite.color = new Color(1f,1f,1f,1f);
		}else{
			selectSprite.color = new Color(0.1f,0.1f,0.3f,0.3f);
		}
	}


	void OnMouseDown(){
		PlayerModel.Instance.player.onlineProfile.iconName= imageName;
	}
}
