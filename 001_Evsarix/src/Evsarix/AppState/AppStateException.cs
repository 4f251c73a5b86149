/*
 * Error of an AppState call, or of a backup or restore.
 */
namespace Evsarix.AppState
{
	public class AppStateException : EvsarixException
	{
		public AppStateException (string message) : base(message)
		{
		}
	}
}
