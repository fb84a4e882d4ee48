/*
 * Scene base class that, on Awake, places the shared menu prefab inside each object tagged
 * menuContainer. The menu is instantiated once and cached on UnityCachePrefab, then reparented and
 * stretched with zero offsets to fill the container.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneWithMenu : SceneWithBack
{
    public SceneWithMenu()
    {
    }

    public void Awake()
    {
        bool founded = false;

        foreach (GameObject gameObj in GameObject.FindGameObjectsWithTag("menuContainer"))
        {
            gameObj.SetActive(true);            
            
            // With several containers, the single cached menu is moved into each in turn and ends
            // up under the last one.
            if (UnityCachePrefab.instance.menu == null)
            {
                UnityCachePrefab.instance.menu = (GameObject)Instantiate(Resources.Load("prefabs/menu/menus"));
            }
            else
            {
                Debug.Log("menu in cache, load fast");
            }

            GameObject menu = UnityCachePrefab.instance.menu;

            menu.transform.SetParent(gameObj.transform);
            menu.transform.localScale = new Vector3(1, 1, 1);
            

            RectTransform menuRect = menu.GetComponent<RectTransform>();
            menuRect.offsetMin = new Vector2(0f, 0f);
            menuRect.offsetMax = new Vector2(0f, 0f);
            menuRect.sizeDelta = new Vector2(0f, 0f);

            founded = true;
        }

        // An error naming the active scene is logged when no tagged container is found.
        if (!founded)
        {
            Debug.LogError("no menu container with tag menuContainer in view : " + SceneManager.GetActiveScene().name);
        }
    }

    public void OnDestroy()
    {
        if (Application.isEditor) { }
    }
}
