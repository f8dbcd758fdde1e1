/*
 * Serializable data for the slot machine, edited in the inspector: figure sprites, index lists per
 * cylinder, price categories and price entries. DontDestroyOnLoad keeps this object alive across
 * scene loads.
 */
using UnityEngine;

[System.Serializable]
public class CylinderConfiguration
{
    public int[] indices;
}

[System.Serializable]
public class PriceCategory
{
    public int cash;
    public int nudgets;
    public int winners;
    public int index;
}

[System.Serializable]
public class Price
{
    public int figure1;
    public int figure2;
    public int figure3;

    /// <summary>
    /// Used as an index into priceCategories, not as an amount.
    /// </summary>
    public int price;
}

public class MachineConfiguration : MonoBehaviour
{
    public GameObject figureSlot;
    public Sprite[] figureTextures;
    public CylinderConfiguration[] cylinderConfigurations;

    public PriceCategory[] priceCategories;
    public Price[] prices;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
