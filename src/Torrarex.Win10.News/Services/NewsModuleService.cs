/*
 * Loads news through NewsLoader, builds a NewsControlViewModel from the result (or an empty error
 * model when loading fails), and shows it in a NewsPageControl opened as a modal popup through the
 * popup service. Init loads on its first call and afterwards reuses the cached _newsData;
 * ShowPopUpFromPosition reopens the popup beside the news button. The loaded data, the view model
 * and the current control are shared fields that every show path reads and replaces.
 * NewsActivated, NewsDeActivated and NewsClosed tell the host how to change its news button and
 * other UI. Destroy clears all of this, so the next Init loads again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Torrarex.Win10.Core.Errors;
using Torrarex.Win10.News.Controls;
using Torrarex.Win10.News.Model;
using Torrarex.Win10.News.ViewModel;
using Torrarex.Win10.Core.Popup;
using Torrarex.Win10.Core.Popup.Base;
using Torrarex.Win10.Core.Storage.Global;
using Torrarex.Win10.News.Template;
using Torrarex.Win10.Core.Audio;
using Torrarex.Win10.Core.Localization;
using Torrarex.Win10.Utils.CoreError;
using Windows.UI.Xaml;
namespace Torrarex.Win10.News.Services
{
    /// <summary>
    /// Class for news module core functionality
    /// </summary>
    public class NewsModuleService : INewsModuleService
    {
        /// <summary>
        /// Null until CreateNewsModel or CreateErrorNewsModel runs; ShowNews and ShowError call
        /// into it without a null check, so one of those must run first.
        /// </summary>
        private INewsControlViewModel _newsControlModel;
        /// <summary>
        /// Replaced each time CreateNewsPageControl runs; only the current instance has
        /// OnNewsClosed attached.
        /// </summary>
        private NewsPageControl _newsPageControl;
        private readonly NewsLoader _newsLoader;
        private readonly IPopupService _popupService;
        private readonly AudioManager _audioManager;
        /// <summary>
        /// Set by InitFirstPosition and used to place each newly created control; it stays at the
        /// default point if that method is never called.
        /// </summary>
        private Point _initedPosition;
        LocalizationManagerBase _localizationManagerBase;
        /// <summary>
        /// Null means nothing has been loaded, which sends Init and ShowPopUpFromPosition down the
        /// loading path.
        /// </summary>
        private NewsData _newsData = null;
        /// <summary>
        /// Fires when we need to collapse NewsButton 
        /// </summary>
        public event EventHandler<EventArgs> NewsClosed;

        /// <summary>
        /// Calls when we need to hide other UI. Fires when news data was received and we need to activate news state
        /// </summary>
        public event EventHandler<EventArgs> NewsActivated;
        /// <summary>
        /// Fires when we need to expand NewsButton 
        /// </summary>
        public event EventHandler<EventArgs> NewsDeActivated;
        /// <summary>
        /// True if news data was received 
        /// </summary>
        public bool NewsReceived { get; private set; }
        /// <summary>
        /// Should we handle Error as news or just do nothing if loading news get error. Default value is: true
        /// </summary>
        public bool NewsErrorShouldAutoShow { get; set; } = true;
        /// <summary>
        /// Should we block showing news 
        /// </summary>
        public bool LockShow { get; set; }
        /// <summary>
        /// Name of the game
        /// </summary>
        public string GameName { get; set; }
        /// <summary>
        /// Url for game forum link
        /// </summary>
        public string GameForumLink { get; set; }
        /// <summary>
        /// Is current news is already active or not
        /// </summary>
        public bool NewsIsActive { get; set; }
        /// <summary>
        /// is current news message is new message or not
        /// </summary>
        public bool IsNewMessage { get; set; }
        public NewsPageVisualTemplate NewsPageVisual
        {
            get; private set;
        }

        /// <summary>
        /// The visual template is created here so the host can adjust it before any model is built;
        /// models copy its values when they are created, so later changes only reach models built
        /// afterwards.
        /// </summary>
        public NewsModuleService(IGlobalStorage globalStorage, ICoreExceptionHelper coreExceptionHelper, IPopupService popupService, AudioManager audioManager, LocalizationManagerBase localizationManager)
        {
            NewsPageVisual = new NewsPageVisualTemplate();
            _newsLoader = new NewsLoader(globalStorage, coreExceptionHelper);
            _popupService = popupService;
            _audioManager = audioManager;
            _localizationManagerBase = localizationManager;
        }

        /// <summary>
        /// Because this is async void, the caller cannot await loading. If a load returned no data,
        /// _newsData stays null and the next call tries loading again.
        /// </summary>
        public async void Init()
        {
            if (_newsData == null)
                await LoadNewsSection();
            else
                ShowNews();
        }

        public async void OnResuming(object sender, object e)
        {
        }

        /// <summary>
        /// After reloading, the existing control, if any, is rebound to the current view model and
        /// refreshed, since loading may have replaced the model.
        /// </summary>
        private async Task UpdateNewsData()
        {
            await LoadNewsSection();
            if (_newsPageControl == null)
                return;
            _newsPageControl.DataContext = _newsControlModel;
            _newsPageControl.UpdateControlContent();
        }

        /// <summary>
        /// OnLoadNewsError is passed as the failure callback; a null result leaves every field
        /// unchanged. The model is built and NewsReceived is set before ShowNews because
        /// IsCanShowNews reads both.
        /// </summary>
        private async Task LoadNewsSection()
        {
            NewsData data = await _newsLoader.Load(OnLoadNewsError);
            if (data != null)
            {
                _newsData = data;
                CreateNewsModel();
                NewsReceived = true;
                ShowNews();
            }
        }

        /// <summary>
        /// When NewsErrorShouldAutoShow is false a failure is silent: no model is built and
        /// NewsReceived stays false. Otherwise the error is shown in the news popup, with Undefined
        /// as the code when the exception carries none.
        /// </summary>
        private void OnLoadNewsError(CoreException ex)
        {
            if (NewsErrorShouldAutoShow)
            {
                CreateErrorNewsModel();
                NewsReceived = true;
                CoreError errorcode = ex?.ErrorCode ?? CoreError.Undefined;
                ex.GameName= _localizationManagerBase.GetLocalizedString("Microsoft_Solitaire_Collection/Text");
                ShowError(errorcode, ex.ToString());
            }
        }
        /// <summary>
        /// Unlike CreateNewsModel, this model has no entries and also receives GameForumLink.
        /// </summary>
        private void CreateErrorNewsModel()
        {
            _newsControlModel = new NewsControlViewModel(_popupService, _audioManager)
            {
                NewsSettingsData = new NewsSettingsData[] { },
                GameName = GameName,
                GameForumLink = GameForumLink,
                TitleFontSize = NewsPageVisual.TitleFontSize,
                TitleFontColor = NewsPageVisual.TitleFontColor,
                ContentFontSize = NewsPageVisual.ContentFontSize,
                ContentFontColor = NewsPageVisual.ContentFontColor,
                BackgroundPageColor = NewsPageVisual.BackgroundColor,
                BackgroundWebColor = NewsPageVisual.BackgroundWebColor,
                MaxWidthPage = NewsPageVisual.MaxWidth,
                HeightPage = NewsPageVisual.Height
            };
        }
        /// <summary>
        /// Visual settings are copied from NewsPageVisual at this moment; _newsData.News must not
        /// be null or ToArray throws.
        /// </summary>
        private void CreateNewsModel()
        {
            _newsControlModel = new NewsControlViewModel(_popupService, _audioManager)
            {
                NewsSettingsData = _newsData.News.ToArray(),
                GameName = GameName,
                TitleFontSize = NewsPageVisual.TitleFontSize,
                TitleFontColor = NewsPageVisual.TitleFontColor,
                ContentFontSize = NewsPageVisual.ContentFontSize,
                ContentFontColor = NewsPageVisual.ContentFontColor,
                BackgroundPageColor = NewsPageVisual.BackgroundColor,
                BackgroundWebColor = NewsPageVisual.BackgroundWebColor,
                MaxWidthPage = NewsPageVisual.MaxWidth,
                HeightPage = NewsPageVisual.Height
            };
        }

        private bool AssertFileContentValid(NewsData data, CoreException exception, ref string message)
        {
            if (exception != null)
            {
                message = exception.ToString();
                return false;
            }
            if (data?.News == null || !data.News.Any())
            {
                message = CoreLocalizationManager.Instance.GetLocalizedString("NewsFileBrokenText") != "[No Text]" ? CoreLocalizationManager.Instance.GetLocalizedString("NewsFileBrokenText") : "There is no any valid news content in requested file";
                return false;
            }
            return true;
        }
        /// <summary>
        /// The IsCanShowNews checks are skipped here, so an error always creates a control;
        /// LockShow still stops CreateNewsPageControl from opening the modal.
        /// </summary>
        private void ShowError(CoreError errorCode, string message)
        {
            _newsControlModel.InitializeError(errorCode, message);
            NewsIsActive = true;
            IsNewMessage = true;
            NewsActivated?.Invoke(this, EventArgs.Empty);
            CreateNewsPageControl(IsNewMessage);
        }
        /// <summary>
        /// Initialize runs before the checks that read the model. If any check fails,
        /// NewsDeActivated is raised and no control is built; otherwise a control is always built,
        /// but it pops up at start only when the model reports a new message.
        /// </summary>
        private void ShowNews()
        {
            _newsControlModel.Initialize();
            NewsIsActive = IsCanShowNews();
            if (!NewsIsActive)
            {
                NewsDeActivated?.Invoke(this, EventArgs.Empty);
                return;
            }
            IsNewMessage = _newsControlModel.IsNewMessage();
            NewsActivated?.Invoke(this, EventArgs.Empty);
            CreateNewsPageControl(IsNewMessage);
        }

        /// <summary>
        /// All four conditions must hold: not locked, data received, at least one entry, and not
        /// expired.
        /// </summary>
        private bool IsCanShowNews()
        {
            if (LockShow)
                return false;
            if (!NewsReceived)
                return false;
            if (!_newsControlModel.IsExistNews)
                return false;
            if (_newsControlModel.IsExpiredNews)
                return false;
            return true;
        }

        /// <summary>
        /// Async void, so callers carry on at the first await with _newsPageControl already
        /// replaced. The previous control's Closed handler is detached first so it can no longer
        /// raise NewsClosed.
        /// </summary>
        private async void CreateNewsPageControl(bool showPopUpNewsAtStart = true)
        {
            if (_newsPageControl != null)
                _newsPageControl.Closed -= OnNewsClosed;

            _newsPageControl = new NewsPageControl
            {
                DataContext = _newsControlModel,
                FlowDirection = LocalizationManagerBase.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                NewsShownAtStart = showPopUpNewsAtStart,
            };
            // Placed at the initial position here; ShowPopUpFromPosition moves it again to the
            // button it is given.
            _newsPageControl.CalculatePosition(_initedPosition);
            _newsPageControl.Closed += OnNewsClosed;
            await _newsPageControl.UpdateImageControl();
            // When locked, the method returns before clearing IsNewMessage, so the message keeps
            // counting as new for a later show.
            if (showPopUpNewsAtStart)
            {
                if (LockShow)
                    return;
                _popupService.ShowModal(_newsPageControl, PopupService.ShowMode.NotClosedEmpty);
            }
            IsNewMessage = false;
        }
      
        /// <summary>
        /// NewsClosed is raised with the same arguments before the popup is closed.
        /// </summary>
        private void OnNewsClosed(object sender, EventArgs e)
        {
            NewsClosed?.Invoke(this, e);
            _popupService.Close(_newsPageControl);
        }

        /// <summary>
        /// Returns the fixed value 77 until a control exists, then asks the control for the real
        /// width.
        /// </summary>
        public double GetButtonActualWidth()
        {
            if (_newsPageControl == null)
            {
                return 77;
            }
            return _newsPageControl.GetButtonActualWidth();
        }

        /// <summary>
        /// Without cached data, UpdateNewsData goes through the normal load-and-show path. With
        /// data, a control is rebuilt without opening at start; because CreateNewsPageControl
        /// cannot be awaited, the image update is awaited here before the modal opens, unless
        /// LockShow is set. In either case an existing control is then moved next to the button and
        /// animated in.
        /// </summary>
        public async void ShowPopUpFromPosition(Point positionButton)
        {
            if (_newsData == null)
            {
                await UpdateNewsData();
            }
            else
            {
                CreateNewsPageControl(false);
                await _newsPageControl.UpdateImageControl();
                if (LockShow)
                    return;
                _popupService.ShowModal(_newsPageControl, PopupService.ShowMode.NotClosedEmpty);
            }
            if (_newsPageControl == null)
                return;
            _newsPageControl.CalculatePosition(positionButton);
            _newsPageControl.ShowPopUpAnimated();
        }

        public void InitFirstPosition(Point positionButton)
        {
            _initedPosition = positionButton;
        }
        /// <summary>
        /// Resets the flags and releases the control and model, then clears the cached data so the
        /// next Init reloads. NewsIsActive, NewsErrorShouldAutoShow and event subscribers are left
        /// unchanged.
        /// </summary>
        public void Destroy()
        {
            NewsReceived = false;
            LockShow = false;
            IsNewMessage = false;
            DestroyNewsPageControl();
            if (_newsControlModel != null)
            {
                _newsControlModel.Destroy();
                _newsControlModel = null;
            }
            _newsData = null;
        }
        /// <summary>
        /// The Closed handler is detached before Destroy so the destroyed control cannot trigger
        /// OnNewsClosed.
        /// </summary>
        private void DestroyNewsPageControl()
        {
            if (_newsPageControl == null)
                return;
            _newsPageControl.Closed -= OnNewsClosed;
            _newsPageControl.Destroy();
            _newsPageControl = null;
        }
    }
}
