/*
 * What a Google game-service button does.
 */
public enum GoogleGameBtnType
{
	Login,
	LeaderBoard,
	Achievement
}
