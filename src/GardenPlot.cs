/*
 * One plot of a placed garden: a child of the garden's model (which carries GardenFarm), named
 * after its position in the garden. It keeps the server's record of the plot and works out from
 * the record and the wall clock what the plot holds: bare dirt; a plant just planted, a seedling
 * once half its grow time has run, the grown plant once all of it has run, and a wilted plant once
 * its wilt time has run since it was grown or last watered (a wilt time of "never" is 0: the plant
 * never wilts). Watering a wilted plant makes it grown again. Planting, watering and clearing change
 * the record and send it at once; a change that UpdateState finds on GardenPlotManager's tick waits
 * for the manager's post tick.
 */
using System;
using UnityEngine;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

public class GardenPlot : MonoBehaviour
{
	/// <summary>
	/// What the plot holds, as PlotState gives it. Empty to Grown share their numbers with
	/// ePlantStage (emptyPlot, sprout, growing, full); both wilted states come at or after
	/// PLOT_STATE.WILTING.
	/// </summary>
	public class State
	{
		public const int Empty = 0;
		public const int Planted = 1;
		public const int Seedling = 2;
		public const int Grown = 3;
		public const int VegetableWilted = 4;
		public const int FlowerWilted = 5;
	}

	/// <summary>
	/// The same numbering as State; every wilted state is WILTING or above.
	/// </summary>
	public enum PLOT_STATE
	{
		EMPTY = State.Empty,
		PLANTED = State.Planted,
		SEEDLING = State.Seedling,
		GROWN = State.Grown,
		WILTING = State.VegetableWilted
	}

	/// <summary>
	/// The record's PlotType for a plot with nothing in it: PlantSeedType.DIRT's typeID.
	/// </summary>
	public enum PLOT_TYPE
	{
		EMPTY = 0
	}

	/// <summary>
	/// The stage the plot shows, numbered as ePlantStage (whose getNameByType gives the stage's
	/// asset key).
	/// </summary>
	public enum ANIMATION
	{
		EMPTY = ePlantStage.emptyPlot,
		SPROUT = ePlantStage.sprout,
		GROWING = ePlantStage.growing,
		FULL = ePlantStage.full,
		WITHERED = ePlantStage.witheredStart
	}

	/// <summary>
	/// A planted plant that has not grown yet shows as a seedling once this share of its grow time
	/// has run.
	/// </summary>
	private const double SEEDLING_SHARE = 0.5;

	private GardenPlotData _data;
	private int _plotState = State.Empty;
	private int _animation = (int)ANIMATION.EMPTY;

	#region Properties
	/// <summary>
	/// The server's id of the plot; negative until the server has stored it.
	/// </summary>
	public long PlotID
	{
		get { return (_data != null) ? _data.PlotID : 0; }
		set { _data.PlotID = value; }
	}

	/// <summary>
	/// The id of the garden the plot belongs to (the placed garden item's dataID).
	/// </summary>
	public long GardenID
	{
		get { return (_data != null) ? _data.PlacedItemID : 0; }
	}

	/// <summary>
	/// The plot's place in its garden; before Init it is read from the object's name.
	/// </summary>
	public int Position
	{
		get { return (_data != null) ? _data.Position : Convert.ToInt32(name); }
	}

	/// <summary>
	/// What is planted in the plot; PlantSeedType.DIRT when nothing is.
	/// </summary>
	public PlantSeedType PlotType
	{
		get { return PlantSeedType.getPlantByTypeId((_data != null) ? _data.PlotType : (int)PLOT_TYPE.EMPTY); }
	}

	/// <summary>
	/// One of the State values, as the last Init or UpdateState found it.
	/// </summary>
	public int PlotState
	{
		get { return _plotState; }
	}

	/// <summary>
	/// How long the plant still needs to grow, as text ("1 hours 59 minutes 30 seconds").
	/// </summary>
	public string WaitTimeForGrowth
	{
		get { return BraveBexUtils.GetTimeString(PlotType.growTime - MillisecondsSince(_data.PlantedTime)); }
	}
	#endregion

	#region Set up
	public void Init(GardenPlotData i_data)
	{
		Init(i_data, (int)ANIMATION.EMPTY);
	}

	/// <summary>
	/// Takes the plot's record, shows the given stage and then the one the record is at.
	/// </summary>
	public void Init(GardenPlotData i_data, int i_animation)
	{
		_data = i_data;
		_plotState = State.Empty;
		_animation = i_animation;
		UpdateState();
	}
	#endregion

	#region Growing
	/// <summary>
	/// Works the state out again; when it has changed the plot shows its new stage and, with
	/// i_updateDatabase, queues its record for the next post. Returns whether it changed.
	/// </summary>
	public bool UpdateState(bool i_updateDatabase = false)
	{
		int state = CurrentState();
		if (state == _plotState)
		{
			return false;
		}

		_plotState = state;
		_animation = (int)AnimationForState(state);
		if (i_updateDatabase)
		{
			GardenPlotManager.Instance.QueuePlotUpdateForPost(_data, 1);
		}
		return true;
	}

	public void PlantSeed(PlantSeedType i_seed, bool i_updateDatabase)
	{
		DateTime now = DateTime.UtcNow;
		_data.PlotType = i_seed.typeID;
		_data.PlantedTime = now;
		_data.WateredTime = now;
		Changed(i_updateDatabase);
	}

	/// <summary>
	/// A wilted plant counts as grown again from now; watering a plant that is still growing
	/// changes nothing that shows.
	/// </summary>
	public void WaterPlot(bool i_updateDatabase)
	{
		_data.WateredTime = DateTime.UtcNow;
		Changed(i_updateDatabase);
	}

	/// <summary>
	/// Takes the plant out (harvested, sold or sent), leaving bare dirt.
	/// </summary>
	public void ClearPlot(bool i_updateDatabase)
	{
		_data.PlotType = (int)PLOT_TYPE.EMPTY;
		_data.PlantedTime = default(DateTime);
		_data.WateredTime = default(DateTime);
		Changed(i_updateDatabase);
	}

	private void Changed(bool i_updateDatabase)
	{
		UpdateState();
		if (i_updateDatabase)
		{
			GardenPlotManager.Instance.QueuePlotUpdateForPost(_data, 0);
		}
	}

	private int CurrentState()
	{
		PlantSeedType plant = PlotType;
		if (plant == PlantSeedType.DIRT)
		{
			return State.Empty;
		}

		double growTime = plant.growTime;
		double age = MillisecondsSince(_data.PlantedTime);
		if (age < growTime * SEEDLING_SHARE)
		{
			return State.Planted;
		}
		if (age < growTime)
		{
			return State.Seedling;
		}

		// the wilt time runs from when the plant was grown, or from its last watering after that
		if (plant.wiltTime > 0)
		{
			double sinceGrown = age - growTime;
			double sinceWatered = MillisecondsSince(_data.WateredTime);
			if (Math.Min(sinceGrown, sinceWatered) >= plant.wiltTime)
			{
				return (plant.category == PlantSeedType.CATEGORY_FLOWER) ? State.FlowerWilted : State.VegetableWilted;
			}
		}
		return State.Grown;
	}

	private static ANIMATION AnimationForState(int i_state)
	{
		switch (i_state)
		{
			case State.Planted:
				return ANIMATION.SPROUT;
			case State.Seedling:
				return ANIMATION.GROWING;
			case State.Grown:
				return ANIMATION.FULL;
			case State.VegetableWilted:
			case State.FlowerWilted:
				return ANIMATION.WITHERED;
			default:
				return ANIMATION.EMPTY;
		}
	}

	private static double MillisecondsSince(DateTime i_time)
	{
		return (DateTime.UtcNow - i_time).TotalMilliseconds;
	}
	#endregion
}
