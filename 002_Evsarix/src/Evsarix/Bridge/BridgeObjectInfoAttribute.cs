/*
 * Names the native class a bridge type wraps. JsonHelper reads it to build the most derived
 * managed type for an object whose JSON carries that native class name.
 */
using System;

namespace Evsarix.Bridge
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class BridgeObjectInfoAttribute : Attribute
    {
        public string NativeClass { get; set; }
    }
}
