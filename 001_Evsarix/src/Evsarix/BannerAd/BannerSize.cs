/*
 * Banner sizes; SMALL is the only one defined.
 */
namespace Evsarix.BannerAd
{
	public enum BannerSize {
		SMALL,
	}
}
