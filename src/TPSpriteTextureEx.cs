/*
 * Inherits TPSpriteTexture and adds one serialized TPFlags field, flags.
 */
using UnityEngine;

public class TPSpriteTextureEx : TPSpriteTexture
{
	public TPFlags flags;
}
