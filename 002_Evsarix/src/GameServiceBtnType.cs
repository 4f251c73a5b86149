/*
 * What a game-service button does.
 */
public enum GameServiceBtnType
{
	Login,
	LeaderBoard,
	Achievement
}
