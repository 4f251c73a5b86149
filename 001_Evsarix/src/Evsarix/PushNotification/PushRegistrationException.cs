/*
 * Error of a push notification registration, carrying only its message.
 */
namespace Evsarix.PushNotification
{
	public class PushRegistrationException : EvsarixException
	{
		public PushRegistrationException (string message) : base(message)
		{
		}
	}
}
