/*
 * One shared 1x1 sprite cut from the built-in black texture.
 */
using UnityEngine;

public static class TextureUtil
{
	public static readonly Sprite emptySprite = Sprite.Create(Texture2D.blackTexture, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
}
