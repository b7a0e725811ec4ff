using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// After each click its Button rests for cd seconds while the fill Image runs down.
public class CD_Button : MonoBehaviour
{
    public Image fill;

    private Button button;
    private float cd;

    public void Init(float cd)
    {
        this.cd = cd;
        button = GetComponent<Button>();
        button.onClick.AddListener(() => StartCoroutine(cr_Cooldown()));
    }

    private IEnumerator cr_Cooldown()
    {
        button.interactable = false;
        float t = cd;
        while (t > 0)
        {
            fill.fillAmount = t / cd;
            yield return null;
            t -= Time.deltaTime;
        }
        fill.fillAmount = 1f;
        button.interactable = true;
    }
}
