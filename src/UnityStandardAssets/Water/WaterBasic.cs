/*
 * Animates the shared water material's _WaveOffset every frame, in edit mode too, from WaveSpeed
 * times _WaveScale times Time.time/20, wrapped into 0 to 1; every renderer sharing the material
 * moves with it.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        // updates the normals offset of the water surface
         void Update()
        {
            var rend = GetComponent<Renderer>();
            if (!rend)
                return;
            Material mat = rend.sharedMaterial;
            if (!mat)
                return;
            
            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");
            float t = (Time.time / 20);
            Vector4 offset4 = waveSpeed * (t * waveScale);
            // Example: WaveSpeed.x 10, _WaveScale 0.1 and Time.time 30 give 10 × 0.15 = 1.5,
            // wrapped to 0.5.
            Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset4.x, 1.0f), Mathf.Repeat(offset4.y, 1.0f), Mathf.Repeat(offset4.z, 1.0f), Mathf.Repeat(offset4.w, 1.0f)); ;
            mat.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
