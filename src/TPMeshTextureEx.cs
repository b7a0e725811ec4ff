/*
 * Inherits TPMeshTexture unchanged; RequireComponent makes Unity attach a TPHelper with it.
 */
using UnityEngine;
[RequireComponent(typeof(TPHelper))]
public class TPMeshTextureEx : TPMeshTexture
{
}
