// The callback interfaces import this namespace; it holds no public type.
namespace EvsarixUnity
{
	internal static class EvsarixUnityNamespace
	{
	}
}
