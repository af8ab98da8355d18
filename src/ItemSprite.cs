using System;

using UnityEngine;

/// <summary>
/// Image of an item or of one item level; the texture is taken from the sprite.
/// </summary>
[Serializable]
public class ItemSprite
{
	#region
	[HideInInspector][SerializeField] private Sprite				m_sprite;					// the image
	#endregion

	#region Get properties
	public Sprite sprite
	{
		get{
			return m_sprite;
		}
	}

	public Texture2D texture											// null while no sprite is set
	{
		get{
			return m_sprite == null ? null : m_sprite.texture;
		}
	}
	#endregion
}
