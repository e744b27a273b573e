/*
 * Fills the news popup's named XAML parts from the NewsControlViewModel in its DataContext. Every
 * DataContext change re-runs UpdateControlContent, which does nothing while no such model is set.
 * Positioning, image loading and the show animation are separate public calls. The close button
 * only raises the base class's Closed event; whoever showed the page must react to it.
 */
using System;
using System.Threading.Tasks;
using Torrarex.Win10.Core.Popup.Base;
using Torrarex.Win10.News.ViewModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Imaging;

namespace Torrarex.Win10.News.Controls
{
    /// <summary>
    /// The news popup page: shows the NewsControlViewModel of its DataContext
    /// </summary>
    public sealed partial class NewsPageControl : PopupControlBase
    {
        public NewsPageControl()
        {
            InitializeComponent();
            // Hooked after InitializeComponent, so the named parts exist by the time the handler
            // fills them.
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Is the page shown as soon as it is made
        /// </summary>
        public bool NewsShownAtStart { get; set; }

        /// <summary>
        /// Null when there is no DataContext or it holds another type.
        /// </summary>
        private NewsControlViewModel Model
        {
            get { return DataContext as NewsControlViewModel; }
        }

        /// <summary>
        /// Places the page at the news button's position
        /// </summary>
        public void CalculatePosition(Point positionButton)
        {
            // Only the left and top margins move; for example, point (30, 40) gives margin
            // 30,40,0,0, which the tests read back from LayoutRoot.
            LayoutRoot.Margin = new Thickness(positionButton.X, positionButton.Y, 0, 0);
        }

        public Task UpdateImageControl()
        {
            // Needs a model whose TitleImage is an absolute URI string, since Uri throws
            // otherwise; an empty NewsImageContent clears the news image instead. The work is
            // synchronous, so a completed task is returned.
            TitleImage.Source = new BitmapImage(new Uri(Model.TitleImage));
            NewsImage.Source = string.IsNullOrEmpty(Model.NewsImageContent) ? null : new BitmapImage(new Uri(Model.NewsImageContent));
            return Task.CompletedTask;
        }

        public void UpdateControlContent()
        {
            var model = Model;
            if (model == null)
                return;
            // The converter found under StringToVisibility turns the image and forum link strings
            // into the visibilities of those parts.
            var stringToVisibility = (IValueConverter)LayoutRoot.Resources["StringToVisibility"];
            TitleText.Text = model.NewsTitleContent;
            NewsWebView.DefaultBackgroundColor = model.BackgroundWebColor;
            // The message HTML is loaded as a string, and that string is what the example and the
            // tests read back from the web view.
            NewsWebView.NavigateToString(model.NewsContent);
            NewsImage.Visibility = (Visibility)stringToVisibility.Convert(model.NewsImageContent, typeof(Visibility), null, null);
            ForumLink.Content = model.GameForumLink;
            // An empty link gets no NavigateUri, because no Uri can be built from it.
            ForumLink.NavigateUri = string.IsNullOrEmpty(model.GameForumLink) ? null : new Uri(model.GameForumLink);
            ForumLink.Visibility = (Visibility)stringToVisibility.Convert(model.GameForumLink, typeof(Visibility), null, null);
            CloseButton.Content = model.CloseButtonText;
            LayoutRoot.Background = model.BackgroundPageColor;
            LayoutRoot.MaxWidth = model.MaxWidthPage;
            LayoutRoot.Height = model.HeightPage;
        }

        /// <summary>
        /// Width of the news icon, that stands where the button is
        /// </summary>
        public double GetButtonActualWidth()
        {
            // Reads the title image's measured width, not a fixed value.
            return TitleImage.ActualWidth;
        }

        public void ShowPopUpAnimated()
        {
            ShowPopUpStoryboard.Begin();
        }

        public void Destroy()
        {
            // Unhooked first, so clearing the DataContext below does not run UpdateControlContent
            // again.
            DataContextChanged -= OnDataContextChanged;
            ShowPopUpStoryboard.Stop();
            DataContext = null;
        }

        private void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
            UpdateControlContent();
        }

        /// <summary>
        /// Only raises Closed; removing the popup is left to whoever listens.
        /// </summary>
        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
