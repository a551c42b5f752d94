// Stand-in for AuditApp (AuditApp.Common, AuditApp.Android), which prompts the user for feedback and
// hands on the answer. The device has no user: once Run has shown the prompt on an activity, the host
// or a test answers through Respond.
using System;
using Android.App;
using AuditApp.Common;

namespace AuditApp.Common
{
    public class UserRespondedEventArgs : EventArgs
    {
        public UserRespondedEventArgs(string userResponse)
        {
            UserResponse = userResponse;
        }

        public string UserResponse { get; }
    }

    public abstract class InterceptAuditBase
    {
        private Activity _activity;

        public event EventHandler<UserRespondedEventArgs> UserResponded;

        public void Run(Activity activity) => _activity = activity;

        /// <summary>The user's answer to the prompt; nothing is asked before Run.</summary>
        public void Respond(string userResponse)
        {
            if (_activity != null)
            {
                UserResponded?.Invoke(this, new UserRespondedEventArgs(userResponse));
            }
        }
    }
}

namespace AuditApp.Android
{
    public sealed class AndroidInterceptAudit : InterceptAuditBase
    {
        public static AndroidInterceptAudit Instance { get; } = new AndroidInterceptAudit();
    }
}
