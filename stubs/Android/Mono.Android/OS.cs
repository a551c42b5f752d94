// Stand-in for Android.OS and Android.Runtime of Mono.Android: the saved-state bundle, the device's
// maker, model and OS version, and the binding's JNI and enum markers.
using System;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public class Build
    {
        public static string Manufacturer => "Generic";

        public static string Model => "Android host stand-in";

        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Tiramisu = 33
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
