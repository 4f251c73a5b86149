/*
 * Wraps the app-state store as key/value data kept in one cloud state chosen by a root key and one
 * default local state, and reports each operation's outcome through four status events instead of
 * return codes. A cloud save sets and saves the value, then starts a backup whose result arrives
 * later on the upload event. Loading restores the cloud state through a callback. Reads are
 * synchronous and raise the get event before returning the value.
 */
using System;
using UnityEngine;
using Evsarix;
using Evsarix.Appstate;

namespace CYNEVEL
{
	public class AppStateController
	{
		/// <summary>
		/// Each event carries Complete or Failed; the save and get events fire inside the calling
		/// method, while the upload and load events fire from the backup and restore callbacks.
		/// </summary>
		public event Action<AppStateStatusType> OnSaveAppStateStatusChange;
        public event Action<AppStateStatusType> OnLoadAppStateStatusChange;
        public event Action<AppStateStatusType> OnGetAppStateStatusChange;
        public event Action<AppStateStatusType> OnUploadAppStateStatusChange;
		
		/// <summary>
		/// Fetched from the rootKey given on first use; since it is only fetched while null, later
		/// calls with another rootKey keep using this first state.
		/// </summary>
		AppState cloudAppState;
		/// <summary>
		/// Re-fetched on every local save, but on a local get only when still null.
		/// </summary>
		AppState localAppState;

		public AppStateController() 
		{

		}

		/// <summary>
		/// Save Complete is raised before the upload starts, so it does not mean the backup
		/// succeeded; that result is reported on the upload event. The local path never uploads.
		/// </summary>
		public void SaveAppStateData(string rootKey, string datakey, string val, bool isLocal) {

			if (!isLocal) {
				if (cloudAppState == null) 
				{
					cloudAppState = AppStates.getAppState(rootKey);
				}

				if (cloudAppState != null) 
				{
					cloudAppState.set(datakey, val);
					cloudAppState.save();
					DispatchSaveAppStateChange(AppStateStatusType.Complete);
					UploadAppStateData(rootKey);
				} else {
					Debug.Log("[EvsarixManager]: cloudAppState is null");
					DispatchSaveAppStateChange(AppStateStatusType.Failed);
				}
			} else {
				localAppState = AppStates.getDefaultAppState();

				if (localAppState != null) 
				{
					localAppState.set(datakey, val);
					localAppState.save();
					DispatchSaveAppStateChange(AppStateStatusType.Complete);
				} else {
					Debug.Log("[EvsarixManager]: localAppState is null");
					DispatchSaveAppStateChange(AppStateStatusType.Failed);
				}
			}

			
		}

        /// <summary>
        /// Returns as soon as the backup is executed; the upload event fires later from the
        /// callback, Complete when exception is null and Failed otherwise.
        /// </summary>
        public void UploadAppStateData(string rootKey)
		{
            if (cloudAppState == null) 
			{
				cloudAppState = AppStates.getAppState(rootKey);
			}

			if (cloudAppState != null) 
			{
                cloudAppState
                .backup()
                .setCallback(new IBackupAppStateCallbackDelegates (
                (keyspace, callbackContext, exception) =>
                {
                    if (exception == null) {
                        Debug.Log("[EvsarixManager]: upload appState Data complete.");
                        DispatchUploadAppStateChange(AppStateStatusType.Complete);
                    } else {
                        Debug.Log("[EvsarixManager]: upload appState Data fail had some error, keyspace: "+keyspace+" callbackContext: "+callbackContext+" exception: "+exception);
                        DispatchUploadAppStateChange(AppStateStatusType.Failed);
                    }
                }
                )).execute();
            } else {
                Debug.Log("[EvsarixManager]: cloudAppState is null");
				DispatchUploadAppStateChange(AppStateStatusType.Failed);
			}
			
		}

        /// <summary>
        /// The load event is the only signal that the restore finished; the conflict value reaches
        /// nothing but the log.
        /// </summary>
        public void LoadAppStateData(string rootKey)
		{
            if (cloudAppState == null) 
			{
				cloudAppState = AppStates.getAppState(rootKey);
			}
			
			if (cloudAppState != null) 
			{
                cloudAppState
                .restore()
                .setCallback(new IRestoreAppStateCallbackDelegates (
                (keyspace, conflict, callbackContext, exception) =>
                {
                    if (exception == null) {
                        Debug.Log("[EvsarixManager]: load appState Data complete.");
                        DispatchLoadAppStateChange(AppStateStatusType.Complete);
                    } else {
                        Debug.Log("[EvsarixManager]: load appState Data fail has some error, keyspace: "+keyspace+" conflict "+conflict+" callbackContext: "+callbackContext+" exception: "+exception);
                        DispatchLoadAppStateChange(AppStateStatusType.Failed);
                    }
                }
                )).execute();
            } else {
                Debug.Log("[EvsarixManager]: cloudAppState is null");
				DispatchLoadAppStateChange(AppStateStatusType.Failed);
			}
		}

		/// <summary>
		/// The cloud path never fetches the state, so before any save, upload or load it returns
		/// string.Empty with Failed. A missing key also gives string.Empty with Failed, so only the
		/// get event tells a missing key from a stored empty value.
		/// </summary>
		public string GetAppStateData(string datakey, bool isLocal)
		{
			if (!isLocal) {
				if (cloudAppState != null) 
				{
					if (cloudAppState.containsKey(datakey)) {
						DispatchGetAppStateChange(AppStateStatusType.Complete);
						return cloudAppState.get(datakey);
					} else {
						DispatchGetAppStateChange(AppStateStatusType.Failed);
						return string.Empty;
					}
				} 
				else {
					Debug.Log("[EvsarixManager]: cloudAppState is null");
					DispatchGetAppStateChange(AppStateStatusType.Failed);
					return string.Empty;
				}
			} else {
				if (localAppState == null) 
				{
					localAppState = AppStates.getDefaultAppState();
				}

				if (localAppState != null) 
				{
					if (localAppState.containsKey(datakey)) {
						DispatchGetAppStateChange(AppStateStatusType.Complete);
						return localAppState.get(datakey);
					} else {
						DispatchGetAppStateChange(AppStateStatusType.Failed);
						return string.Empty;
					}
				} 
				else {
					Debug.Log("[EvsarixManager]: localAppState is null");
					DispatchGetAppStateChange(AppStateStatusType.Failed);
					return string.Empty;
				}
			}
		}

        /// <summary>
        /// Each dispatcher checks for null so that raising an event with no subscribers does not
        /// throw.
        /// </summary>
        void DispatchSaveAppStateChange(AppStateStatusType status)
        {
            if (OnSaveAppStateStatusChange != null)
            {
                OnSaveAppStateStatusChange(status);
            }
        }

        void DispatchLoadAppStateChange(AppStateStatusType status)
        {
            if (OnLoadAppStateStatusChange != null)
            {
                OnLoadAppStateStatusChange(status);
            }
        }

        void DispatchGetAppStateChange(AppStateStatusType status)
        {
            if (OnGetAppStateStatusChange != null)
            {
                OnGetAppStateStatusChange(status);
            }
        }

        void DispatchUploadAppStateChange(AppStateStatusType status)
        {
            if (OnUploadAppStateStatusChange != null)
            {
                OnUploadAppStateStatusChange(status);
            }
        }
	}
}
