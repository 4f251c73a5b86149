/*
 * Builds the mission list page: one button per mission value, stacked downward on a scroll page
 * and wired to a drag camera. Buttons are built the first time the object is enabled and kept
 * afterward; initMissionPage destroys them and builds them again.
 */
using UnityEngine;
using System.Collections.Generic;
using CYNEVEL;

public class MissionsViewController : MonoBehaviour {

	public List<GameObject> missionBtnList;

	public GameObject go_MissionBtn;

	public Transform scrollPageTrans;

	public UIDraggableCamera uiDragCam;

	public float btnDistance = 110f;

	private List<MissionsController.MissionList> _missionsList = new List<MissionsController.MissionList> ( );

	void OnEnable () {
		if( missionBtnList.Count > 0) return;

		initMissionPage ( );
	}

	public void initMissionPage ( ) {
		reset ();
		getMissionList ( );
		genMissionBtn ( );
	}

	private void getMissionList ( ) {
		_missionsList.Clear ( );
		for (int i = 0; i < (int)MissionsController.MissionList.NONE; i++) {
			_missionsList.Add( (MissionsController.MissionList)i );
		}
	}

	private void genMissionBtn ( ) {
		for (int i = 0; i < _missionsList.Count; i++) {
			missionBtnList.Add ( (GameObject)Instantiate ( go_MissionBtn ) );
			missionBtnList[i].transform.parent = scrollPageTrans;
			missionBtnList[i].transform.localScale = Vector3.one;
			// Buttons are placed btnDistance apart, going down; with 110, the fourth button (i =
			// 3) sits at y = -330 in the scroll page's local space.
			missionBtnList[i].transform.localPosition= new Vector3(0, - ( i * btnDistance ), 0);
			
			Mission miss = missionBtnList[i].GetComponent<Mission>();
			miss.init( _missionsList[i] );

			UIDragCamera dc = missionBtnList[i].GetComponent<UIDragCamera>();
			dc.draggableCamera = uiDragCam;
		}
	}

	private void reset () {
		if (missionBtnList.Count <= 0) return;

		// Walks backward so RemoveAt never shifts an index that is still to be visited.
		for(int i = missionBtnList.Count -1; i >=0; i--){
			Destroy ( missionBtnList[i] );

			missionBtnList.RemoveAt(i);
		}
	}
}
