using Android.App;

namespace ValnoTro.Droid
{
    /// <summary>
    /// The workaround for Android issue 5497: in a full-screen window the keyboard covers the entries
    /// instead of shrinking the content. The host stand-in has no window, layout or keyboard, so there
    /// is nothing to resize.
    /// </summary>
    public static class AndroidBug5497WorkaroundForXamarinAndroid
    {
        public static void assistActivity(Activity activity)
        {
        }
    }
}
