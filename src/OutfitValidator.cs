/*
 * Lists the required clothing types missing from an outfit: top, bottom and shoes. An outfit item
 * stands in for both top and bottom.
 */
using UnityEngine;
using System.Collections.Generic;

public class OutfitValidator
{
    public OutfitValidator()
    {
    }

    public static List<string> getMissingClothes(List<ModelItem> clothes)
    {
        List<string> missing = new List<string>();
        if (!hasItem(clothes, ClothingTypes.SHIRT) && !hasItem(clothes, ClothingTypes.OUTFIT))
        {
            missing.Add(ClothingTypes.SHIRT);
        }
        if (!hasItem(clothes, ClothingTypes.PANTS) && !hasItem(clothes, ClothingTypes.OUTFIT))
        {
            missing.Add(ClothingTypes.PANTS);
        }
        // Shoes cannot be replaced by any other type.
        if (!hasItem(clothes, ClothingTypes.SHOES))
        {
            missing.Add(ClothingTypes.SHOES);
        }

        return missing;
    }

    private static bool hasItem(List<ModelItem> clothes, string type)
    {
        foreach (ModelItem item in clothes)
        {
            if (item.type == type)
            {
                return true;
            }
        }

        return false;
    }

}
