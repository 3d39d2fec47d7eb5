/// <summary>
/// The player's husband or wife (character type 1).
/// </summary>
public class SpouseCharacter : Character
{
	public SpouseCharacter()
	{
		_characterType = 1;
	}

	/// <summary>
	/// A new spouse's starting positives and energy (before he or she is stored on the server).
	/// </summary>
	public void SetInitialValues(int positives, int energy)
	{
		_positives = positives;
		_energy = energy;
	}
}
