/*
 * Holds the label, picture and background references of one leaderboard row, which
 * FacebookRankingController fills in.
 */
using UnityEngine;

public class FacebookBtnInfo : MonoBehaviour {

	public UILabel uiLabel_UserName;
	public UILabel uiLabel_Score;
	public UILabel uiLabel_Rank;
	public UITexture uiTexture_UserPic;
	public UISlicedSprite uiss_BackGround;
}
