/*
 * Holds scene references for one referral-friend display, with no behaviour of its own.
 */
using UnityEngine;

public class ReferralFriendController : MonoBehaviour {
	public UILabel desc;
	public GameObject notif;
	public GameObject reward;

	public Transform noRewardNotifPos;
	public Transform hasRewardNotifPos;

	public UISprite uis_reward;
	public UILabel uis_num;

}
