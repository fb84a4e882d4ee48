/*
 * Shows a picker choice as a sprite button: load stores the id, image path and the picker to
 * notify, and clickOnIt passes the id and path back to that picker's select.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickerButton : MonoBehaviour {
  public string id;
  public string imagePath;
  public PickerInterface pickerInterface;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  public void load(string imagePath, PickerInterface pickerInterface) {
    load(imagePath, imagePath, pickerInterface);
  }

  public void load(string id, string imagePath, PickerInterface pickerInterface) {
    this.id = id;
    this.imagePath = imagePath;
    this.pickerInterface = pickerInterface;

    // A missing resource hides the button, but the fields above are already stored.
    Sprite sprite = Resources.Load<Sprite>(imagePath);
    if (sprite == null) {
      this.gameObject.SetActive(false);
      return;
    }
    GetComponent<Image>().sprite = sprite;
  }

  public void clickOnIt() {
    pickerInterface.select(id, imagePath);
  }
}
