using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.OS;
using AuditApp.Android;
using AuditApp.Common;
using MvvmCross.IoC;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using ValnoTro.Droid;
using ValnoTro.Host;
using ValnoTro.Tests.Api;
using Xamarin.Forms;
using Xunit;

namespace ValnoTro.Tests.Droid
{
    /// <summary>
    /// The app booted as the Host boots it (AppProcess.Start), against a fresh API stand-in on a free
    /// port, with fresh settings and device folders (a new install); signed in as a seeded member when
    /// one is given, as a session stored by an earlier run of this build. Before each boot the static
    /// state a device would lose with the old process is reset: MainActivity's token and application,
    /// the feedback prompt's handlers, Essentials' current activity, Firebase's default app, the
    /// container and Application.Current; then the old pages are collected, so that they drop out of
    /// MessagingCenter. Use it in the App collection, one boot at a time.
    /// </summary>
    public sealed class BootedApp : IDisposable
    {
        private BootedApp(ApiFixture api, AppProcess process)
        {
            Api = api;
            Process = process;
        }

        public ApiFixture Api { get; }

        public AppProcess Process { get; }

        public MainActivity Activity => (MainActivity)Xamarin.Essentials.Platform.CurrentActivity;

        public NavigationPage MainPage => (NavigationPage)Xamarin.Forms.Application.Current.MainPage;

        public RootPage RootPage => (RootPage)MainPage.RootPage;

        /// <summary>The page on screen: the top modal's, or else the main page's, down through navigation and tabbed pages.</summary>
        public Page TopPage
        {
            get
            {
                Page page = MainPage.Navigation.ModalStack.LastOrDefault() ?? MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                {
                    page = container.CurrentPage;
                }

                return page;
            }
        }

        /// <summary>The app's files on the device (VALNOTRO_DEVICE_DIR).</summary>
        public string DeviceFolder => Environment.GetEnvironmentVariable("VALNOTRO_DEVICE_DIR");

        /// <summary>Boots the app and waits until the root shows its tabs, and the login when signed out, and the member is reloaded.</summary>
        public static BootedApp Start(int? member = null)
        {
            ResetProcessState();
            var api = new ApiFixture();
            Environment.SetEnvironmentVariable("VALNOTRO_DEVICE_DIR", Path.Combine(SettingsStorage.Folder, "device"));
            SettingsStorage.ResetForBuild();
            if (member != null)
            {
                api.SignInAsync(member).GetAwaiter().GetResult();
            }

            var app = new BootedApp(api, AppProcess.Start());
            app.WaitUntil(
                () => app.RootPage.Children.Any() && (member != null || app.TopPage is LoginPage) && !app.RootPage.ViewModel.IsBusy,
                "the root page's tabs, the login when signed out, and the member reloaded");
            return app;
        }

        public void OnMain(Action action) => AppProcess.OnMainThread(action);

        public T OnMain<T>(Func<T> func) => AppProcess.OnMainThread(func);

        /// <summary>Waits until the condition, checked on the main thread, holds; then lets the screen catch up.</summary>
        public void WaitUntil(Func<bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            Exception last = null;
            while (!OnMain(() =>
            {
                try
                {
                    return condition();
                }
                catch (Exception e)
                {
                    last = e;
                    return false;
                }
            }))
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                {
                    Assert.Fail($"Timed out waiting for {what}. {last}");
                }

                Thread.Sleep(20);
            }

            OnMain(() => { });
        }

        /// <summary>Signed out, no tab's view model asked the API for anything: none is busy, none shows a message.</summary>
        public void AssertTabsLoadedNothing()
        {
            var tabs = OnMain(() => RootPage.Children.Select(tab => (BaseViewModel)((tab as NavigationPage)?.RootPage ?? tab).BindingContext).ToList());
            WaitUntil(() => tabs.All(tab => !tab.IsBusy), "the tabs idle");
            Assert.All(tabs, tab => Assert.Null(tab.Message));
        }

        /// <summary>The element and its logical descendants.</summary>
        public static IEnumerable<Element> Within(Element element)
            => ((IElementController)element).LogicalChildren.SelectMany(Within).Prepend(element);

        /// <summary>The user leaves for another app and comes back: MainActivity pauses, then resumes.</summary>
        public void LeaveAndReturn()
            => OnMain(() => Process.Application.StartActivity(new Android.Content.Intent(Process.Application, typeof(ElsewhereActivity))));

        public void Dispose() => Api.Dispose();

        private static void ResetProcessState()
        {
            MainActivity.Token = null;
            MainActivity.AndroidApplication = null;
            typeof(InterceptAuditBase).GetField(nameof(InterceptAuditBase.UserResponded), BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(AndroidInterceptAudit.Instance, null);
            typeof(Xamarin.Essentials.Platform).GetProperty(nameof(Xamarin.Essentials.Platform.CurrentActivity)).SetValue(null, null);
            typeof(Firebase.FirebaseApp).GetField("_default", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            AppProcess.OnMainThread(() =>
            {
                MvxIoCContainer.Initialize();
                Xamarin.Forms.Application.Current = null;
            });
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>Another app's screen: it goes away at once, and the one under it resumes.</summary>
        private sealed class ElsewhereActivity : Android.App.Activity
        {
            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                Finish();
            }
        }
    }
}
