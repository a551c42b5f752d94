// The start: what Android does to start the app, and no more. It starts the app's process (see
// AppProcess.cs), then, while the main thread runs, prints the pages on screen (the main page with
// its tabs, and the modals over it) each time a page appears; the Forms platform stand-in prints the
// alerts. The API stand-in must run at VALNOTRO_API_URL. Stop it with Ctrl+C.
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace ValnoTro.Host
{
    public static class Program
    {
        private static string _printed;
        private static bool _printPending;

        public static void Main()
        {
            AppProcess.Start();
            AppProcess.OnMainThread(() =>
            {
                Print();
                Application.Current.PageAppearing += (sender, page) =>
                {
                    if (!_printPending)
                    {
                        _printPending = true;
                        Device.BeginInvokeOnMainThread(Print);
                    }
                };
            });
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Print()
        {
            _printPending = false;
            var mainPage = Application.Current.MainPage;
            if (mainPage == null)
            {
                return;
            }

            var screen = string.Join(Environment.NewLine, new[] { mainPage }.Concat(mainPage.Navigation.ModalStack)
                .Select((page, i) => $"[page] {(i == 0 ? "" : "modal ")}{Describe(page)}"));
            if (screen != _printed)
            {
                _printed = screen;
                Console.WriteLine(screen);
            }
        }

        /// <summary>The page a navigation page shows; a tabbed page with its tabs, the selected one in brackets.</summary>
        private static string Describe(Page page) => page switch
        {
            NavigationPage navigationPage => Describe(navigationPage.CurrentPage),
            TabbedPage tabbedPage => $"{page.GetType().Name}, tabs: "
                + string.Join(" | ", tabbedPage.Children.Select(tab => tab == tabbedPage.CurrentPage ? $"[{tab.Title}]" : tab.Title)),
            _ => page.GetType().Name
        };
    }
}
