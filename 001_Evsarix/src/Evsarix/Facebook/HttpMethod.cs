/*
 * HTTP verbs for Facebook.ExecuteApi, sent as their names, GET or POST.
 */
namespace Evsarix.Facebook
{
	public enum HttpMethod {
		GET,
		POST,
	}
}
