/*
 * Scrolls the main texture of the renderer's second material diagonally, moving x by time times
 * 0.5 and y opposite.
 */
using UnityEngine;

public class IllumFlower : MonoBehaviour
{
    MeshRenderer meshRend;
    private float scrollSpeed = 0.5f;

    void Start()
    {
        meshRend = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        float offset = Time.time * scrollSpeed;
        meshRend.materials[1].SetTextureOffset("_MainTex", new Vector2(offset, -offset));
    }
}
