/*
 * Holds the look of the news page as plain settable values: font sizes, text colors as hex
 * strings, a Brush for the page background, a separate Color for the web content background, a
 * maximum width and a height.
 */
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace Torrarex.Win10.News.Template
{
    public class NewsPageVisualTemplate
    {
        #region Constructor

        /// <summary>
        /// Only sets defaults; nothing in this class checks values assigned later.
        /// </summary>
        public NewsPageVisualTemplate()
        {
            BackgroundColor = new SolidColorBrush(Colors.Black);
            TitleFontSize = 5;
            TitleFontColor = "#000000";
            ContentFontSize = 3;
            ContentFontColor = "#000000";

            BackgroundWebColor = Colors.White;
            MaxWidth = 760;
            Height = 658;
        }

        #endregion

        #region Public properities

        public int TitleFontSize { get; set; }

        public string TitleFontColor { get; set; }

        public int ContentFontSize { get; set; }

        public string ContentFontColor { get; set; }

        public Brush BackgroundColor { get; set; }

        public Color BackgroundWebColor { get; set; }

        public int MaxWidth { get; set; }

        public int Height { get; set; }

        #endregion
    }
}
