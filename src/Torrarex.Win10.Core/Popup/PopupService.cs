/*
 * Shows each control in its own XAML Popup, keyed by control in a dictionary so Close can find it
 * later; showing a control again first closes its earlier popup.
 */
using System.Collections.Generic;
using Torrarex.Win10.Core.Popup.Base;
using XamlPopup = Windows.UI.Xaml.Controls.Primitives.Popup;

namespace Torrarex.Win10.Core.Popup
{
    public class PopupService : IPopupService
    {
        /// <summary>
        /// How a popup is shown.
        /// </summary>
        public enum ShowMode
        {
            /// <summary>
            /// Not closed by a tap on the empty space around it.
            /// </summary>
            NotClosedEmpty
        }

        private readonly Dictionary<PopupControlBase, XamlPopup> _popups = new Dictionary<PopupControlBase, XamlPopup>();

        public void ShowModal(PopupControlBase control, ShowMode mode)
        {
            Close(control);
            _popups[control] = new XamlPopup
            {
                Child = control,
                IsLightDismissEnabled = mode != ShowMode.NotClosedEmpty,
                IsOpen = true
            };
        }

        public void Close(PopupControlBase control)
        {
            // A control that was never shown, or is already closed, is ignored.
            if (_popups.TryGetValue(control, out var popup))
            {
                popup.IsOpen = false;
                _popups.Remove(control);
            }
        }
    }
}
