/// <summary>
/// A character's looks as the server and the avatar code exchange them; CharacterProfile is the one
/// implementation.
/// </summary>
public interface ICharacterProfile
{
}
