/*
 * Derives from TPMeshAnimation without adding or overriding any members.
 */
using UnityEngine;
public class TPMeshAnimationEx : TPMeshAnimation
{}
