/*
 * Sets up the news module for one test the way the example does, over a fresh temporary folder.
 * The constructor closes any popup still open, clears the stored NewsMessageDate setting, sets the
 * culture and writes news.js, then builds the service, the button view model and the button.
 * Popups, LocalSettings and the localization manager are shared by the whole process, which is why
 * the assembly attribute turns off parallel test runs. OpenPage and Html read the single open
 * popup, while NewsFile and Item build news.js text. Dispose deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Stubs;
using Torrarex.Win10.Core.Audio;
using Torrarex.Win10.Core.Errors;
using Torrarex.Win10.Core.Localization;
using Torrarex.Win10.Core.Popup;
using Torrarex.Win10.News.Controls;
using Torrarex.Win10.News.Services;
using Torrarex.Win10.News.ViewModel;
using Windows.Storage;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torrarex.Win10.News.Tests
{
    /// <summary>
    /// The game's part, as the example does it: the news module on a folder holding news.js.
    /// </summary>
    internal sealed class NewsGame : IDisposable
    {
        /// <summary>
        /// Each game gets its own directory, and Dispose removes it with everything in it.
        /// </summary>
        public readonly string Folder = Directory.CreateTempSubdirectory().FullName;
        public readonly AudioManager AudioManager = new AudioManager();
        public readonly NewsModuleService Service;
        public readonly NewsButtonViewModel ButtonModel;
        public readonly NewsButtonControl Button;

        public NewsGame(string newsJs, string culture = "en-US")
        {
            // Leftover popups from an earlier test would otherwise be seen by OpenPage, whose
            // SingleOrDefault throws when more than one is open.
            foreach (var popup in VisualTreeHelper.GetOpenPopups(Window.Current))
                popup.IsOpen = false;
            // Clears what an earlier game may have left in the process-wide LocalSettings.
            ApplicationData.Current.LocalSettings.Values.Remove("NewsMessageDate");
            CoreLocalizationManager.Instance.CurrentCulture = new CultureInfo(culture);
            WriteNews(newsJs);
            Service = new NewsModuleService(new FolderGlobalStorage(Folder), new CoreExceptionHelper(), new PopupService(), AudioManager, CoreLocalizationManager.Instance)
            {
                GameName = "Solitaire"
            };
            ButtonModel = new NewsButtonViewModel(Service, AudioManager);
            Button = new NewsButtonControl { DataContext = ButtonModel };
        }

        /// <summary>
        /// Null when no popup is open; throws when more than one is.
        /// </summary>
        public NewsPageControl OpenPage => (NewsPageControl)VisualTreeHelper.GetOpenPopups(Window.Current).SingleOrDefault()?.Child;

        /// <summary>
        /// Throws when no page is open.
        /// </summary>
        public string Html => ((WebView)OpenPage.FindName("NewsWebView")).DocumentContent;

        public void WriteNews(string newsJs)
        {
            // Null writes nothing, so FolderGlobalStorage returns null for news.js and the loader
            // reports "news.js of group 101 was not found".
            if (newsJs != null)
                File.WriteAllText(Path.Combine(Folder, "news.js"), newsJs);
        }

        public static string NewsFile(params string[] items)
        {
            // For example, NewsFile(Item("Hello")) gives {"News":[ followed by that one item
            // object and ]}.
            return "{\"News\":[" + string.Join(",", items) + "]}";
        }

        /// <summary>
        /// Values are inserted as given, with no JSON escaping. The defaults give an English US
        /// item with MessageId 1 whose expiry lies far ahead; Item("Bonjour", "fr", "fr") gives
        /// Language fr and Region fr.
        /// </summary>
        public static string Item(string message, string language = "en", string region = "us", string expirationDate = "1/31/2099", string messageId = "1")
        {
            return "{\"MessageId\":\"" + messageId + "\",\"MessageDate\":\"12/1/2026\",\"MessageBlock\":\"" + message + "\",\"Location\":{\"Language\":\""
                   + language + "\",\"Region\":\"" + region + "\"},\"ExpirationDate\":\"" + expirationDate + "\"}";
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
