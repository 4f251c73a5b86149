/*
 * Told each virtual item bundle message that arrives; the native side acknowledges the message
 * once this returns.
 */
namespace Evsarix.Messaging
{
    public interface IReceiveVirtualItemBundleMessageCallback : ICallback
    {
        void onReceiveVirtualItemBundleMessage(VirtualItemBundleMessage message);
    }
}
