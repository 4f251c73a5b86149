// Stands in for Unity's RenderSettings (the fog colour the game reads and sets).
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	}
}
