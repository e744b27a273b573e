/*
 * Backs the news button by holding the tooltip text, image and size for binding, and by showing or
 * hiding the button in response to the news service. Visibility is recomputed from the service's
 * NewsIsActive and IsNewMessage flags when news is activated or deactivated, and forced to visible
 * when news is closed. The handlers are attached in the constructor and stay attached until
 * Destroy removes them.
 */
using Torrarex.Win10.Core.Audio;
using Torrarex.Win10.Core.Localization;
using Torrarex.Win10.Core.Mvvm;
using Torrarex.Win10.News.Services;
using System;
using Windows.UI.Xaml;

namespace Torrarex.Win10.News.ViewModel
{
    public class NewsButtonViewModel : ViewModelBase
    {
        private const String TooltipImageUrl = "ms-appx:///Torrarex.Win10.News/Assets/tooltip.png";

        private double _tooltipWidth;

        private double _tooltipHeight;

        private String _tooltipImageContent;

        private String _tooltipText;

        private Visibility _contentVisibility;

        private readonly INewsModuleService _newsService;

        public AudioManager AudioManager { get; }

        public NewsButtonViewModel(INewsModuleService newsService, AudioManager audioManager)
        {
            // The tooltip text is read from the localization manager once, here, and is not
            // refreshed afterwards.
            TooltipTextContent = CoreLocalizationManager.Instance.GetLocalizedString("MessageOfTheDayFlyoutText");
            TooltipImageContent = TooltipImageUrl;
            TooltipWidth = 350;
            TooltipHeight = 35;

            _newsService = newsService;
            _newsService.NewsClosed += OnNewsClosed;

            // Sets an initial state at once, so the button starts collapsed unless the service
            // already reports active news that is not new.
            UpdateVisibilityNewsButton();

            _newsService.NewsDeActivated += OnNewsDeActivated;

            AudioManager = audioManager;

            // NewsActivated is listened to only while news has not yet been received. If it has
            // been received, the state is recomputed here instead, and later activations do not
            // reach this button.
            if (!_newsService.NewsReceived)
            {
                _newsService.NewsActivated += OnNewsActivated;
            } 
            else
            {
                UpdateVisibilityNewsButton();
            }
        }

        /// <summary>
        /// Detaches all three handlers. Until this runs, the service keeps a reference to this
        /// instance through them.
        /// </summary>
        public void Destroy()
        {
            _newsService.NewsActivated -= OnNewsActivated;
            _newsService.NewsDeActivated -= OnNewsDeActivated;
            _newsService.NewsClosed -= OnNewsClosed;
        }

        private void OnNewsActivated(object sender, EventArgs e)
        {
            UpdateVisibilityNewsButton();
        }

        private void OnNewsDeActivated(object sender, EventArgs e)
        {
            UpdateVisibilityNewsButton();
        }

        private void OnNewsClosed(object sender, EventArgs e)
        {
            // Closing shows the button whatever NewsIsActive says, unlike
            // UpdateVisibilityNewsButton. The next activation or deactivation event recomputes it.
            ContentVisibility = Visibility.Visible;
        }

        private void UpdateVisibilityNewsButton()
        {
            // Visible only when news is active and not a new message: active and new gives
            // Collapsed, active and already seen gives Visible, and inactive gives Collapsed.
            if (_newsService.NewsIsActive)
            {
                ContentVisibility = _newsService.IsNewMessage ? Visibility.Collapsed : Visibility.Visible;
            } 
            else
            {
                ContentVisibility = Visibility.Collapsed;
            }
        }

        #region Public Properties
        public double TooltipWidth
        {
            get { return _tooltipWidth; }
            set
            {
                _tooltipWidth = value;
                RaisePropertyChanged("TooltipWidth");
            }
        }

        public double TooltipHeight
        {
            get { return _tooltipHeight; }
            set
            {
                _tooltipHeight = value;
                RaisePropertyChanged("TooltipHeight");
            }
        }

        public string TooltipImageContent
        {
            get { return _tooltipImageContent; }
            set
            {
                _tooltipImageContent = value;
                RaisePropertyChanged("TooltipImageContent");
            }
        }

        public string TooltipTextContent
        {
            get { return _tooltipText; }
            set
            {
                _tooltipText = value;
                RaisePropertyChanged("TooltipTextContent");
            }
        }

        public Visibility ContentVisibility
        {
            get { return _contentVisibility; }
            set
            {
                _contentVisibility = value;
                RaisePropertyChanged("ContentVisibility");
            }
        }

        public INewsModuleService NewsService
        {
            get { return _newsService; }
        }

        #endregion
    }
}
