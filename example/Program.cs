/*
 * Runs the news module against a local folder that holds news.js, the way a game would. It sets
 * the culture from the second argument (en-US when there is none) and builds the service from
 * folder storage, the exception helper, popup service, audio and the localization manager. It then
 * binds a news button to the service and hands the button's position to the service before Init.
 * After Init, closing the page (when one opened) and pressing the news button, it prints the popup
 * and button state. The page is looked up again among the current window's open popups each time,
 * not kept.
 */
using System;
using System.Globalization;
using System.Linq;
using Stubs;
using Torrarex.Win10.Core.Audio;
using Torrarex.Win10.Core.Errors;
using Torrarex.Win10.Core.Localization;
using Torrarex.Win10.Core.Popup;
using Torrarex.Win10.News.Controls;
using Torrarex.Win10.News.Services;
using Torrarex.Win10.News.ViewModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace Example
{
    /// <summary>
    /// Does the game's part: shows the news of a folder holding news.js, closes the page, clicks the news button.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The folder argument is required, since args[0] feeds the storage; without it only
            // the usage line is printed.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: dotnet run --project example -- <folder holding news.js> [culture]");
                return;
            }
            // Specific in LocalizationManagerBase turns a neutral culture into a specific one, so
            // "fr" becomes fr-FR, and an invariant culture becomes en-US.
            CoreLocalizationManager.Instance.CurrentCulture = new CultureInfo(args.Length > 1 ? args[1] : "en-US");
            var audioManager = new AudioManager();
            var newsService = new NewsModuleService(new FolderGlobalStorage(args[0]), new CoreExceptionHelper(), new PopupService(), audioManager, CoreLocalizationManager.Instance)
            {
                GameName = "Solitaire"
            };
            var buttonModel = new NewsButtonViewModel(newsService, audioManager);
            var button = new NewsButtonControl { DataContext = buttonModel };
            var buttonPosition = new Point(20, 20);
            // A button click shows the page at the same point that is given to InitFirstPosition
            // below.
            button.NewsButtonClick += (sender, e) => newsService.ShowPopUpFromPosition(buttonPosition);
            newsService.InitFirstPosition(buttonPosition);

            newsService.Init();
            Print("After Init()", buttonModel);

            // Only the first open popup is read; with none open, the null-conditional yields null
            // and the close step is skipped.
            var page = (NewsPageControl)VisualTreeHelper.GetOpenPopups(Window.Current).FirstOrDefault()?.Child;
            if (page != null)
            {
                // Invoking the peer raises the button's Click, which runs the page's
                // OnCloseButtonClick and raises its Closed event.
                new ButtonAutomationPeer((Button)page.FindName("CloseButton")).Invoke();
                Print("After the page's close button", buttonModel);
            }

            // Presses the button control's inner NewsButton through its automation peer, as a user
            // press would.
            new ButtonAutomationPeer((Button)button.FindName("NewsButton")).Invoke();
            Print("After a click on the news button", buttonModel);
        }

        /// <summary>
        /// Prints the page title, the web view's HTML and the button's ContentVisibility, looking
        /// up the open page afresh because the earlier steps change which popup is open.
        /// </summary>
        private static void Print(string step, NewsButtonViewModel buttonModel)
        {
            var page = (NewsPageControl)VisualTreeHelper.GetOpenPopups(Window.Current).FirstOrDefault()?.Child;
            Console.WriteLine("== " + step);
            Console.WriteLine("popup open:    " + (page != null));
            if (page != null)
            {
                Console.WriteLine("page title:    " + ((TextBlock)page.FindName("TitleText")).Text);
                Console.WriteLine("message HTML:  " + ((WebView)page.FindName("NewsWebView")).DocumentContent);
            }
            Console.WriteLine("news button:   " + buttonModel.ContentVisibility);
        }
    }
}
