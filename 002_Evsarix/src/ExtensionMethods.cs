// The extension methods CountdownController and LogController import.
namespace ExtensionMethods
{
	public static class Extensions
	{
	}
}
