/*
 * Lets a garden plot take a seed attribute (a HouseAttribute naming a plant seed, e.g. "Carrot"): an
 * empty plot of a placed garden accepts it and is planted with that seed, as the garden's seed panels
 * plant it (a plot used for the first time gets its record as a touch on it would). It sits on the
 * plot's seed bed, a child of the plot.
 */
using UnityEngine;
using BraveBexMobile.Game.AFAttributes;

public class GardenPlotAttributable : MonoBehaviour, IAFAttributable
{
	public event AttributeApplicationHandler OnAttributeApplication;

	private GardenPlot Plot
	{
		get { return transform.parent.GetComponent<GardenPlot>(); }
	}

	private GardenFarm Farm
	{
		get { return transform.parent.parent.GetComponent<GardenFarm>(); }
	}

	public bool WillAcceptAttribute(IAFAttribute attribute)
	{
		return Farm.GardenID > 0 && Plot.PlotState == GardenPlot.State.Empty && SeedOf(attribute) != null;
	}

	/// <summary>
	/// Plants the plot and reports through OnAttributeApplication on the next frame (the house game
	/// finishes putting the item down first).
	/// </summary>
	public void AcceptAttribute(IAFAttribute attribute)
	{
		StartCoroutine(Apply(attribute));
	}

	private System.Collections.IEnumerator Apply(IAFAttribute attribute)
	{
		yield return null;
		bool applied = WillAcceptAttribute(attribute);
		if (applied)
		{
			GardenPlot plot = GardenPlotManager.Instance.GetPlotByGardenIDandPosition(Farm.GardenID, Plot.Position);
			if (plot == null)
			{
				plot = GardenPlotManager.Instance.CreateAndAddNewPlot(Plot, Farm.GardenID, Plot.Position);
			}
			plot.PlantSeed(SeedOf(attribute), true);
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
