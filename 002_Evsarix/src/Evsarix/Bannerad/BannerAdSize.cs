/*
 * Banner sizes the native side can load; crosses the bridge as its int value.
 */
namespace Evsarix.Bannerad
{
    public enum BannerAdSize
    {
        Size320x50
    }
}
