// Stand-in for Xamarin.GooglePlayServices.Tasks (Android.Gms.Tasks and Android.Gms.Extensions): the
// Play services task a call returns, and the awaiter that lets C# await it for its result.
using System.Runtime.CompilerServices;

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> work)
        {
            Work = work;
        }

        internal System.Threading.Tasks.Task<Java.Lang.Object> Work { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) => task.Work.GetAwaiter();
    }
}
