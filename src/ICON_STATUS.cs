/*
 * Visual states of the minigames' icon buttons, cast to int for UIButton.SetState. They follow the
 * UI kit's control states, where 0 is the normal look and 3 the disabled one.
 */
public enum ICON_STATUS
{
	NORMAL = 0,
	INACTIVE = 3
}
