/*
 * Builds one mission button per MissionList value under the scroll panel, stacking them 110 units
 * apart from y = 100 (100, -10, -120, ...). Each Mission component is initialised with the value
 * at its index.
 */
using UnityEngine;
using CYNEVEL;
public class MissionDisplay : MonoBehaviour {
	
	public GameObject missionButtonPrefab;
    public UIPanel scrollPanel;
	
	void Start () {
        System.Array missions = System.Enum.GetValues(typeof(MissionsController.MissionList));
        Vector3 pos = new Vector3(1080, 100, 0);
        for(int i=0;i<missions.Length; i++){
            GameObject obj = (GameObject) Instantiate(missionButtonPrefab);
            obj.transform.position = pos;
            obj.transform.parent = scrollPanel.transform;
            Mission mission = (Mission)obj.transform.GetComponent(typeof(Mission));
            if (mission != null) {
                mission.init((MissionsController.MissionList)i);
            }
            pos.y -= 110;
        }
	}
	
	void Update () {}
}
