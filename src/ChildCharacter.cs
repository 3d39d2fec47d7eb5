/// <summary>
/// A child of the household (character type 2).
/// </summary>
public class ChildCharacter : Character
{
	public ChildCharacter()
	{
		_characterType = 2;
	}

	/// <summary>
	/// Raised when the child leaves the house for good (the house game takes it out of the scene).
	/// </summary>
	public event BraveBexUtils.Action<ChildCharacter> ChildLeaving;

	public void RemoveChildCharacter()
	{
		if (ChildLeaving != null)
		{
			ChildLeaving(this);
		}
	}
}
