/*
 * A width and height in pixels, as the native side sends them.
 */
namespace Evsarix.Impl.Ui
{
    public class Dimension
    {
        public int width;
        public int height;
    }
}
