/*
 * Holds integer states for items keyed by their ID text, shared by gardens, vehicle fuel and quest
 * values, and forwards changes to the global data model. For a garden the state encodes growth and
 * health: 0 and 1 are the first stage, 2 and 3 the middle stage, and 4 and 5 full. An even state
 * means alive and an odd state means dead. UpgradeGarden and DegradeGarden move between these
 * values and redraw the garden's stage meshes, leaf and flower textures and weather.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


public class ItemStateManager : IDisposable
{
	private static ItemStateManager _instance;
	
	private Dictionary<string, int> _itemStates;
	
	private GlobalDataModel globalDataModel;
	private Texture bushLive;
	private Texture bushDead;
	private Texture flowerLive;
	private Texture flowerDead;
	
	public static ItemStateManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ItemStateManager();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// The Data Model/GlobalDataModel object must exist when the instance is first used; the four
	/// textures are loaded once here and swapped in by SetTextures.
	/// </summary>
	public ItemStateManager()
	{
		_itemStates = new Dictionary<string, int>();
		globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		bushLive = Resources.Load("Textures/tree_leaves", typeof(Texture)) as Texture;
		bushDead = Resources.Load("Textures/tree_leaves_dead", typeof(Texture)) as Texture;
		flowerLive = Resources.Load("Textures/flowersMany_d", typeof(Texture)) as Texture;
		flowerDead = Resources.Load("Textures/flowersMany_dead", typeof(Texture)) as Texture;
	}
	
	public void Dispose()
	{
		_instance = null;
	}
	
	public void SetItemAndState ( string itemId, int state )
	{
		_itemStates[itemId] = state;
	}
	
	/// <summary>
	/// An unknown ID yields 0, so SetItemToExistingState shows an unrecorded garden at the first
	/// stage, alive.
	/// </summary>
	public int GetItemState ( string itemId )
	{
		if ( _itemStates.ContainsKey(itemId) )
		{
			return _itemStates[itemId];
		}
		else
		{
			Debug.Log("Failed to get item state key: " + itemId + " from _itemStates in ItemStateManager.");
			return 0;
		} 
	}
	
	public void SetItemToExistingState ( string itemId, GameObject garden)
	{
		int state = GetItemState(itemId);
		if (state >= 0)
		{
			SetItemToStateOnView(itemId, state, garden);
		}	
	}
	
	public void SetItemToState ( string itemId, int state)
	{
		_itemStates[itemId] = state;
	}
	
	/// <summary>
	/// Stage_MIDDLE shows from state 2 and Stage_FULL from state 4. Even states get the live
	/// textures and odd states the dead ones, and any weather other than sun is applied last.
	/// </summary>
	public void SetItemToStateOnView ( string itemId, int state, GameObject garden)
	{
		_itemStates[itemId] = state;
		if(garden)
		{
			Transform stage1 =  garden.transform.Find("Stage_MIDDLE");
			if (state > 1)
			{
				stage1.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				stage1.GetComponent<MeshRenderer>().enabled = false;
			}
		
			Transform stage2 =  garden.transform.Find("Stage_FULL");
			if (state > 3)
			{
				stage2.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				stage2.GetComponent<MeshRenderer>().enabled = false;
			}
			//big is tree_leaves (Instance) 
			//smaller plants is flowersMany_d (Instance)
			if (state % 2 == 0 )
			{
				SetTextures( bushLive, flowerLive, garden );
			}
			else
			{
				SetTextures( bushDead, flowerDead, garden );
			}
			
			if(globalDataModel.weatherManager.hasInitialized)
			{
				if(globalDataModel.weatherManager.basicWeather != "sun")
				{
					HouseBuilder.WeatherItem(garden,globalDataModel.weatherManager.basicWeather);
				}
			}
		}
	}
	
	/// <summary>
	/// Reading renderer.materials gives per-renderer instance copies, which Unity names with an "
	/// (Instance)" suffix; that is why those names are matched.
	/// </summary>
	private void SetTextures(Texture bush, Texture flower, GameObject garden)
	{
		MeshRenderer[] meshRenderers = garden.GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer renderer in meshRenderers)
		{			
			foreach (Material mat in renderer.materials)
			{
				if (mat.name == "tree_leaves (Instance)")
				{
					mat.mainTexture = bush;
				}
				if (mat.name == "flowersMany_d (Instance)")
				{
					mat.mainTexture = flower;
				}
			}
		}
	}
	
	/// <summary>
	/// An even state grows one stage and an odd state revives at its own stage: 2 becomes 4, 3
	/// becomes 2 and 5 becomes 4. State 4 is the top, so only the timed actions are refreshed.
	/// </summary>
	public void UpgradeGarden ( string itemId, GameObject garden)
	{
		int state = 0;
		if ( _itemStates.ContainsKey(itemId) )
		{
			state = _itemStates[itemId];
		}
		if ( state == 4 )
		{
			TimedActionManager.instance.getAction(TimedActionType.WAIT_FOR_GARDEN, itemId).update();
			TimedActionManager.instance.getAction(TimedActionType.GARDEN_DEGRADE, itemId).update();
			return;
		}
		if ( state % 2 == 0)
		{
			state += 2;
		}
		else 
		{
			state -= 1;
		}
		
		globalDataModel.UpdateItemState(System.Convert.ToInt32(itemId), state);

		TimedActionManager.instance.getAction(TimedActionType.WAIT_FOR_GARDEN, itemId).update();
		TimedActionManager.instance.getAction(TimedActionType.GARDEN_DEGRADE, itemId).update();
		_itemStates[itemId] = state;
		SetItemToStateOnView ( itemId, state, garden );
	}
	
	/// <summary>
	/// An even state wilts at its own stage and an odd state drops a stage while staying dead: 4
	/// becomes 5, 5 becomes 3 and 3 becomes 1. States 0 and 1 are left unchanged.
	/// </summary>
	public void DegradeGarden ( string itemId, GameObject garden)
	{
		int state = 0;
		if ( _itemStates.ContainsKey(itemId) )
		{
			state = _itemStates[itemId];
		}
		if ( state <= 1 )
		{
			return;
		}
		if ( (state % 2) == 0)
		{
			state += 1;
		}
		else 
		{
			state -= 2;
		}

		globalDataModel.UpdateItemState(System.Convert.ToInt64(itemId), state);
		_itemStates[itemId] = state;
		
		SetItemToStateOnView ( itemId, state, garden );
	}
	
	/// <summary>
	/// A vehicle with no recorded fuel gets 5, which is stored and sent to the data model before it
	/// is returned.
	/// </summary>
	public int GetAvailableFuelForVehicleUID ( long uid )
	{
		string itemId = string.Empty + uid;
		if (_itemStates.ContainsKey( itemId ))
		{
			return _itemStates[itemId];
		}
		else
		{
			SetAvailableFuelForVehicleUID( uid, 5 );
			
			return 5;
		}
	}
	
	public void SetAvailableFuelForVehicleUID ( long uid, int fuel )
	{
		SetItemAndState( string.Empty + uid, fuel );
		globalDataModel.UpdateItemState(uid, fuel);
	}
	
	public void SetQuestEventValue( long uid, int val )
	{
		SetItemAndState( uid.ToString(), val );
		globalDataModel.UpdateItemState(uid, val);
	}
}
