using System.Collections;

namespace Evsarix
{
	/// <summary>
	/// Receives the answers of Evsarix.ExecuteApi for the api method it names.
	/// </summary>
	public interface IApiHandler
	{
		string GetApiMethod ();

		void HandleResponse (Hashtable apiPayload);

		void HandlerFailure (Hashtable apiPayload, ArrayList exceptions);
	}
}
