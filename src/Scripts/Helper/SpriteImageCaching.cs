/*
 * Loads sprites from Resources once per path and keeps them by path.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteImageCaching {
	private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public Sprite GetSprite(string path) {
		if (!sprites.ContainsKey(path)) {
			// A path that loads nothing is stored as null and isn't loaded again.
			sprites[path] = Resources.Load<Sprite>(path);
		}
		return sprites[path];
	}
}
