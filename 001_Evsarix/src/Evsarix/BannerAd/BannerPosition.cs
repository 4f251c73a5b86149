/*
 * The two placements a banner can take: TOP or BOTTOM.
 */
namespace Evsarix.BannerAd
{
	public enum BannerPosition {
		TOP,
		BOTTOM,
	}
}
