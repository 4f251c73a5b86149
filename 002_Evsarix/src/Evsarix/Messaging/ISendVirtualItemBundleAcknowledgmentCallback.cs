/*
 * Told the acknowledgment sent for a received message and its copy in the outbox, or the error.
 */
namespace Evsarix.Messaging
{
    public interface ISendVirtualItemBundleAcknowledgmentCallback : ICallback
    {
        void onSendVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment, VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, EvsarixException exception);
    }
}
