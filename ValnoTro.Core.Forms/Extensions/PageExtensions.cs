/*
 * Shows a UserMessage's title and text as an alert on the page and completes once the alert is
 * dismissed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using ValnoTro.Core.Standard.Models;

namespace ValnoTro.Core.Forms.Extensions
{
    public static class PageExtensions
    {
        public static async Task<bool> ShowMessageAsync(this Page page, UserMessage message)
        {
            var userInput = new List<string> { "Ok" };

            // With two entries, the second becomes a cancel button and the result is the user's
            // choice; with one entry the result is true.
            if (userInput.Count > 1)
            {
                return await page.DisplayAlert(message.Title, message.Message, userInput[0], userInput[1]);
            }

            await page.DisplayAlert(message.Title, message.Message, userInput[0]);

            return true;
        }
    }
}
