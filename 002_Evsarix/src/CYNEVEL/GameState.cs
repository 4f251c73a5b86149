/*
 * The game session states GameEventManager reports to its OnChangeGameState listeners.
 */
namespace CYNEVEL
{
	public enum GameState
	{
		Initialized,
		Start,
		Paused,
		Resume,
		End,
		Quit
	}
}
