/// <summary>
/// The player's husband or wife (character type 1).
/// </summary>
public class SpouseCharacter : Character
{
	public SpouseCharacter()
	{
		_characterType = 1;
	}
}
