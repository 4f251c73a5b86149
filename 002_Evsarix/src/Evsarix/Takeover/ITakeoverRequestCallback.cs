/*
 * The bridge generation's takeover callback. Its natural name, Evsarix.Takeover.ITakeoverCallback,
 * is taken by the first generation's interface of the same namespace, so it is named apart.
 */
namespace Evsarix.Takeover
{
    public interface ITakeoverRequestCallback : ICallback
    {
        void onStartTakeoverRequest(TakeoverEvent takeoverEvent);
        void onLoadTakeover(TakeoverEvent takeoverEvent, TakeoverResponse takeoverResponse);
        void onDismissTakeover(TakeoverEvent takeoverEvent);
        void onFailTakeover(TakeoverEvent takeoverEvent, EvsarixException exception);
        void onEndTakeoverRequest(TakeoverEvent takeoverEvent);
    }
}
