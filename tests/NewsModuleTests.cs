/*
 * Drives the news module end to end through NewsGame. Each test builds a game, calls Init or
 * presses buttons through automation peers, and then checks the open popup, the web view's HTML,
 * the service's flags and events, and the button's visibility. The cases cover choosing an item by
 * culture, news held back, a message already seen, load errors on the error page, reopening from
 * the button with sound and tooltip, positioning, closing, and Destroy followed by a new Init.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Torrarex.Win10.News.Convertor;
using Windows.Foundation;
using Windows.Media.Playback;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Xunit;
using static Torrarex.Win10.News.Tests.NewsGame;

namespace Torrarex.Win10.News.Tests
{
    public class NewsModuleTests
    {
        /// <summary>
        /// Invoking the peer raises Click as a user press would; the cast throws when the named
        /// element is not a Button.
        /// </summary>
        private static void Click(FrameworkElement control, string buttonName)
        {
            new ButtonAutomationPeer((Button)control.FindName(buttonName)).Invoke();
        }

        [Fact]
        public void Init_ShowsTheNewMessageOfTheCultureAtOnce()
        {
            // Under fr-FR the fr/fr item is chosen over the English item listed first, so the body
            // holds "Bonjour" and the header shows the message date written in French.
            using var game = new NewsGame(NewsFile(Item("Hello"), Item("Bonjour", "fr", "fr")), "fr-FR");
            var activated = false;
            game.Service.NewsActivated += (sender, e) => activated = true;

            game.Service.Init();

            Assert.True(activated && game.Service.NewsIsActive);
            Assert.Equal("Solitaire News", ((TextBlock)game.OpenPage.FindName("TitleText")).Text);
            Assert.Contains("<font face='Segoe UI' size='5' color='#000000'>décembre 1, 2026</font>", game.Html);
            Assert.Contains("<font face='Segoe UI' size='3' color='#000000'>Bonjour</font>", game.Html);
            Assert.Equal(Visibility.Collapsed, game.ButtonModel.ContentVisibility);
        }

        /// <summary>
        /// The first item matching the culture wins over both the German item before it and the
        /// "Later" item after it. The cases cover language plus region, language only (fr-CA
        /// matches language fr with an empty region), region only (en-GB matches region gb) and
        /// neither (en-US), and "qu" is a culture given by language alone.
        /// </summary>
        [Theory]
        [InlineData("fr-FR", "fr", "fr")]
        [InlineData("fr-CA", "fr", "")]
        [InlineData("en-GB", "", "gb")]
        [InlineData("en-US", "", "")]
        [InlineData("qu", "qu", "")]
        public void Init_ShowsTheFirstItemForTheCulture(string culture, string language, string region)
        {
            using var game = new NewsGame(NewsFile(Item("Other", "de", "de"), Item("Picked", language, region), Item("Later", language, region)), culture);

            game.Service.Init();

            Assert.Contains(">Picked</font>", game.Html);
        }

        /// <summary>
        /// Each case must raise NewsDeActivated, leave the news inactive, open no page and hide the
        /// button. The cases are LockShow set, a culture with no matching item (de-DE against the
        /// en/us item), a past expiry, expiry today, and an expiry that cannot be read as a date.
        /// </summary>
        [Theory]
        [InlineData("en-US", "1/31/2099", true)]
        [InlineData("de-DE", "1/31/2099", false)]
        [InlineData("en-US", "1/1/2020", false)]
        [InlineData("en-US", "today", false)]
        [InlineData("en-US", "someday", false)]
        public void Init_HoldsTheNewsBack(string culture, string expirationDate, bool lockShow)
        {
            // "today" becomes the current UTC date in the file's M/d/yyyy form, so an item
            // expiring on the current day also counts as held back.
            if (expirationDate == "today")
                expirationDate = DateTime.UtcNow.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
            using var game = new NewsGame(NewsFile(Item("Hello", expirationDate: expirationDate)), culture);
            game.Service.LockShow = lockShow;
            var deActivated = false;
            game.Service.NewsDeActivated += (sender, e) => deActivated = true;

            game.Service.Init();

            Assert.True(deActivated);
            Assert.False(game.Service.NewsIsActive);
            Assert.Null(game.OpenPage);
            Assert.Equal(Visibility.Collapsed, game.ButtonModel.ContentVisibility);
        }

        /// <summary>
        /// The message is shown and closed once; after Destroy and a second Init the news is still
        /// active but not new, so no page opens and the button stays visible.
        /// </summary>
        [Fact]
        public void Init_DoesNotShowAMessageSeenBefore()
        {
            using var game = new NewsGame(NewsFile(Item("Hello")));
            game.Service.Init();
            Click(game.OpenPage, "CloseButton");
            game.Service.Destroy();

            game.Service.Init();

            Assert.True(game.Service.NewsIsActive);
            Assert.False(game.Service.IsNewMessage);
            Assert.Null(game.OpenPage);
            Assert.Equal(Visibility.Visible, game.ButtonModel.ContentVisibility);
        }

        /// <summary>
        /// Each load failure must reach the error page, whose HTML puts a fixed lead-in before the
        /// error text. The cases are a missing file (also under "qu"), text that is not JSON
        /// (serializer message), "null" (Validate's "the file is empty") and "{}" (News left null,
        /// so Validate reports it by property name).
        /// </summary>
        [Theory]
        [InlineData(null, "news.js of group 101 was not found", "en-US")]
        [InlineData(null, "news.js of group 101 was not found", "qu")]
        [InlineData("not json", "There was an error deserializing", "en-US")]
        [InlineData("null", "News data of group 101 is invalid: the file is empty", "en-US")]
        [InlineData("{}", "News data of group 101 is invalid: News is missing", "en-US")]
        public void Init_ShowsTheLoadErrorOnTheErrorPage(string newsJs, string error, string culture)
        {
            using var game = new NewsGame(newsJs, culture);

            game.Service.Init();

            Assert.True(game.Service.NewsIsActive);
            Assert.Contains("color='#000000'>Microsoft Solitaire Collection: " + error, game.Html);
        }

        /// <summary>
        /// With auto-show off, a broken file leaves nothing received, the news inactive and no page
        /// open.
        /// </summary>
        [Fact]
        public void Init_ShowsNoLoadErrorWhenErrorsAreNotAutoShown()
        {
            using var game = new NewsGame("not json");
            game.Service.NewsErrorShouldAutoShow = false;

            game.Service.Init();

            Assert.False(game.Service.NewsReceived || game.Service.NewsIsActive);
            Assert.Null(game.OpenPage);
        }

        /// <summary>
        /// After the page is closed, pressing the button must reopen it through the click handler,
        /// play a sound and hide the button. Pointer entry must then show the tooltip, and it must
        /// hide again after the pointer leaves.
        /// </summary>
        [Fact]
        public async Task NewsButton_ClickReopensTheNewsAndPointerShowsTheTooltip()
        {
            using var game = new NewsGame(NewsFile(Item("Hello")));
            game.Button.NewsButtonClick += (sender, e) => game.Service.ShowPopUpFromPosition(new Point(30, 40));
            game.Service.Init();
            Click(game.OpenPage, "CloseButton");

            Click(game.Button, "NewsButton");

            // The player is read by reflection from AudioManager's private _player field, so
            // renaming that field breaks this test; Playing means Play ran after a source was set.
            var player = (MediaPlayer)typeof(Torrarex.Win10.Core.Audio.AudioManager).GetField("_player", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game.AudioManager);
            Assert.Equal(MediaPlayerState.Playing, player.CurrentState);
            Assert.Contains(">Hello</font>", game.Html);
            Assert.Equal(Visibility.Collapsed, game.ButtonModel.ContentVisibility);

            var newsButton = (UIElement)game.Button.FindName("NewsButton");
            var tooltip = (StackPanel)game.Button.FindName("TooltipPanel");
            newsButton.RaisePointerEntered();
            Assert.Equal(Visibility.Visible, tooltip.Visibility);
            newsButton.RaisePointerExited();
            // Polls at most 100 times at 20 ms each, about 2 seconds, and stops as soon as the
            // tooltip collapses.
            for (var i = 0; i < 100 && tooltip.Visibility == Visibility.Visible; i++)
                await Task.Delay(20);
            Assert.Equal(Visibility.Collapsed, tooltip.Visibility);
        }

        [Fact]
        public void ShowPopUpFromPosition_LoadsFirstAndShowsThePageAtThePosition()
        {
            using var game = new NewsGame(NewsFile(Item("Hello")));
            // Expects a width of 77 before any Init or page.
            Assert.Equal(77, game.Service.GetButtonActualWidth());

            // No Init comes first, so this call alone must load the news before showing it.
            game.Service.ShowPopUpFromPosition(new Point(30, 40));

            var margin = ((Grid)game.OpenPage.FindName("LayoutRoot")).Margin;
            Assert.Equal((30.0, 40.0), (margin.Left, margin.Top));
            Assert.Contains(">Hello</font>", game.Html);
        }

        /// <summary>
        /// An item that has expired must open no page, even when the page is asked for directly.
        /// </summary>
        [Fact]
        public void ShowPopUpFromPosition_ShowsNothingWhenTheNewsIsHeldBack()
        {
            using var game = new NewsGame(NewsFile(Item("Hello", expirationDate: "1/1/2020")));

            game.Service.ShowPopUpFromPosition(new Point(30, 40));

            Assert.Null(game.OpenPage);
        }

        /// <summary>
        /// The close button must raise NewsClosed, remove the popup and show the button again.
        /// </summary>
        [Fact]
        public void ClosingThePage_ClosesThePopupAndShowsTheButton()
        {
            using var game = new NewsGame(NewsFile(Item("Hello")));
            var closed = false;
            game.Service.NewsClosed += (sender, e) => closed = true;
            game.Service.Init();

            Click(game.OpenPage, "CloseButton");

            Assert.True(closed);
            Assert.Null(game.OpenPage);
            Assert.Equal(Visibility.Visible, game.ButtonModel.ContentVisibility);
        }

        /// <summary>
        /// After Destroy on both the service and the button model, nothing is received and the old
        /// page has lost its DataContext; a new file then loads on the next Init.
        /// </summary>
        [Fact]
        public void Destroy_ResetsTheModuleAndInitLoadsAgain()
        {
            using var game = new NewsGame(NewsFile(Item("Hello")));
            game.Service.Init();
            var page = game.OpenPage;
            Click(page, "CloseButton");

            game.Service.Destroy();
            game.ButtonModel.Destroy();

            Assert.False(game.Service.NewsReceived);
            Assert.Null(page.DataContext);
            // The new item carries MessageId 2, unlike the one already shown and closed.
            game.WriteNews(NewsFile(Item("Hello again", messageId: "2")));
            game.Service.Init();
            Assert.Contains(">Hello again</font>", game.Html);
            Assert.Equal(Visibility.Visible, game.ButtonModel.ContentVisibility);
        }

        /// <summary>
        /// Null and empty strings collapse; any other text is visible.
        /// </summary>
        [Theory]
        [InlineData(null, Visibility.Collapsed)]
        [InlineData("", Visibility.Collapsed)]
        [InlineData("image.png", Visibility.Visible)]
        public void StringToVisibilityConvertor_HidesAnEmptyString(string value, Visibility expected)
        {
            Assert.Equal(expected, new StringToVisibilityConvertor().Convert(value, typeof(Visibility), null, null));
        }
    }
}
