/*
 * Adapts one delegate to IRestoreAppStateCallback, so a caller can handle a restore's result with
 * a lambda. A null delegate drops the result.
 */
namespace Evsarix.Appstate
{
    public class IRestoreAppStateCallbackDelegates : IRestoreAppStateCallback
    {
        public delegate void onRestoreAppStateDelegate (string keyspace, AppStateConflict conflict, CallbackContext callbackContext, EvsarixException e);

        private onRestoreAppStateDelegate m_onRestoreAppStateDelegate;

        public IRestoreAppStateCallbackDelegates(onRestoreAppStateDelegate _onRestoreAppStateDelegate)
        {
            m_onRestoreAppStateDelegate = _onRestoreAppStateDelegate;
        }

        public void onRestoreAppState (string keyspace, AppStateConflict conflict, CallbackContext callbackContext, EvsarixException e)
        {
             if (m_onRestoreAppStateDelegate != null) { m_onRestoreAppStateDelegate(keyspace, conflict, callbackContext, e); }
        }
    }
}
