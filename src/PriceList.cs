/*
 * On Start, builds one PriceItem per configured price and lays the items out in columns of half
 * the list length. If there is no MachineConfiguration, nothing is built.
 */
using UnityEngine;

public class PriceList : MonoBehaviour
{
    public GameObject container;
    public PriceItem priceItem;
    public Sprite empty;

	void Start ()
    {
        var config = FindObjectOfType<MachineConfiguration>();
        if (config == null)
        {
            return;
        }

        var half = config.prices.Length / 2;

        for (int i = 0; i < config.prices.Length; i++)
        {
            var price = config.prices[i];
            // A negative figure index shows the empty sprite instead of a figure.
            var texture1 = price.figure1 >= 0 ? config.figureTextures[price.figure1] : empty;
            var texture2 = price.figure2 >= 0 ? config.figureTextures[price.figure2] : empty;
            var texture3 = price.figure3 >= 0 ? config.figureTextures[price.figure3] : empty;

            var item = Instantiate(priceItem);
            item.transform.SetParent(container.transform);
            // Integer division picks the column. With 10 prices, half is 5, so item 7 goes to x =
            // 500 and y = -120 * 2 = -240.
            item.GetComponent<RectTransform>().anchoredPosition = new Vector3(i / half * 500, -120 * (i % half), 0);
            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // The price's category index selects which cash value is displayed.
            item.Set(texture1, texture2, texture3, config.priceCategories[price.price].cash);
        }
	}
	
	void Update ()
    {
		
	}
}
