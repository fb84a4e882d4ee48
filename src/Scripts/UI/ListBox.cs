/*
 * Holds parallel option arrays of ints, titles and sprites and applies one index across them:
 * SetSelectedIndex stores that entry's int value, shows its title and sprite where those arrays
 * are set and long enough, then calls onValueChanged with this ListBox.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void ValueChangedMethod(ListBox listBox);

// a choice among options shown one at a time (title and sprite), changed by index
public class ListBox : MonoBehaviour {
	public Text title;
	public Image image;

	public int[] optionInts;
	public string[] optionStrings;
	public Sprite[] optionSprites;
	public ValueChangedMethod onValueChanged;

	public int valueInt;
	public string valueString;
	private int selectedIndex;

	public void SetOptions(int[] ints, string[] strings, Sprite[] sprites) {
		optionInts = ints;
		optionStrings = strings;
		optionSprites = sprites;
	}

	public int GetSelectedIndex() {
		return selectedIndex;
	}

	public void SetSelectedIndex(int index) {
		// optionInts alone sets the valid range, so an index out of range, or no int options,
		// leaves the selection, value and display unchanged and raises no callback.
		if (optionInts == null || index < 0 || index >= optionInts.Length) {
			return;
		}
		selectedIndex = index;
		SetValue(optionInts[selectedIndex]);
		if (optionStrings != null && selectedIndex < optionStrings.Length) {
			SetTitle(optionStrings[selectedIndex]);
		}
		if (optionSprites != null && selectedIndex < optionSprites.Length) {
			SetSprite(optionSprites[selectedIndex]);
		}
		if (onValueChanged != null) {
			onValueChanged(this);
		}
	}

	public void SetValue(int value) {
		valueInt = value;
	}

	public void SetTitle(string text) {
		valueString = text;
		title.text = text;
	}

	public void SetSprite(Sprite sprite) {
		image.sprite = sprite;
	}
}
