using System.Collections.Generic;

/// <summary>
/// The logged-in player's own character (character type 0), with the ids of the items the player owns.
/// </summary>
public class Player : Character
{
	private List<long> _ownedItems = new List<long>();

	public Player()
	{
		_characterType = 0;
	}

	public List<long> OwnedItems
	{
		get { return _ownedItems; }
	}
}
