/*
 * Holds a friend's id, name, score and picture, and builds a sprite from the picture once it has
 * been scaled to 60 pixels wide.
 */
using UnityEngine;

public class FriendProfile 
{
	public string id = string.Empty;
	public string username = string.Empty;
	public long score;
	
	public Texture2D image;
	private Sprite _sprite;
	private bool _scaleInitiated;
	
	public FriendProfile(string id, string username, Texture2D image, long score)
	{
		this.id = id;
		this.username = username;
		this.image = image;
		this.score = score;
		initiateScale();
	}
	
	private void initiateScale()
	{
		// Null or zero-width images never set the flag, so every later getSprite call retries the
		// scale.
		if (_scaleInitiated) return;
		
		if (image != null && image.width != 0)
		{
			_scaleInitiated = true;
			float ratio = (float)image.height / image.width;
			
			int scaledWidth = 60;
			// Keeps the aspect ratio: a 120x90 image gives ratio 0.75, so it is scaled to 60x45.
			int scaledHeight = Mathf.RoundToInt(scaledWidth * ratio);
			TextureScale.Bilinear(image, scaledWidth, scaledHeight, onTextureScaled);
		}
	}
	
	private void onTextureScaled(bool success)
	{
		_sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0, 0));
		GameObject.DontDestroyOnLoad(_sprite);
	}
	
	public Sprite getSprite()
	{
		// Returns null until the scale callback has created the sprite.
		initiateScale();
		return _sprite;
	}
}
