/*
 * One upgrade row: the slider shows the fraction, the label shows the price, and the buy button
 * hides when the fraction equals exactly 1, as 10/10f does.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{
	public Slider slider;

	public Text price_label;

	public GameObject button;

	public void SetValue(float percentage, int price)
	{
		if (percentage == 1f)
		{
			button.SetActive(false);
		}
		else
		{
			button.SetActive(true);
		}
		slider.value = percentage;
		price_label.text = price.ToString();
	}
}
