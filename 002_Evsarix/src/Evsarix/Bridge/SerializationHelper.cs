/*
 * Enums cross the bridge as their int values.
 */
using System;

namespace Evsarix.Bridge
{
    public static class SerializationHelper
    {
        public static T Deserialize<T>(int value)
        {
            return (T) Enum.ToObject(typeof(T), value);
        }

        public static int Serialize(Enum value)
        {
            return Convert.ToInt32(value);
        }
    }
}
