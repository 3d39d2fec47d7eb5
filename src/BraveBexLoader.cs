/*
 * The game's asset loader, on the "AssetLoader" object of the Loading level and kept across loads.
 * Its initial load reads the text assets named in _initialTextAssets (from Resources) into memory;
 * when every one is found the loader is ready and raises Ready once, otherwise it records the
 * failure and raises InitialLoadFailed, and RetryInitialLoad runs the load again.
 * RequestTextAsset hands the text of a named asset to its callback, at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class BraveBexLoader : MonoBehaviour
{
	// The text assets the initial load must find, by name under Resources.
	[SerializeField]
	private string[] _initialTextAssets = new string[0];

	private Dictionary<string, string> _textAssets = new Dictionary<string, string>();
	private bool _isReady = false;
	private bool _didLoadFail = false;

	public event BraveBexUtils.Action Ready;
	public event BraveBexUtils.Action InitialLoadFailed;

	public bool IsReady
	{
		get { return _isReady; }
	}

	public bool DidLoadFail
	{
		get { return _didLoadFail; }
	}

	void Start()
	{
		InitialLoad();
	}

	// Runs the initial load again after a failure; does nothing once the loader is ready.
	public void RetryInitialLoad()
	{
		if (_isReady)
		{
			return;
		}
		InitialLoad();
	}

	// Hands the text of the named asset to the callback. An asset that cannot be found is logged
	// and the callback is not called.
	public void RequestTextAsset(string assetName, BraveBexUtils.Action<string> callback)
	{
		string text = GetText(assetName);
		if (text == null)
		{
			Debug.LogError("BraveBexLoader: could not find text asset " + assetName);
			return;
		}
		callback(text);
	}

	private void InitialLoad()
	{
		_didLoadFail = false;
		List<string> missing = new List<string>();
		foreach (string assetName in _initialTextAssets)
		{
			if (GetText(assetName) == null)
			{
				missing.Add(assetName);
			}
		}

		if (missing.Count > 0)
		{
			_didLoadFail = true;
			Debug.LogError("BraveBexLoader: initial load failed, missing text assets: " + string.Join(", ", missing.ToArray()));
			if (InitialLoadFailed != null)
			{
				InitialLoadFailed();
			}
			return;
		}

		_isReady = true;
		Debug.Log("BraveBexLoader: ready (" + _initialTextAssets.Length + " text assets loaded)");
		if (Ready != null)
		{
			Ready();
		}
	}

	// The asset's text from memory, else loaded from Resources and kept; null if there is none.
	private string GetText(string assetName)
	{
		if (_textAssets.ContainsKey(assetName))
		{
			return _textAssets[assetName];
		}
		TextAsset asset = Resources.Load(assetName, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		_textAssets[assetName] = asset.text;
		return asset.text;
	}
}
