namespace Evsarix
{
	/// <summary>
	/// Marker of every callback the native side can call back; the interfaces that derive from it
	/// carry [EvsarixInterface] naming their native proxy and their Unity message handler.
	/// </summary>
	public interface IEvsarixCallback
	{
	}
}
