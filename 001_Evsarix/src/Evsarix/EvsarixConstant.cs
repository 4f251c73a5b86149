/*
 * Holds the Java class name of the native object manager, used both to look up native objects and
 * to release them.
 */
namespace Evsarix
{
	public class EvsarixConstant
	{
		public const string AndroidObjectManagerClassName = "evsarix.unity.androidbridge.core.ObjectManager";
		public EvsarixConstant ()
		{
		}
	}
}
