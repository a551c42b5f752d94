// Stand-in for ImageCircle.Forms.Plugin.Droid (the Android renderer of ImageCircle.Forms.Plugin, not
// served by any registry here): Init readies the renderer that draws CircleImage; nothing is drawn
// here, so there is nothing to ready.
namespace ImageCircle.Forms.Plugin.Droid
{
    public class ImageCircleRenderer
    {
        public static void Init()
        {
        }
    }
}
