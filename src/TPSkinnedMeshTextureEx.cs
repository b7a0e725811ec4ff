/*
 * Inherits TPSkinnedMeshTexture unchanged; Unity attaches a required TPHelper component alongside
 * it.
 */
using UnityEngine;
[RequireComponent(typeof(TPHelper))]
public class TPSkinnedMeshTextureEx : TPSkinnedMeshTexture
{
	
}
