/*
 * The looks of a button that the driving game switches its pause button between, as the UI kit's
 * button state numbers (UIButton.CONTROL_STATE NORMAL and DISABLED).
 */
public enum ButtonStates
{
	UP = 0,
	INACTIVE = 3
}
