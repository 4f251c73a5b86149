/*
 * The id of an object held on the native side. Bridge wrappers keep it and send it as the first
 * argument of every bridge call that acts on their object.
 */
namespace Evsarix.Bridge
{
    public class ObjectId
    {
        private int value;

        public ObjectId(int value)
        {
            this.value = value;
        }

        public int Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
