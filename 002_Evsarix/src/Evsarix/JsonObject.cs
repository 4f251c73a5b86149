/*
 * A JSON object handed over by the native side (a push notification's data, an event's cargo),
 * kept as its JSON text.
 */
namespace Evsarix
{
    public class JsonObject
    {
        private string json;

        public JsonObject(string json)
        {
            this.json = json;
        }

        public override string ToString()
        {
            return json;
        }
    }
}
