/*
 * The result of an app state save, upload, load or get.
 */
namespace CYNEVEL
{
	public enum AppStateStatusType
	{
		Complete,
		Failed
	}
}
