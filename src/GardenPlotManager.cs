/*
 * Keeps every registered garden plot indexed two ways, by plot ID and by garden ID plus slot
 * position, and drives the plots from two timers created by StartUpdating. Every 5 seconds each
 * plot re-evaluates its grow and wilt state. Changed plot data is queued through
 * QueuePlotUpdateForPost and sent to the global data model as one batch, either at once for
 * priority 0 or on the 10-second post tick. Plots enter through CreateAndAddNewPlot or
 * EquipGardenPlotsForGardenItem and leave through RemovePlot or RemoveAllPlotsForGardenItem, which
 * keep both indexes in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

public class GardenPlotManager : IDisposable
{
	/// <summary>
	/// StartUpdating divides this by 1000 for the timer delay, so 5000 becomes 5.0 seconds.
	/// </summary>
	private const int TICK = 5000;						// in millisec
	
	#region Variables/Properties
	private static GardenPlotManager _instance;
	private Dictionary<long, GardenPlot> _plotsByPlotID;
	/// <summary>
	/// The outer key is the garden's ID and the inner key is the plot's slot position; each value
	/// is the same object held in _plotsByPlotID.
	/// </summary>
	private Dictionary<long, Dictionary<int, GardenPlot>> _plotsByGardenID;
	private Timer _updateTimer = null;
	private Timer _postPlotsUpdateTimer = null;
	private List<GardenPlotData> _plotUpdatesToPost;
	private GlobalDataModel _globalDataModel = null;
	private bool _overrideGrowWiltTimes = false;
	public bool overrideGrowWiltTimes{ get{ return _overrideGrowWiltTimes; }}
	
	/// <summary>
	/// Finds the scene object named GlobalDataModel on first use and caches its component until
	/// Dispose clears it.
	/// </summary>
	private GlobalDataModel globalDataModel
	{
		get
		{
			if (_globalDataModel == null)
			{
				_globalDataModel = GameObject.Find("GlobalDataModel").GetComponent<GlobalDataModel>();
			}
			if (_globalDataModel == null)
			{
				Debug.LogError("Couldn't find GlobalDataModel for GardenPlotManager");
			}
			return _globalDataModel;
		}
	}
	#endregion
	
	/// <summary>
	/// Clears the singleton so the next Instance access builds a fresh manager, then detaches and
	/// destroys both timers so no further ticks call back into this object.
	/// </summary>
	public void Dispose()
	{
		_instance = null;
		_globalDataModel = null;
		if (_postPlotsUpdateTimer != null)
		{
			_postPlotsUpdateTimer.transform.parent = null;
			UnityEngine.Object.Destroy(_postPlotsUpdateTimer.gameObject);
			_postPlotsUpdateTimer = null;
		}
		if (_updateTimer != null)
		{
			_updateTimer.transform.parent = null;
			UnityEngine.Object.Destroy(_updateTimer.gameObject);
			_updateTimer = null;
		}
	}
	
	/// <summary>
	/// Empties both indexes and the post queue but leaves the timers running, so later ticks pass
	/// over an empty set.
	/// </summary>
	public void Reset()
	{
		_plotsByPlotID.Clear();
		_plotsByGardenID.Clear();
		_plotUpdatesToPost.Clear();
	}
	
	#region Constructors
	public GardenPlotManager( )
	{
		_plotsByPlotID = new Dictionary<long, GardenPlot>( );
		_plotsByGardenID = new Dictionary<long, Dictionary<int, GardenPlot>>( );
		_plotUpdatesToPost = new List<GardenPlotData>();
	}
	#endregion

	#region Singleton Stuff
	public static GardenPlotManager Instance
	{
		get
		{
			if ( _instance == null ) _instance = new GardenPlotManager( );
			
			return _instance;
		}
	}
	#endregion
	
	/// <summary>
	/// Re-evaluates the plots at once so the flipped override shows without waiting for a tick.
	/// </summary>
	public void ToggleShortenedGardenTimer()
	{
		_overrideGrowWiltTimes = !_overrideGrowWiltTimes;
		UpdatePlots();
	}

	/// <summary>
	/// Runs one update pass without database writes, then parents both timer objects to the
	/// GlobalDataModel object. A second call creates another pair and overwrites these fields.
	/// </summary>
	public void StartUpdating()
	{
		UpdatePlots();
		GameObject go = new GameObject("GardenPlots-UpdateTimer");
		go.transform.parent = globalDataModel.transform;
		_updateTimer = go.AddComponent(typeof(Timer)) as Timer;
		_updateTimer.call = UpdateHandler;
		_updateTimer.delay = TICK / 1000.0f;
		_updateTimer.start();
		
		go = new GameObject("GardenPlots-PostUpdateTimer");
		go.transform.parent = globalDataModel.transform;
		_postPlotsUpdateTimer = go.AddComponent(typeof(Timer)) as Timer;
		_postPlotsUpdateTimer.call = UpdatePostTick;
		_postPlotsUpdateTimer.delay = 10.0f; // try to post every 10 seconds, as needed (unless the queue is getting full)
		_postPlotsUpdateTimer.start();
	}
	
	/// <summary>
	/// The timer is reset and started again on every tick so the check repeats; ticks pass true so
	/// changed plots can be written out.
	/// </summary>
	private void UpdateHandler(Timer timer)
	{
		_updateTimer.reset();
		_updateTimer.start();
		UpdatePlots(true);	// check the plots state every tick and udpate them if they changed
	}
	
	/// <summary>
	/// With an empty queue the timer is restarted here; otherwise PostPlotUpdates restarts it after
	/// sending.
	/// </summary>
	private void UpdatePostTick(Timer timer)
	{
		if (_plotUpdatesToPost.Count > 0)
		{
			PostPlotUpdates();
		}
		else
		{
			_postPlotsUpdateTimer.reset();
			_postPlotsUpdateTimer.start();
		}
	}

	public void UpdatePlots(bool i_updateDatabase = false)
	{
		int count = 0;
		foreach (KeyValuePair<long, GardenPlot> kvp in _plotsByPlotID)
		{
			if(kvp.Value.UpdateState(i_updateDatabase))
			{
				count++;
			}
		}
	}
	
	public void WaterAllWiltedFlowers()
	{
		foreach (KeyValuePair<long, GardenPlot> kvp in _plotsByPlotID)
		{
			if (kvp.Value.PlotType.category == PlantSeedType.CATEGORY_FLOWER)
			{
				// Relies on PLOT_STATE order: every state numbered at or above WILTING counts as
				// wilted.
				if (kvp.Value.PlotState >= (int)GardenPlot.PLOT_STATE.WILTING)
				{
					kvp.Value.WaterPlot(true);
				}
			}
		}
	}
	
	public void WaterAllWiltedVegetables()
	{
		foreach (KeyValuePair<long, GardenPlot> kvp in _plotsByPlotID)
		{
			if (kvp.Value.PlotType.category == PlantSeedType.CATEGORY_VEGETABLE)
			{
				if (kvp.Value.PlotState >= (int)GardenPlot.PLOT_STATE.WILTING)
				{
					kvp.Value.WaterPlot(true);
				}
			}
		}
	}
	
	/// <summary>
	/// A zero or negative argument means the value is taken from the plot itself: the garden ID
	/// from a GardenFarm on the plot's parent and the position from the plot's Position, so
	/// position 0 can't be passed explicitly. Returns null when no GardenFarm is found or AddPlot
	/// rejects the plot.
	/// </summary>
	public GardenPlot CreateAndAddNewPlot(GardenPlot i_gardenPlotGO, long i_gardenID = 0, int i_position = 0)
	{
		long gardenID = i_gardenID;
		if (i_gardenID <= 0)
		{
			GardenFarm garden = i_gardenPlotGO.transform.parent.GetComponent<GardenFarm>();
			if (garden == null)
			{
				string error = "Could not find garden farm from garden plot.";
				if (i_gardenPlotGO != null)
				{
					error += "  passedGOname: " + i_gardenPlotGO.name;
					if ((i_gardenPlotGO.transform != null) && (i_gardenPlotGO.transform.parent != null))
					{
						error += "   parentXForm: " + i_gardenPlotGO.transform.parent.name;
					}
					else
					{
						error += "   parentXForm: NULL";
					}
				}
				error += "   ... stopping";
				Debug.LogError(error);
				return null;
			}
			gardenID = garden.GardenID;
		}
		
		int position = i_position;
		if (i_position <= 0)
		{
			position = i_gardenPlotGO.Position;
		}
		
		GardenPlotData gardenPlotData = new GardenPlotData();
		gardenPlotData.PlacedItemID = gardenID;
		gardenPlotData.Position = position;
		// A random non-positive temporary ID; ReassignPlotID can later replace it while keeping
		// the ID index consistent.
		gardenPlotData.PlotID = (0 - (Mathf.FloorToInt(UnityEngine.Random.value * int.MaxValue)));
		gardenPlotData.PlotType = (int)GardenPlot.PLOT_TYPE.EMPTY;
		i_gardenPlotGO.Init(gardenPlotData);
		
		if (AddPlot(i_gardenPlotGO))
		{
			return i_gardenPlotGO;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Returns false without changes when the plot ID is already indexed. If instead the garden
	/// already has a plot at that position, false is returned and the plot stays indexed by ID.
	/// </summary>
	protected bool AddPlot(GardenPlot plot)
	{
		bool success = true;
		if (!_plotsByPlotID.ContainsKey(plot.PlotID))
		{
			_plotsByPlotID[plot.PlotID] = plot;
			if (!_plotsByGardenID.ContainsKey(plot.GardenID))
			{
				_plotsByGardenID[plot.GardenID] = new Dictionary<int, GardenPlot>();
			}

			if (!_plotsByGardenID[plot.GardenID].ContainsKey(plot.Position))
			{
				_plotsByGardenID[plot.GardenID][plot.Position] = plot;
			}
			else
			{
				Debug.LogWarning("Warning: tried to add a plot to _plotsByGardenID where one already exists");
				success = false;
			}
		}
		else
		{
			Debug.LogWarning("Warning: tried to add a plot to _plotsByPlotID where one already exists");
			success = false;
		}
		return success;
	}
	
	public bool RemoveAllPlotsForGardenItem(EquippedHouseholdItem i_gardenItem, bool i_updateDatabase = false)
	{
		bool success = true;
		long gardenID = i_gardenItem.dataID;
		if (_plotsByGardenID.ContainsKey(gardenID))
		{
			// The values are copied first because RemovePlot deletes from this same inner
			// dictionary, and changing a Dictionary while enumerating it throws
			// InvalidOperationException.
			List<GardenPlot> plots = new List<GardenPlot>();
			foreach (KeyValuePair<int, GardenPlot> kvp in _plotsByGardenID[gardenID])
			{
				plots.Add(kvp.Value);
			}
			
			foreach (GardenPlot plot in plots)
			{
				RemovePlot(plot);
			}
			plots.Clear();
			_plotsByGardenID.Remove(gardenID);
		}
		else
		{
			Debug.LogWarning("Warning: tried to remove all plots from _plotsByGardenID associated with gardenID: " +
							 gardenID + " but the array of plots could not be found.");
			success = false;
		}
		if (i_updateDatabase)
		{
			globalDataModel.RemoveGardenPlotsByGardenID(i_gardenItem);
		}
		return success;
	}
	
	/// <summary>
	/// Tries both indexes independently, so a plot found in only one is still removed from it; true
	/// only when both held it.
	/// </summary>
	public bool RemovePlot(GardenPlot plot)
	{
		bool success = true;
		if (_plotsByPlotID.ContainsKey(plot.PlotID))
		{
			_plotsByPlotID.Remove(plot.PlotID);
		}
		else
		{
			Debug.LogWarning("Warning - tried to remove a plot from _plotsByPlotID that didn't exist in the array");
			success = false;
		}
		
		if (_plotsByGardenID.ContainsKey(plot.GardenID) && _plotsByGardenID[plot.GardenID].ContainsKey(plot.Position))
		{
			_plotsByGardenID[plot.GardenID].Remove(plot.Position);
		}
		else
		{
			Debug.LogWarning("Warning: tried to remove a plot from _plotsByGardenID that didn't exist in the array");
			success = false;
		}
		
		return success;
	}
	
	/// <summary>
	/// Only the ID index is re-keyed, because the position index holds the same plot object and its
	/// PlotID changes in place.
	/// </summary>
	public bool ReassignPlotID(GardenPlot plot, long plotID)
	{
		bool success = true;
		if (_plotsByPlotID.ContainsKey(plot.PlotID))
		{
			if (!_plotsByPlotID.ContainsKey(plotID))
			{
				_plotsByPlotID.Remove(plot.PlotID);
				_plotsByPlotID[plotID] = plot;
				plot.PlotID = plotID;
			}
			else
			{
				Debug.LogWarning("Warning: tried to add a plot to _plotsByPlotID where one already exists");
				success = false;
			}
		}
		else
		{
			Debug.LogWarning("Warning - tried to reassign a plot from _plotsByPlotID that didn't exist in the array");
			success = false;
		}
		return success;
	}

	public GardenPlot GetPlotByPlotID(long plotID)
	{
		if (_plotsByPlotID.ContainsKey(plotID))
		{
			return _plotsByPlotID[plotID];
		}
		return null;
	}

	public GardenPlot GetPlotByGardenIDandPosition(long gardenID, int position)
	{
		if (_plotsByGardenID.ContainsKey(gardenID) && _plotsByGardenID[gardenID].ContainsKey(position))
		{
			return _plotsByGardenID[gardenID][position];
		}
		return null;
	}
	
	public bool IsGarden(EquippedHouseholdItem i_item)
	{
		long[] gardenIDs = ItemOwnType.plantGardens;
		foreach (long id in gardenIDs)
		{
			if (id == i_item.uid) return true;
		}
		return false;
	}
	
	public bool IsStoreItemAGarden(StoreItem i_item)
	{
		long[] gardenIDs = ItemOwnType.plantGardens;
		foreach (long id in gardenIDs)
		{
			if (id == i_item.uid) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each child plot's name is parsed as its position, so a non-numeric name makes
	/// Convert.ToInt32 throw FormatException. Each stored record is matched to the first child with
	/// the same position, and records with no match are skipped.
	/// </summary>
	public void EquipGardenPlotsForGardenItem(EquippedHouseholdItem i_item)
	{
		List<GardenPlotData> gardenPlotList = globalDataModel.houseHold.GetGardenPlots(i_item.dataID);
		int currentPosition = -1;

		GardenFarm garden = i_item.gameObject.GetComponent<GardenFarm>();
		if (garden == null)
		{
			Debug.LogError("Trying to equip a garden item that isn't a farm or doesnt have a GardenFarm component.  not continuing.");
			return;
		}
		garden.Init(i_item);

		foreach (GardenPlotData dbPlot in gardenPlotList)
		{
			foreach (GardenPlot plotGo in garden.plots)
			{
				currentPosition = System.Convert.ToInt32(plotGo.name);
				if (currentPosition == dbPlot.Position)
				{
					plotGo.Init(dbPlot, (int) GardenPlot.ANIMATION.EMPTY);
					plotGo.UpdateState();
					AddPlot(plotGo);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// An entry already equal to the input under == is not queued twice, but the priority check
	/// still runs. Any priority other than 0 waits for the post tick.
	/// </summary>
	public void QueuePlotUpdateForPost(GardenPlotData i_plotUpdInp, int i_priority)
	{
		bool plotExists = false;
		foreach (GardenPlotData plotUpd in _plotUpdatesToPost)
		{
			if (plotUpd == i_plotUpdInp)
			{
				plotExists = true;
			}
		}
		
		if (!plotExists)
		{
			_plotUpdatesToPost.Add(i_plotUpdInp);
		}
		
		if (i_priority == 0)
		{
			PostPlotUpdates();
		}
	}
	
	/// <summary>
	/// Sends a snapshot of the whole queue, then restarts the post timer so the next batch waits a
	/// full 10 seconds.
	/// </summary>
	private void PostPlotUpdates()
	{
		globalDataModel.UpdateGardenPlots(_plotUpdatesToPost.ToArray());
		
		if (_postPlotsUpdateTimer != null)
		{
			_postPlotsUpdateTimer.reset();
			_postPlotsUpdateTimer.start();
		}
		_plotUpdatesToPost.Clear();
	}
}
