/*
 * Settings for one app build, marked Serializable so Unity can store a set of them in
 * AppConfigController's appConfigs array. Each config is found by its bundleID.
 */
using System;
using UnityEngine;

[Serializable]
public class AppConfig
{
	/// <summary>
	/// Key used by AppConfigController to index configs; it must be unique across appConfigs,
	/// because Dictionary.Add throws on a duplicate key.
	/// </summary>
	public  string bundleID;
	public string version;
	public string evsarixAppKey;
	public Platform platform;
	public string productSKUPrefix;
	public string privacyPolicyLink;
	
	public string facebookID;
	public string facebookNamespace;
	public string facebookSecret;
	public string facebookPageLink;
	public string facebookPostName;
	public string facebookPostLinkToImage;
	public string facebookPostPicPath;

	public string itunesID;
	public string itunesURL;

	public string reviewURL;

	public string appTitleID;
	public string premiumPointNameID;
	public string reviewAppTitle;
	public string reviewAppDesc;
	
	public string quitAppTitle;
	public string quitAppDesc1;
	public string quitAppDesc2;
	public string quitAppConfirmText;
	public string quitAppCancelText;
	
	public string googleGameServicesID;
}
