/*
 * Width-height pair compared by value; the hash sums both fields so equal pairs match, and
 * GetRatio returns width over height, so 1920 by 1080 gives about 1.78.
 */
using UnityEngine;

public class ScreenDimensions {

	public int width;

	public int height;

	public ScreenDimensions(int width, int height) {
		this.width = width;
		this.height = height;
	}

	public override bool Equals(object obj) {
		ScreenDimensions dimObj = obj as ScreenDimensions;
		if (dimObj == null)
			return false;
		return dimObj.width == this.width && dimObj.height == this.height;
	}

	public override int GetHashCode() {
		return width + height;
	}

	public float GetRatio(){
		return  (float)width / (float)height;
	}
}
