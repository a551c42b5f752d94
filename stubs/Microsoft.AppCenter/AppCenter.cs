// Stand-in for Microsoft.AppCenter, .Crashes and .Analytics (not served by any registry here): the
// SDK's set-up, and what the app reports to the crash and analytics service, are written to the log
// (standard error) instead.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
            => AppCenterLog.Write($"error {exception.GetType().Name}: {exception.Message}", properties);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
            => AppCenterLog.Write($"event {name}", properties);
    }
}

namespace Microsoft.AppCenter
{
    /// <summary>The SDK's set-up: the app's secret, then the services started with it.</summary>
    public static class AppCenter
    {
        private static string _appSecret;

        public static void Configure(string appSecret) => _appSecret = appSecret;

        public static void Start(params Type[] services)
            => AppCenterLog.Write($"started {string.Join(", ", services.Select(s => s.Name))} for app {_appSecret ?? "(not configured)"}", null);
    }

    internal static class AppCenterLog
    {
        internal static void Write(string text, IDictionary<string, string> properties)
        {
            var details = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.Error.WriteLine($"[AppCenter] {text}{details}");
        }
    }
}
