/*
 * The store platform an AppConfig is built for; the code names some platforms in more than one
 * spelling, and each spelling is its own value.
 */
public enum Platform
{
	IOS,
	iPad,
	iPhone,
	Android,
	android,
	Amazon,
	AMAZON,
	MOBAGE_AMAZON
}
