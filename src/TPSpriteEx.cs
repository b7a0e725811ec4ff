/*
 * Derives from TPSprite without adding or overriding any members.
 */
using UnityEngine;
public class TPSpriteEx : TPSprite
{
		
}
