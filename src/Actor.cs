using UnityEngine;

/// <summary>
/// Base of every character: the profile it looks like and the AFCharacter that shows it in the
/// house (none until the character is added to the scene).
/// </summary>
public class Actor : MonoBehaviour
{
	protected AFCharacter _source;
	protected int _state;
	private CharacterProfile _profile;

	public virtual void Init(AFCharacter source, CharacterProfile profile)
	{
		_source = source;
		_profile = profile;
	}

	public virtual void Dispose()
	{
		_source = null;
	}

	public CharacterProfile Profile
	{
		get { return _profile; }
		set { _profile = value; }
	}

	public AFCharacter Source
	{
		get { return _source; }
	}

	/// <summary>
	/// 0 while the character is free (then it may show a need bubble).
	/// </summary>
	public int State
	{
		get { return _state; }
	}
}
