/*
 * Told the keyspace of a finished restore and any conflict it met; the exception is null when it
 * succeeded.
 */
namespace Evsarix.Appstate
{
    public interface IRestoreAppStateCallback : ICallback
    {
        void onRestoreAppState(string keyspace, AppStateConflict conflict, CallbackContext callbackContext, EvsarixException exception);
    }
}
