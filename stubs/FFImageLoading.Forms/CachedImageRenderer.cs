// Stand-in for FFImageLoading.Forms.Platform (the Android renderer of FFImageLoading.Forms, not
// served by any registry here): Init readies the renderer that draws CachedImage; nothing is drawn
// here, so there is nothing to ready.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
