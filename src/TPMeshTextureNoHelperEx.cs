/*
 * Inherits TPMeshTexture unchanged, without the TPHelper requirement TPMeshTextureEx has.
 */
using UnityEngine;
public class TPMeshTextureNoHelperEx : TPMeshTexture
{
		
}
