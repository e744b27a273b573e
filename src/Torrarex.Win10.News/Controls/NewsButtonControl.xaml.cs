/*
 * Shows a news button whose tooltip panel slides in when the pointer enters and is hidden after
 * the slide-out finishes. The view model is read from DataContext; a press plays a click sound
 * through it, raises NewsButtonClick, then collapses the model's content.
 */
using System;
using Torrarex.Win10.News.ViewModel;
using Torrarex.Win10.Core.Audio;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Torrarex.Win10.News.Controls
{
	public sealed partial class NewsButtonControl : UserControl
	{
		private NewsButtonViewModel _newsButtonModel;
		public event EventHandler<EventArgs> NewsButtonClick;

		public NewsButtonControl()
		{
			InitializeComponent();
			// Refreshed on every DataContext change; any context that isn't a NewsButtonViewModel
			// sets the field to null.
			DataContextChanged += (sender, args) => _newsButtonModel = DataContext as NewsButtonViewModel;
		}

		private void OnSizeTextChanged(object sender, SizeChangedEventArgs e)
		{
			// Keeps the background 10 wider than the text: text 120 wide gives 130.
			ToolTipBackgroundImage.Width = e.NewSize.Width + 10;
		}

		private void OnSlideOutTooltipComplete(object sender, object e)
		{
			TooltipPanel.Visibility = Visibility.Collapsed;
		}

		private void OnPointEnteredButton(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			SetTooltip();
		}

		private void OnPointExitedButton(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			TooltipSlideOutStoryboard.Begin();
			SetTooltip();
		}

		private void SetTooltip()
		{
			// An already visible panel returns early, so the call after starting the slide-out
			// leaves it untouched.
			if (TooltipPanel.Visibility == Visibility.Visible)
				return;

			TooltipPanel.Visibility = Visibility.Visible;
			TooltipSlideInStoryboard.Begin();
		}

		private void OnNewsPointerPressed(object sender, RoutedEventArgs routedEventArgs)
		{
			_newsButtonModel.AudioManager.PlaySound(CommonSounds.ButtonClick);

			var handler = NewsButtonClick;
			if (handler != null)
			{
				handler.Invoke(this, EventArgs.Empty);
				// Content is collapsed only when a subscriber was invoked.
				_newsButtonModel.ContentVisibility = Visibility.Collapsed;
			}
		}
	}
}
