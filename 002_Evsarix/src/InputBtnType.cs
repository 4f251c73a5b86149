/*
 * The on-screen direction buttons of the button control scheme.
 */
public enum InputBtnType
{
	Up,
	Down,
	Left,
	Right
}
