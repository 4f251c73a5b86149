/*
 * Static entry points for registering and unregistering callbacks, each forwarding item by item to
 * the single shared CallbackCenter instance.
 */
using Evsarix;
using Evsarix.Bridge;
using System;

public static class Callbacks {
    
    /// <summary>Add a callback instance to Evsarix.</summary>
    public static void add(params ICallback[] callbacks) {
        foreach (var callback in callbacks) {
            Singleton<CallbackCenter>.Instance.AddCallback(callback);
        }
    }

    /// <summary>Remove a callback instance from Evsarix.</summary>
    public static void remove(params ICallback[] callbacks) {
        foreach (var callback in callbacks) {
            Singleton<CallbackCenter>.Instance.RemoveCallback(callback);
        }
    }

    /// <summary>Add a callback instance to Evsarix. If there are existing callback instances
    /// of the same type, it will be removed.
    /// </summary>
    public static void set(params ICallback[] callbacks) {
        // All interfaces of all arguments are cleared before anything is added, so two arguments
        // that share an interface both stay registered. Adding inside this loop would let the
        // second argument remove the first.
        foreach (var callback in callbacks) {
            var interfaces = CallbackCenter.GetCallbackInterfaces(callback);
            foreach (var interfaceType in interfaces) {
                // This binds to the remove overload that takes types, which clears every callback
                // registered for that interface.
                remove(interfaceType);
            }
        }
        add(callbacks);
    }

    /// <summary>Remove all callback instances in Evsarix, of the given types.</summary>
    public static void remove(params Type[] callbackTypes) {
        foreach (var type in callbackTypes) {
            Singleton<CallbackCenter>.Instance.RemoveCallbacks(type);
        }
    }

}
