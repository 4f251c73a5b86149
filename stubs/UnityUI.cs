// Stands in for Unity's uGUI (UnityEngine.UI): Text and InputField as text holders
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}

	public class InputField : MonoBehaviour
	{
		public string text { get; set; }
	}
}
