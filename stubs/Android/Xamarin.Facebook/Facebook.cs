// Stand-in for Xamarin.Facebook (sign-in is not rebuilt): the callback manager the activity hands
// its results to. Nothing here signs in, so no callback waits for a result.
using Android.Content;

namespace Xamarin.Facebook
{
    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        private sealed class CallbackManager : ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }
}
