/*
 * The takeover ad states EvsarixManager passes on, from request start to request end.
 */
namespace CYNEVEL
{
	public enum TakeOverAdStatusType
	{
		Start,
		Load,
		Dismiss,
		Fail,
		End
	}
}
