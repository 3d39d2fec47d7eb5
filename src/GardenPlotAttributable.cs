/*
 * Lets a garden plot take a seed attribute (a HouseAttribute naming a plant seed, e.g. "Carrot"): an
 * empty plot accepts it and is planted with that seed, as the garden's seed panels plant it. It sits
 * on the plot's seed bed, a child of the plot.
 */
using UnityEngine;
using BraveBexMobile.Game.AFAttributes;

public class GardenPlotAttributable : MonoBehaviour, IAFAttributable
{
	public event AttributeApplicationHandler OnAttributeApplication;

	public bool WillAcceptAttribute(IAFAttribute attribute)
	{
		GardenPlot plot = transform.parent.GetComponent<GardenPlot>();
		// only the plots of a placed garden have records to plant in
		return plot != null && plot.PlotID != 0 && plot.PlotState == GardenPlot.State.Empty && SeedOf(attribute) != null;
	}

	public void AcceptAttribute(IAFAttribute attribute)
	{
		bool applied = WillAcceptAttribute(attribute);
		if (applied)
		{
			transform.parent.GetComponent<GardenPlot>().PlantSeed(SeedOf(attribute), true);
		}
		if (OnAttributeApplication != null)
		{
			OnAttributeApplication(this, applied, attribute, this);
		}
	}

	// The plant seed the attribute names, or null (dirt is no seed).
	private static PlantSeedType SeedOf(IAFAttribute attribute)
	{
		HouseAttribute houseAttribute = attribute as HouseAttribute;
		if (houseAttribute == null)
		{
			return null;
		}
		foreach (PlantSeedType seed in PlantSeedType.allTypes)
		{
			if (seed != null && seed != PlantSeedType.DIRT && seed.name == houseAttribute.attribute)
			{
				return seed;
			}
		}
		return null;
	}
}
