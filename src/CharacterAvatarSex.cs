/// <summary>
/// The avatar's sex as the character creator stores it in CharacterProfile.Sex and in the model
/// resource names ("CharacterModel0", "CharacterModel1"): 0 is male, 1 is female (as eSexType).
/// </summary>
public class CharacterAvatarSex
{
	public const int Male = 0;
	public const int Female = 1;
}
