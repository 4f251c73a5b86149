/*
 * The game series a build belongs to; camera and character code branch on it.
 */
public enum GameSeries
{
	AstroBoy_Run,
	DcUniverse_Run,
	Trucks
}
