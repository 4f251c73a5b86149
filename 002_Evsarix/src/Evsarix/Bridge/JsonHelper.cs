/*
 * Converts between bridge JSON and managed values. A native object travels as
 * {"objectId":n,"nativeClass":"..."} and becomes the managed type whose BridgeObjectInfo names that
 * class, if it fits the type asked for, else the type asked for. Enums travel as numbers, lists as
 * arrays, maps and plain values as JSON objects, and JsonObject keeps its JSON text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace Evsarix.Bridge
{
    public static class JsonHelper
    {
        /// <summary>
        /// Public and non-public instance constructors are both searched, since bridge wrappers
        /// declare protected ObjectId constructors.
        /// </summary>
        private const BindingFlags ConstructorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// IncludeFields makes plain classes carry their public fields, not only their properties.
        /// </summary>
        private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// This cache maps native class names to managed types. NativeType fills it on first use.
        /// </summary>
        private static Dictionary<string, Type> nativeTypes;

        public static T Deserialize<T>(string json)
        {
            // Null or empty JSON, which is what JniHelper gives off Android, yields default(T):
            // null for references, zero or false for value types.
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            using (var document = JsonDocument.Parse(json))
            {
                var value = FromJson(typeof(T), document.RootElement);
                // FromJson returns null for JSON null. Mapping it to default(T) keeps a value type
                // from failing on unboxing.
                return value == null ? default(T) : (T) value;
            }
        }

        public static string Serialize(object value)
        {
            if (value == null)
            {
                return "null";
            }
            var bridgeObject = value as BridgeObject;
            if (bridgeObject != null)
            {
                // Only the id is written, without nativeClass; an object with id 7 becomes
                // {"objectId":7}.
                return "{\"objectId\":" + bridgeObject.GetObjectId().Value + "}";
            }
            if (value is JsonObject)
            {
                // ToString is used as the JsonObject's JSON text.
                return value.ToString();
            }
            return JsonSerializer.Serialize(value, value.GetType(), options);
        }

        private static object FromJson(Type type, JsonElement json)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (type.IsEnum)
            {
                // Enums are read as integers, so 0 becomes BannerAdSize.Size320x50. A string value
                // throws in GetInt32.
                return Enum.ToObject(type, json.GetInt32());
            }
            if (type == typeof(JsonObject))
            {
                return new JsonObject(json.GetRawText());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList) Activator.CreateInstance(type);
                foreach (var item in json.EnumerateArray())
                {
                    // Each element is converted recursively with the list's element type, so lists
                    // of bridge objects or nested lists work.
                    list.Add(FromJson(type.GetGenericArguments()[0], item));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var map = (IDictionary) Activator.CreateInstance(type);
                foreach (var item in json.EnumerateObject())
                {
                    // Keys are the JSON property names as strings. Values are converted
                    // recursively with the map's value type.
                    map.Add(item.Name, FromJson(type.GetGenericArguments()[1], item.Value));
                }
                return map;
            }
            // A bridge type is recognised by having an ObjectId constructor, not by deriving from
            // BridgeObject.
            if (IsBridgeType(type))
            {
                JsonElement nativeClass;
                if (json.TryGetProperty("nativeClass", out nativeClass))
                {
                    // Asking for BridgeObject with nativeClass "evsarix.android.appstate.AppState"
                    // builds an AppState.
                    type = NativeType(nativeClass.GetString(), type);
                }
                // objectId is required here. GetProperty throws when it is missing.
                var objectId = new ObjectId(json.GetProperty("objectId").GetInt32());
                return Activator.CreateInstance(type, ConstructorFlags, null, new object[] { objectId }, null);
            }
            // Other types go to System.Text.Json with the same options.
            return JsonSerializer.Deserialize(json.GetRawText(), type, options);
        }

        private static bool IsBridgeType(Type type)
        {
            // This looks for an instance constructor taking exactly one ObjectId, public or not.
            return type.GetConstructor(ConstructorFlags, null, new Type[] { typeof(ObjectId) }, null) != null;
        }

        private static Type NativeType(string nativeClass, Type requested)
        {
            if (nativeTypes == null)
            {
                nativeTypes = new Dictionary<string, Type>();
                foreach (var type in typeof(JsonHelper).Assembly.GetTypes())
                {
                    // Only this assembly's types are scanned. With inherit false, a subclass
                    // without its own attribute is not mapped.
                    var info = type.GetCustomAttribute<BridgeObjectInfoAttribute>(false);
                    if (info != null && info.NativeClass != null)
                    {
                        // If two types name the same native class, the one scanned last wins.
                        nativeTypes[info.NativeClass] = type;
                    }
                }
            }
            Type found;
            // The found type is used only if it fits the requested type and can be constructed.
            // Otherwise, as for an unknown class name, the requested type is built.
            if (nativeClass != null && nativeTypes.TryGetValue(nativeClass, out found) && requested.IsAssignableFrom(found) && IsBridgeType(found))
            {
                return found;
            }
            return requested;
        }
    }
}
