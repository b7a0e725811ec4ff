/*
 * Derives from TPSpriteAnimation without adding or overriding any members.
 */
using UnityEngine;
public class TPSpriteAnimationEx : TPSpriteAnimation
{}
