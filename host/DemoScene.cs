using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace EvsarixHost
{
	// The SDK demo screen (EvsarixUnityDemo), started with `--scene EvsarixDemo`: its OnGUI buttons
	// are clicked by their label (`click AppState/Restore` for a label that two sections share), and
	// the text box it draws shows on the screen as the label "EvsarixUnityDemo/Box".
	public static class DemoScene
	{
		public static void Build()
		{
			var kit = new SceneKit();
			kit.Root(StandIns.EvsarixA.PlatformA.GameObjectName).AddComponent<EvsarixGameObject>();
			GameObject demo = kit.Root("EvsarixUnityDemo");
			demo.AddComponent<EvsarixUnityDemo>();
			demo.AddComponent<DemoBox>().label = SceneKit.Label(demo, "Box");
			kit.Activate();
		}
	}

	// What GUILayout.Box draws on the demo screen: the demo's text, its colour tags rendered away.
	public class DemoBox : MonoBehaviour
	{
		static readonly FieldInfo text = typeof(EvsarixUnityDemo).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance);

		public UILabel label;

		void LateUpdate()
		{
			label.text = Regex.Replace((string)text.GetValue(GetComponent<EvsarixUnityDemo>()), "</?color[^>]*>", "");
		}
	}
}
