/*
 * Told the keyspace of a finished backup; the exception is null when it succeeded.
 */
namespace Evsarix.Appstate
{
    public interface IBackupAppStateCallback : ICallback
    {
        void onBackupAppState(string keyspace, CallbackContext callbackContext, EvsarixException exception);
    }
}
