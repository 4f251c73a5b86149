using UnityEngine;

namespace EvsarixHost
{
	// The SDK B test screen (EvsarixTestController), started with `--scene EvsarixTest`: its uGUI buttons,
	// named after the method each one calls (ShowBannerAd, ShowTakeOverBannerAd, CheckTakeOverAvailability,
	// SaveAppStateData, LoadAppStateData, GetAppStateData, GetPushNotificationRegistrationId, GetInstallationId,
	// ShowCustomerSupport, ShowMoreApps), the input field "AppStateInput" (`type AppStateInput TEXT`) and the
	// status text "StatusText", shown by `screen`.
	public static class EvsarixTestScene
	{
		public const string Name = "EvsarixTest";

		static readonly string[] Buttons = {
			"ShowBannerAd", "ShowTakeOverBannerAd", "CheckTakeOverAvailability", "SaveAppStateData", "LoadAppStateData",
			"GetAppStateData", "GetPushNotificationRegistrationId", "GetInstallationId", "ShowCustomerSupport", "ShowMoreApps"
		};

		public static void Build()
		{
			var kit = new SceneKit();
			GameObject canvas = kit.Root("Canvas");
			GameObject status = SceneKit.Child(canvas, "StatusText");
			var statusText = status.AddComponent<UnityEngine.UI.Text>();
			status.AddComponent<UILabel>();
			GameObject input = SceneKit.Child(canvas, "AppStateInput");
			var inputField = input.AddComponent<UnityEngine.UI.InputField>();
			input.AddComponent<UIInput>();
			input.AddComponent<UguiShown>();
			status.AddComponent<UguiShown>();
			var controller = kit.Root("EvsarixTestController").AddComponent<EvsarixTestController>();
			SceneKit.Set(controller, "statusText", statusText, "appStateInputField", inputField);
			foreach (string method in Buttons) {
				GameObject button = SceneKit.Child(canvas, method);
				SceneKit.Set(button.AddComponent<UguiButton>(), "target", controller.gameObject, "method", method);
			}
			kit.Activate();
		}
	}

	// A uGUI Button whose onClick the inspector points at a method of the target.
	public class UguiButton : MonoBehaviour
	{
		public GameObject target;
		public string method;

		void OnClick()
		{
			target.SendMessage(method);
		}
	}

	// Shows a uGUI Text through the UILabel beside it, and takes what is typed into the UIInput beside a uGUI InputField.
	public class UguiShown : MonoBehaviour
	{
		void OnSubmit()
		{
			GetComponent<UnityEngine.UI.InputField>().text = GetComponent<UIInput>().text;
		}

		void LateUpdate()
		{
			var text = GetComponent<UnityEngine.UI.Text>();
			if (text != null)
				GetComponent<UILabel>().text = text.text;
		}
	}
}
