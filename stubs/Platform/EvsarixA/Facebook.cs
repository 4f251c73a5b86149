// Stands in for the Evsarix SDK A's Facebook bridge (facebook.FacebookBridge): a local player of this machine, and the Graph calls it can answer itself
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// Login signs in the local player (id: a hash of this machine, name: the user's login name).
	/// The api answers GET /me, POST .../scores (the score param) and GET .../scores from the
	/// scores posted to it (the player's own kept in DATA/facebook.txt, so it outlasts the game's
	/// restarts, as the service's does); any other call fails. Dialogs complete with their params; photo
	/// uploads of an existing file answer a new photo id. Hooks: LoginAnswer makes the next logins
	/// cancelled or failed; AddFriend adds a friend's score to the scores answered.
	/// </summary>
	public class FacebookBridge
	{
		const string SessionProxy = PlatformA.Bridge + "facebook.FacebookSessionCallbackProxy";
		const string DialogProxy = PlatformA.Bridge + "facebook.FacebookDialogCallbackProxy";
		const string ApiProxy = PlatformA.Bridge + "facebook.FacebookApiCallbackProxy";

		readonly string playerId = PlatformA.MachineId("facebook");
		readonly string playerName = Environment.UserName;
		readonly Dictionary<string, int> scores = new Dictionary<string, int>();
		readonly Dictionary<string, string> friends = new Dictionary<string, string>();
		bool loggedIn;

		// What a login answers: null signs in, "cancel" is the player cancelling, anything else fails with that message.
		public static string LoginAnswer;

		// A friend who plays the game with that score.
		public static void AddFriend(string id, string name, int score)
		{
			PlatformA.Facebook.friends[id] = name;
			PlatformA.Facebook.scores[id] = score;
		}
		int photos;

		internal void Reset()
		{
			scores.Clear();
			friends.Clear();
			LoginAnswer = null;
			loggedIn = false;
			photos = 0;
		}

		public bool isLoggedIn()
		{
			return loggedIn;
		}

		public void loginForRead()
		{
			if (LoginAnswer == "cancel") {
				PlatformA.Log("facebook: login cancelled");
				PlatformA.Callback(SessionProxy, "onFacebookCancelLogin", new Hashtable());
				return;
			}
			if (LoginAnswer != null) {
				PlatformA.Log("facebook: login failed: " + LoginAnswer);
				PlatformA.Callback(SessionProxy, "onFacebookSessionFail", new Hashtable { { "exception", LoginAnswer } });
				return;
			}
			loggedIn = true;
			PlatformA.Log("facebook: " + playerName + " (" + playerId + ") logged in");
			PlatformA.Callback(SessionProxy, "onFacebookLogin", new Hashtable());
		}

		public void logout()
		{
			loggedIn = false;
			PlatformA.Log("facebook: logged out");
			PlatformA.Callback(SessionProxy, "onFacebookLogout", new Hashtable());
		}

		public void showDialog(string action, string paramsJson, string cargoJson)
		{
			Hashtable value = PlatformA.Table(paramsJson);
			value["action"] = action;
			PlatformA.Log("facebook dialog " + action + " completed");
			PlatformA.Callback(DialogProxy, "onFacebookDialogDialogResponse", new Hashtable { { "value", value }, { "cargo", PlatformA.Table(cargoJson) } });
		}

		public void executeApi(string path, string paramsJson, string permissionsJson, string httpMethod, string cargoJson)
		{
			Hashtable parameters = PlatformA.Table(paramsJson);
			Hashtable cargo = PlatformA.Table(cargoJson);
			PlatformA.Log("facebook api " + httpMethod + " " + path + " " + paramsJson);
			if (!loggedIn) {
				Fail("not logged in", cargo);
				return;
			}
			string route = (path ?? "").TrimEnd('/');
			if (httpMethod == "GET" && route == "/me") {
				Respond(Player(), cargo);
			} else if (httpMethod == "POST" && route.EndsWith("/scores") && parameters["score"] is double) {
				scores[playerId] = (int)(double)parameters["score"];
				File.WriteAllText(ScoreFile(), scores[playerId].ToString());
				Respond(new Hashtable { { "success", true } }, cargo);
			} else if (httpMethod == "GET" && route.EndsWith("/scores")) {
				if (File.Exists(ScoreFile()))
					scores[playerId] = int.Parse(File.ReadAllText(ScoreFile()));
				var data = new ArrayList();
				foreach (KeyValuePair<string, int> score in scores)
					data.Add(new Hashtable { { "user", score.Key == playerId ? Player() : new Hashtable { { "id", score.Key }, { "name", friends[score.Key] } } }, { "score", score.Value } });
				Respond(new Hashtable { { "data", data } }, cargo);
			} else {
				Fail(httpMethod + " " + path + " is not answered on this machine", cargo);
			}
		}

		public void executeUploadPhotoApi(string filePath, string paramsJson, string cargoJson)
		{
			Hashtable cargo = PlatformA.Table(cargoJson);
			PlatformA.Log("facebook photo upload " + filePath);
			if (!loggedIn)
				Fail("not logged in", cargo);
			else if (!File.Exists(filePath))
				Fail("no file " + filePath, cargo);
			else
				Respond(new Hashtable { { "id", playerId + "_" + (++photos) } }, cargo);
		}

		static string ScoreFile()
		{
			return Path.Combine(HeadlessEngine.DataFolder, "facebook.txt");
		}

		Hashtable Player()
		{
			return new Hashtable { { "id", playerId }, { "name", playerName } };
		}

		static void Respond(Hashtable graphObject, Hashtable cargo)
		{
			PlatformA.Callback(ApiProxy, "onFacebookApiResponse", new Hashtable { { "graphObject", graphObject }, { "cargo", cargo } });
		}

		static void Fail(string message, Hashtable cargo)
		{
			PlatformA.Log("facebook api failed: " + message);
			PlatformA.Callback(ApiProxy, "onFacebookApiFail", new Hashtable { { "exception", message }, { "cargo", cargo } });
		}
	}
}
