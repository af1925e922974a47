using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the game's art by name; there is no art, so each is a blank placeholder texture with that name.
/// </summary>
public class AssetController
{
	private static AssetController instance;

	public static AssetController get
	{
		get
		{
			if (instance == null) {
				instance = new AssetController();
			}
			return instance;
		}
	}

	private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	public Texture2D GetTexture2DByName(string name)
	{
		Texture2D texture;
		if (!textures.TryGetValue(name, out texture)) {
			texture = new Texture2D(64, 64);
			texture.name = name;
			textures[name] = texture;
		}
		return texture;
	}
}
