using System;
using Windows.UI.Xaml.Controls;

namespace Torrarex.Win10.Core.Popup.Base
{
    /// <summary>
    /// Base of the controls that the popup service shows.
    /// </summary>
    public class PopupControlBase : UserControl
    {
        /// <summary>
        /// Fires when the control asks to be closed.
        /// </summary>
        public event EventHandler<EventArgs> Closed;

        protected void Close()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
