/// <summary>
/// A child of the household (character type 2).
/// </summary>
public class ChildCharacter : Character
{
	public ChildCharacter()
	{
		_characterType = 2;
	}
}
