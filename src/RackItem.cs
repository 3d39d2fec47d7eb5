/*
 * Rack slot for one clothing item. It holds its state's id, its type and its XML data, and hides
 * its GameObject while it is placed on the model.
 */
using System;
using UnityEngine;

public class RackItem : UIStateToggleBtn
{
	private XMLNode _data;
	private string _id;
	private string _type;
	private bool _placed;

	public RackItem ()
	{
	}

	public void init (XMLNode data)
	{
		_data = data;
		_id = StateName;
		// The type is the state name up to the first underscore.
		_type = StateName.Split ('_') [0];
		_placed = false;
	}
	
	public void changeItem (string newLabel, XMLNode newData)
	{
		_id = newLabel;
		_type = newLabel.Split ('_') [0];
		_data = newData;
	}

	public XMLNode xmlData {
		get {
			return _data;
		}
	}

	public string id {
		get {
			return _id;
		}
	}

	public string type {
		get {
			return _type;
		}
	}

	public bool placed {
		get {
			return _placed;
		}
		set {
			_placed = value;
			// A placed item disappears from the rack, and unplacing it shows it again.
			gameObject.SetActive (!_placed);
		}
	}
}
