// Stands in for the TP sprite/mesh animation package: empty components so that the project's *Ex classes compile.
using UnityEngine;

public class TPMeshAnimation : MonoBehaviour { }
public class TPMeshSpriteAnimation : MonoBehaviour { }
public class TPMeshTexture : MonoBehaviour { }
public class TPHelper : MonoBehaviour { }
public class TPSkinnedMeshTexture : MonoBehaviour { }
public class TPSpriteAnimation : MonoBehaviour { }
public class TPSprite : MonoBehaviour { }
public class TPSpriteTexture : MonoBehaviour { }
public enum TPFlags { }
