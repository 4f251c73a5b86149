// Stands in for the SimpleJSON plug-in: the code only imports its namespace, which needs one type to exist
namespace SimpleJSON
{
	internal static class Namespace
	{
	}
}
