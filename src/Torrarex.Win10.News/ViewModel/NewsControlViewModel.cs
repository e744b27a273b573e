/*
 * Builds the HTML shown in the news popup from a set of news entries. Initialize filters
 * NewsSettingsData by the current UI culture's language and region, keeps the first match in a
 * one-item shown list, and renders it through FillingData into NewsContent using the font size and
 * color properties. InitializeError renders a synthetic entry holding an error message in the same
 * way. IsExpiredNews and IsNewMessage then read that shown entry and can only be used while
 * IsExistNews is true; Destroy drops both lists.
 */
using Torrarex.Win10.Core.Audio;
using Torrarex.Win10.Core.Localization;
using Torrarex.Win10.Core.Mvvm;
using Torrarex.Win10.Core.Popup;
using Torrarex.Win10.News.Model;
using Torrarex.Win10.News.Services;
using Torrarex.Win10.News.Template;
using Torrarex.Win10.Utils.CoreError;
using System;
using System.Collections.Generic;
using System.Globalization;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace Torrarex.Win10.News.ViewModel
{
    public class NewsControlViewModel : ViewModelBase, INewsControlViewModel
    {
        /// <summary>
        /// Date format.
        /// </summary>
        private const String DateFormat = "M/d/yyyy";

        /// <summary>
        /// Title content.
        /// </summary>
        private String _titleContent;

        /// <summary>
        /// Title image.
        /// </summary>
        private const String TitleImageUrl = "ms-appx:///Torrarex.Win10.News/Assets/news_icon-up.png";

        /// <summary>
        /// News index.
        /// </summary>
        private const int NewsIndex = 0;

        /// <summary>
        /// News.
        /// </summary>
        private List<NewsSettingsData> _listNewsSettingsData;

        /// <summary>
        /// News content.
        /// </summary>
        private String _newsContent;

        /// <summary>
        /// News image content.
        /// </summary>
        private String _newsImageContent;

        /// <summary>
        /// Title font size.
        /// </summary>
        private int _titleFontSize;

        /// <summary>
        /// Title font color.
        /// </summary>
        private String _titleFontColor;

        /// <summary>
        /// Content font size.
        /// </summary>
        private int _contentFontSize;

        /// <summary>
        /// Content font color.
        /// </summary>
        private String _contentFontColor;

        /// <summary>
        /// Close button text.
        /// </summary>
        private String _closeButtonText;

        /// <summary>
        /// News title content.
        /// </summary>
        private String _newsTitleContent;

        /// <summary>
        /// News which has been loaded and will be shown.
        /// </summary>
        private List<NewsSettingsData> _showedNewsSettingsData;

        /// <summary>
        /// Title image.
        /// </summary>
        private String _titleImage;

        /// <summary>
        /// Back ground color.
        /// </summary>
        private Brush _backgroundPageColor;

        /// <summary>
        /// News background web color.
        /// </summary>
        private Color _backgroundWebColor;

        /// <summary>
        /// Navigator max width.
        /// </summary>
        private int _maxWidthPage;

        /// <summary>
        /// Navigator height .
        /// </summary>
        private int _heightPage;

        /// <summary>
        /// Popup service.
        /// </summary>
        private IPopupService _popupService;

        /// <summary>
        /// News settings data.
        /// </summary>
        public Array NewsSettingsData { get; set; }

        /// <summary>
        /// Gets the audio manager.
        /// </summary>
        public AudioManager AudioManager { get; }
        #region Public Properties

        /// <summary>
        /// Replaces the [GameName] token in the localized header inside FillingData, so it must be
        /// set before Initialize or InitializeError runs.
        /// </summary>
        public string GameName { get; set; } = "";

        public string GameForumLink { get; set; } = "";

        /// <summary>
        /// Only stores its dependencies. Nothing can be shown until NewsSettingsData and the style
        /// properties are set and Initialize or InitializeError runs.
        /// </summary>
        public NewsControlViewModel(IPopupService popupService, AudioManager audioManager)
        {
            _popupService = popupService;
            AudioManager = audioManager;
        }

        /// <summary>
        /// Is exist news.
        /// </summary>
        public bool IsExistNews
        {
            get
            {
                // False before initialization, after Destroy, and when Initialize found no entry
                // for the current culture.
                return _showedNewsSettingsData != null && _showedNewsSettingsData.Count > 0;
            }
        }

        /// <summary>
        /// Title image.
        /// </summary>
        public String TitleImage
        {
            get { return _titleImage; }
            set
            {
                _titleImage = value;
                RaisePropertyChanged("TitleImage");
            }
        }

        /// <summary>
        /// News title content.
        /// </summary>
        public String NewsTitleContent
        {
            get { return _newsTitleContent; }
            set
            {
                _newsTitleContent = value;
                RaisePropertyChanged("NewsTitleContent");
            }
        }

        /// <summary>
        /// News content.
        /// </summary>
        public String NewsContent
        {
            get { return _newsContent; }
            set
            {
                _newsContent = value;
                RaisePropertyChanged("NewsContent");
            }
        }

        /// <summary>
        /// News image content.
        /// </summary>
        public String NewsImageContent
        {
            get { return _newsImageContent; }
            set
            {
                _newsImageContent = value;
                RaisePropertyChanged("NewsImageContent");
            }
        }

        /// <summary>
        /// Title font size.
        /// </summary>
        public int TitleFontSize
        {
            get { return _titleFontSize; }
            set
            {
                _titleFontSize = value;
                RaisePropertyChanged("TitleFontSize");
            }
        }

        /// <summary>
        /// Title font color.
        /// </summary>
        public String TitleFontColor
        {
            get { return _titleFontColor; }
            set
            {
                _titleFontColor = value;
                RaisePropertyChanged("TitleFontColor");
            }
        }

        /// <summary>
        /// Content font size.
        /// </summary>
        public int ContentFontSize
        {
            get { return _contentFontSize; }
            set
            {
                _contentFontSize = value;
                RaisePropertyChanged("ContentFontSize");
            }
        }

        /// <summary>
        /// Content font color.
        /// </summary>
        public String ContentFontColor
        {
            get { return _contentFontColor; }
            set
            {
                _contentFontColor = value;
                RaisePropertyChanged("ContentFontColor");
            }
        }

        /// <summary>
        /// Close button text.
        /// </summary>
        public String CloseButtonText
        {
            get { return _closeButtonText; }
            set
            {
                _closeButtonText = value;
                RaisePropertyChanged("CloseButtonText");
            }
        }

        /// <summary>
        /// Back ground color.
        /// </summary>
        public Brush BackgroundPageColor
        {
            get { return _backgroundPageColor; }
            set
            {
                _backgroundPageColor = value;
                RaisePropertyChanged("BackgroundPageColor");
            }
        }

        /// <summary>
        /// News background web color.
        /// </summary>
        public Color BackgroundWebColor
        {
            get { return _backgroundWebColor; }
            set
            {
                _backgroundWebColor = value;
                RaisePropertyChanged("BackgroundWebColor");
            }
        }

        /// <summary>
        /// Navigator max width.
        /// </summary>
        public int MaxWidthPage
        {
            get { return _maxWidthPage; }
            set
            {
                _maxWidthPage = value;
                RaisePropertyChanged("MaxWidthPage");
            }
        }

        /// <summary>
        /// Navigator height .
        /// </summary>
        public int HeightPage
        {
            get { return _heightPage; }
            set
            {
                _heightPage = value;
                RaisePropertyChanged("HeightPage");
            }
        }

        /// <summary>
        /// Whether the news is already expired.
        /// </summary>
        public bool IsExpiredNews
        {
            get
            {
                // Reads entry 0 of the shown list, so this throws when IsExistNews is false. A
                // missing expiration date means the news never expires.
                if (string.IsNullOrEmpty(_showedNewsSettingsData[NewsIndex].ExpirationDate))
                {
                    return false;
                }

                DateTime expirationDateTime;
                try
                {
                    expirationDateTime = DateTime.ParseExact(_showedNewsSettingsData[NewsIndex].ExpirationDate,
                        DateFormat, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // A date that does not parse as M/d/yyyy is reported as expired, not as
                    // permanent.
                    return true;
                }
                var currentTime = DateTime.UtcNow;

                // Only calendar dates are compared, and the current date is taken in UTC. The news
                // therefore already counts as expired on its expiration day itself, from UTC
                // midnight on.
                return currentTime.Date >= expirationDateTime.Date;
            }
        }

        /// <summary>
        /// Popup service.
        /// </summary>
        public IPopupService PopupService
        {
            get { return _popupService; }
            set { _popupService = value; }
        }

        #endregion

        /// <summary>
        /// Check whether news is new or already showed.
        /// </summary>
        /// <returns>New or not</returns>
        public bool IsNewMessage()
        {
            //set app local settings
            object newsIdValue;
            // The last seen id is kept in app local settings under NewsMessageDate; when it is
            // absent it is treated as an empty string.
            ApplicationData.Current.LocalSettings.Values.TryGetValue("NewsMessageDate", out newsIdValue);

            var lastMessageId = (newsIdValue == null) ? "" : (String)newsIdValue;
            var currentMessageId = "";
            var newsData = _showedNewsSettingsData[NewsIndex];
            // The id is the message date and the message id joined together. Null parts add
            // nothing, so an entry with both parts null yields an empty id.
            var newMessageId = newsData.MessageDate + newsData.MessageId;
            if (!String.IsNullOrEmpty(newMessageId))
            {
                currentMessageId = newMessageId;
            }

            // The current id is written back before the comparison, so this call has a side
            // effect: for the same entry the first call returns true and every later call returns
            // false. For example, with an empty stored id and an entry with no date and id "1",
            // the call returns true and stores "1"; the next call returns false.
            ApplicationData.Current.LocalSettings.Values["NewsMessageDate"] = currentMessageId;

            return currentMessageId != lastMessageId;
        }

        /// <summary>
        /// NewsSettingsData must be assigned first, because GetNewsByLocation enumerates it
        /// directly and a null array throws.
        /// </summary>
        public void Initialize()
        {
            _titleContent = CoreLocalizationManager.Instance.GetLocalizedString("MessageOfTheDayHeader");
            _listNewsSettingsData = UpdateNewsByLocation();
            // When no entry matches, the shown list is left as it was, which is null before any
            // fill, so IsExistNews stays false.
            if (_listNewsSettingsData != null && _listNewsSettingsData.Count != 0)
            {
                _showedNewsSettingsData = new List<NewsSettingsData>();
                // Only the first match, in the array's order, is rendered.
                FillingData(_listNewsSettingsData[NewsIndex]);
            }
        }

        /// <summary>
        /// Initializes the view model with an error message.
        /// </summary>
        /// <param name="internalError">Api error message</param>
        /// <param name="message">Difinition of error</param>
        public void InitializeError(CoreError internalError, String message)
        {
            // Does not read NewsSettingsData, so it can run when no news was loaded.
            _titleContent = CoreLocalizationManager.Instance.GetLocalizedString("MessageOfTheDayHeader");

            _showedNewsSettingsData = new List<NewsSettingsData>();
            // The culture name is split on '-': "en-US" gives language "en" and region "us", while
            // a neutral "fr" gives "fr" and an empty region.
            var cultureSplit = CoreLocalizationManager.Instance.CurrentCulture.Name.Split('-');
            var language = cultureSplit[0].ToLower();
            var region = cultureSplit.Length > 1 ? cultureSplit[1].ToLower() : string.Empty;
            // The synthetic entry expires one local day after now and is dated today, both in
            // M/d/yyyy, so ParseNewsDate and IsExpiredNews can parse them.
            DateTime expirationDateTime = DateTime.Now;
            var dataNewsFormat = expirationDateTime.AddDays(1).ToString(DateFormat,
                CultureInfo.InvariantCulture);

            var newsSettingsData = new NewsSettingsData
            {
                MessageBlock = message,
                Location = new LocationData()
                {
                    Language = language,
                    Region = region
                },
                ExpirationDate = dataNewsFormat,
                MessageDate = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture),
                ImageUrl = null,
                MessageId = "1"
            };
            FillingData(newsSettingsData);
        }

        #region Private methods

        /// <summary>
        /// Requires _titleContent to be set, the shown list to exist (both callers ensure these)
        /// and a non-null Location on the entry. The style properties are read now, so changing
        /// them later does not re-render NewsContent.
        /// </summary>
        private void FillingData(NewsSettingsData newsSettingsData)
        {
            NewsTitleContent = _titleContent.Replace(@"[GameName]", GameName);
            TitleImage = TitleImageUrl;

            NewsImageContent = newsSettingsData.ImageUrl;

            CloseButtonText = CoreLocalizationManager.Instance.GetLocalizedString("CloseText");

            // Uses the entry's own language and region, with the region upper-cased, so "de" and
            // "at" become "de-AT". If either one is empty, the current UI culture name is used
            // instead.
            var currentCulture = string.IsNullOrEmpty(newsSettingsData.Location.Language) || string.IsNullOrEmpty(newsSettingsData.Location.Region)
                                 ? CoreLocalizationManager.Instance.CurrentCulture.Name
                                 : newsSettingsData.Location.Language + @"-" +
                                 newsSettingsData.Location.Region.ToUpper();
            var strMessageDate = ParseNewsDate(newsSettingsData.MessageDate, currentCulture);
            // Header: the formatted message date in bold Segoe UI at TitleFontSize and
            // TitleFontColor, followed by a line break.
            var titleBlock = @"<b>" + @"<font face='Segoe UI' size='" + TitleFontSize + @"' color='" +
                                              TitleFontColor + @"'>" + strMessageDate + @"</font>" + @"</b>" + @" <br>";
            // Body: MessageBlock is inserted as it is inside a blockquote, so any markup it
            // carries becomes part of the HTML.
            NewsContent = titleBlock + @"<p>" + @"<blockquote>" + @"<font face='Segoe UI' size='" +
                          ContentFontSize + @"' color='" + ContentFontColor + @"'>" + newsSettingsData.MessageBlock + @"</font>" +
                          @"</blockquote>" + @"</p>";

            // Each caller creates a fresh list right before this call, so the shown list holds
            // exactly this one entry.
            _showedNewsSettingsData.Add(newsSettingsData);
        }

        /// <summary>
        /// Parse message date.
        /// </summary>
        /// <param name="dateIncoming">Date incoming</param>
        /// <param name="culture">Culture</param>
        /// <returns>Date string</returns>
        private string ParseNewsDate(string dateIncoming, string culture)
        {
            DateTime date;

            // An empty date falls back to today's UTC date, written without zero padding. For
            // example, month 3 and day 5 give "3/5/" followed by the year, which M/d/yyyy accepts.
            if (string.IsNullOrEmpty(dateIncoming))
            {
                var currentTime = DateTime.UtcNow;
                dateIncoming = currentTime.Month + @"/" + currentTime.Day + @"/" + currentTime.Year;
            }
            try
            {
                date = DateTime.ParseExact(dateIncoming, DateFormat, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // An unparsable date also falls back to the current UTC date instead of failing.
                date = DateTime.UtcNow;
            }

            var dateTimeFormat = new CultureInfo(culture).DateTimeFormat;
            // Formats the result as genitive month name, day and year in the given culture;
            // MonthGenitiveNames is indexed from 0, hence Month - 1. For example, month 3 and day
            // 5 under en-US give "March 5, " followed by the year.
            return dateTimeFormat.MonthGenitiveNames[date.Month - 1] + " " + date.Day + ", " + date.Year;
        }

        /// <summary>
        /// Update news by location.
        /// </summary>
        /// <returns></returns>
        private List<NewsSettingsData> UpdateNewsByLocation()
        {
            return GetNewsByLocation();
        }

        /// <summary>
        /// Get news by location.
        /// </summary>
        /// <returns>News collection</returns>
        private List<NewsSettingsData> GetNewsByLocation()
        {
            List<NewsSettingsData> listShowedNewsSettingsData = new List<NewsSettingsData>();
            // Splits the culture as InitializeError does, in lower case, so it can be compared
            // with the lower-cased entry codes.
            var cultureSplit = CoreLocalizationManager.Instance.CurrentCulture.Name.Split('-');
            var language = cultureSplit[0].ToLower();
            var region = cultureSplit.Length > 1 ? cultureSplit[1].ToLower() : string.Empty;

            // Each element is cast to NewsSettingsData. Null elements are passed on and dropped by
            // GetNewsSettingsData, and matches keep the array's order.
            foreach (NewsSettingsData newsSettingsData in NewsSettingsData)
            {
                var returnedNewsSettingsData = GetNewsSettingsData(newsSettingsData, region,
                language);
                if (returnedNewsSettingsData != null)
                    listShowedNewsSettingsData.Add(returnedNewsSettingsData);
            }
            return listShowedNewsSettingsData;
        }

        /// <summary>
        /// Get news according to specified region and language.
        /// </summary>
        /// <param name="newsSettingsData">News settings data</param>
        /// <param name="region">Region</param>
        /// <param name="language">Language</param>
        /// <returns>News Settings Data</returns>
        private NewsSettingsData GetNewsSettingsData(NewsSettingsData newsSettingsData, string region, string language)
        {
            // Returns the entry itself, or null when the entry or its Location is null or it does
            // not match.
            if (newsSettingsData != null)
            {
                var locationData = newsSettingsData.Location;

                if (locationData != null)
                {
                    string regionCode = string.IsNullOrEmpty(locationData.Region) ? null : locationData.Region.ToLower();
                    string languageCode = string.IsNullOrEmpty(locationData.Language) ? null : locationData.Language.ToLower();

                    // An entry with neither language nor region is rewritten in place to en/us and
                    // checked again. This changes the shared element of NewsSettingsData, and the
                    // second pass ends because both codes are now set, so such entries match only
                    // en-US users.
                    if (string.IsNullOrEmpty(regionCode) && string.IsNullOrEmpty(languageCode))
                    {
                        newsSettingsData.Location.Region = "us";
                        newsSettingsData.Location.Language = "en";
                        return GetNewsSettingsData(newsSettingsData, region, language);
                    }
                    // Match rules, with the entry codes lower-cased: both codes equal; region
                    // equal and no language; or language equal and no region. For example, for a
                    // user in en-GB an entry with "en" and no region matches, while an entry with
                    // en/us does not.
                    if (regionCode == region && languageCode == language)
                    {
                        return newsSettingsData;
                    }
                    if (regionCode == region && string.IsNullOrEmpty(languageCode))
                    {
                        return newsSettingsData;
                    }
                    if (languageCode == language && string.IsNullOrEmpty(regionCode))
                    {
                        return newsSettingsData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// After this, IsExistNews is false, and IsExpiredNews and IsNewMessage throw until
        /// Initialize or InitializeError runs again.
        /// </summary>
        public void Destroy()
        {
            _showedNewsSettingsData = null;
            _listNewsSettingsData = null;
        }

        #endregion
    }
}
