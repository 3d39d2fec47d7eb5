/*
 * The garden on a placed garden item's model: its plots are the model's children that carry
 * GardenPlot, each named after its position. Init ties the garden to the placed item, whose dataID
 * (the server's id of the placing) is the garden's id, read afresh each time so that it follows the
 * id the server gives a newly placed garden.
 */
using UnityEngine;

public class GardenFarm : MonoBehaviour
{
	public GardenPlot[] plots;

	private EquippedHouseholdItem _item;

	/// <summary>
	/// The placed garden item's dataID; 0 before Init or while the server has not stored the item.
	/// </summary>
	public long GardenID
	{
		get { return (_item != null) ? _item.dataID : 0; }
	}

	private void Awake()
	{
		plots = GetComponentsInChildren<GardenPlot>();
	}

	public void Init(EquippedHouseholdItem i_item)
	{
		_item = i_item;
	}
}
