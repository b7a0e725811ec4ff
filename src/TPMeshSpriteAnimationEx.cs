/*
 * Inherits TPMeshSpriteAnimation unchanged; Unity attaches a required TPMeshTextureNoHelperEx
 * alongside it.
 */
using UnityEngine;
[RequireComponent(typeof(TPMeshTextureNoHelperEx))]
public class TPMeshSpriteAnimationEx : TPMeshSpriteAnimation{  
}
