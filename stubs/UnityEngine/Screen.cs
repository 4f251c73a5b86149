// Stands in for Unity's Screen: a fixed screen size the host may change.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static float dpi { get; set; } = 160f;
	}
}
