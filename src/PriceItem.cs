/*
 * One row of the price list that shows three figure sprites and the payout as text; PriceList
 * fills it with a category's cash value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PriceItem : MonoBehaviour
{
    public Image figure1;
    public Image figure2;
    public Image figure3;
    public TextMeshProUGUI priceText;

    public void Set(Sprite texture1, Sprite texture2, Sprite texture3, int price)
    {
        figure1.sprite = texture1;
        figure2.sprite = texture2;
        figure3.sprite = texture3;

        priceText.text = price.ToString();
    }
}
