using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Red overlay flashed when the player is hurt (unscaled time: it also fades while paused).
public class DamagePopup : MonoBehaviour
{
    public Image image;
    public float flash_time = 0.5f;

    public void Show()
    {
        image.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(cr_Flash());
    }

    private IEnumerator cr_Flash()
    {
        Color col = image.color;
        float t = flash_time;
        while (t > 0)
        {
            col.a = t / flash_time;
            image.color = col;
            yield return null;
            t -= Time.unscaledDeltaTime;
        }
        image.gameObject.SetActive(false);
    }
}
