/*
 * Exercises the workshop calls of the platform service by hand. Start exports a preview JPG of the
 * intro background. R creates a workshop item, and its success callback writes a default Dungeon
 * JSON and uploads it with that preview. S votes on a subscribed item. Results are reported only
 * through Debug.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class workshopTest : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        PlatformIntegrationManager.Instance.platformService.RefreshAndCheckStatut();
        // Create preview image
        Sprite intro1Sprite = Resources.Load<Sprite>("sprites/exploration/intro/intro_1_background");
        if (intro1Sprite != null)
        {
            Debug.Log("path good");
        }
        // The new texture takes the sprite's size, and GetPixels reads only the sprite's region of
        // its source texture, so a sprite packed in an atlas is copied without its neighbours.
        Texture2D tex = new Texture2D((int) intro1Sprite.rect.width, (int) intro1Sprite.rect.height);
        Color[] pix = intro1Sprite.texture.GetPixels((int) intro1Sprite.textureRect.x, (int) intro1Sprite.textureRect.y,
            (int) intro1Sprite.textureRect.width, (int) intro1Sprite.textureRect.height);
        tex.SetPixels(pix);
        tex.Apply();
        Debug.Log("persistent path : " + Application.persistentDataPath);
        // The preview path written here is the one passed to UpdateItem in createSuccess, so Start
        // must have run before R is pressed.
        Directory.CreateDirectory(Application.persistentDataPath + @"/workshop/images/");
        File.WriteAllBytes(Application.persistentDataPath + @"/workshop/images/theme1.jpg", tex.EncodeToJPG());
    }

   

    // Update is called once per frame
     private void Update()
    {
        // Each key fires once per press because GetKeyDown is true only on the frame the key goes
        // down.
        if (Input.GetKeyDown(KeyCode.R))
        {
            testPushInWorkshop();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            SearchItems();
        }
    }

    public void testPushInWorkshop()
    {
        PlatformIntegrationManager.Instance.platformService.CreateItem(new CreateItemCallback(createSuccess,
            createFailed));
    }

    public void createSuccess(ulong id)
    {
        Debug.Log("publish success with id : " + id);

        List<string> tags = new List<string>();
        tags.Add("Fun");
        tags.Add("Medium");
        tags.Add("French");

        Directory.CreateDirectory(Application.persistentDataPath + @"/workshop/");
        // Each created item gets its own content folder named after the returned id, and this
        // whole folder is uploaded as the item's content.
        Directory.CreateDirectory(Application.persistentDataPath + @"/workshop/" + id);
        string filePath = Application.persistentDataPath + @"/workshop/" + id +
            @"/dungeon.json";
        Debug.Log("file : " + filePath);
        // Creates or empties the file and closes the handle at once, so ContextWriter can then
        // write to it.
        File.Create(filePath).Dispose();
        Debug.Log("file creation success");
        Dungeon dungeonTest = new Dungeon();
        // The uploaded dungeon is a freshly constructed Dungeon, serialized with LitJson.
        ContextWriter.WriteInFilePath(filePath, JsonMapper.ToJson(dungeonTest));
        Debug.Log("let's update");
        // Uploads the id folder as content with the JPG preview, title, description, the three
        // tags and French as language; the outcome is logged through UpdateSuccess or
        // UpdateFailed.
        PlatformIntegrationManager.Instance.platformService.UpdateItem(new UpdateItemCallback(UpdateSuccess, UpdateFailed), id,
            "New version uploaded from workshop test",
            Application.persistentDataPath + @"/workshop/" + id,
            Application.persistentDataPath + @"/workshop/images/theme1.jpg",
            "Test donjon via admin scene " + id,
            "description venant de cette super vue de test",
            tags,
            "French");
    }

    public void createFailed(string error)
    {
        Debug.Log("publish failed : " + error);
    }

    public void UpdateSuccess()
    {
        Debug.Log("--- update success");
    }

    public void UpdateFailed()
    {
        Debug.Log("update failed");
    }

    public void SearchItems()
    {
        List<ulong> subscribed = PlatformIntegrationManager.Instance.platformService.GetItemsSubscribed();
        Debug.Log("number of subscribed items : " + subscribed.Count);
        // The break stops after the first subscribed id. That id is voted through the platform
        // service with false and then directly through Steamworks SteamUGC with true. With no
        // subscriptions nothing is voted.
        foreach (ulong id in subscribed)
        {
            Debug.Log("Vote for id : " + id);
            PlatformIntegrationManager.Instance.platformService.VoteForItem(id, false);
            
            Steamworks.SteamUGC.SetUserItemVote(new Steamworks.PublishedFileId_t(id), true);
            break;
        }
    }
}
