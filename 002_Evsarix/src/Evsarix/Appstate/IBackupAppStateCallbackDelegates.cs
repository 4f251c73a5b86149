/*
 * Adapts one delegate to IBackupAppStateCallback, so a caller can handle a backup's result with a
 * lambda. A null delegate drops the result.
 */
namespace Evsarix.Appstate
{
    public class IBackupAppStateCallbackDelegates : IBackupAppStateCallback
    {
        public delegate void onBackupAppStateDelegate (string keyspace, CallbackContext callbackContext, EvsarixException e);

        private onBackupAppStateDelegate m_onBackupAppStateDelegate;

        public IBackupAppStateCallbackDelegates(onBackupAppStateDelegate _onBackupAppStateDelegate)
        {
            m_onBackupAppStateDelegate = _onBackupAppStateDelegate;
        }

        public void onBackupAppState (string keyspace, CallbackContext callbackContext, EvsarixException e)
        {
             if (m_onBackupAppStateDelegate != null) { m_onBackupAppStateDelegate(keyspace, callbackContext, e); }
        }
    }
}
