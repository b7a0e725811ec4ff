// Stands in for Unity Standard Assets: cross-platform input (axes the host holds), the mobile control rig and the image effect base.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }

    public class MobileControlRig : MonoBehaviour
    {
        public GameObject joystick;
        public void ShowStick(bool show) { if (joystick) joystick.SetActive(show); }
    }
}

public class ImageEffectBase : MonoBehaviour
{
    Material mat;
    public Material material => mat ? mat : mat = new Material(GetType().Name);
}
