/*
 * Marks the callback interfaces the native side answers through (and the classes implementing
 * them), as Callbacks.add and CallbackCenter expect.
 */
namespace Evsarix
{
    public interface ICallback
    {
    }
}
