/*
 * Error of a Facebook Graph API call, passed to OnFacebookApiFail.
 */
namespace Evsarix.Facebook
{
	public class FacebookApiException : EvsarixException
	{
		public FacebookApiException (string message) : base(message)
		{
		}
	}
}
