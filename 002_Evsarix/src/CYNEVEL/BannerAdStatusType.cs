/*
 * The banner ad states EvsarixManager passes on: inited, loaded (shown), dismissed, failed.
 */
namespace CYNEVEL
{
	public enum BannerAdStatusType
	{
		Init,
		Load,
		Dismiss,
		Fail
	}
}
