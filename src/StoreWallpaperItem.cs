using UnityEngine;

/// <summary>
/// A wallpaper sold in the store: wallpaperName is the wall material's name under Materials.
/// </summary>
public class StoreWallpaperItem : StoreItem
{
	private string _wallpaperName;
	private string _wallType;

	public StoreWallpaperItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, string i_wallpaperName, string i_wallType, bool i_unpurchasable, int i_positive): base(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable){
		_wallpaperName = i_wallpaperName;
		_wallType = i_wallType;
	}

	public string wallpaperName{
		get { return _wallpaperName; }
	}

	public string wallType{
		get { return _wallType; }
	}
}
