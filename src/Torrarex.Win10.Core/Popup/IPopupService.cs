using Torrarex.Win10.Core.Popup.Base;

namespace Torrarex.Win10.Core.Popup
{
    /// <summary>
    /// Shows controls in popups over the game.
    /// </summary>
    public interface IPopupService
    {
        void ShowModal(PopupControlBase control, PopupService.ShowMode mode);

        void Close(PopupControlBase control);
    }
}
