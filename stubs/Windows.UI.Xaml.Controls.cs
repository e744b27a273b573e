// Stand-in for UWP's Windows.UI.Xaml.Controls, .Controls.Primitives and .Automation.Peers: plain controls that keep
// their values and raise their events; no layout or drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }

        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public double FontSize { get; set; }

        public Brush Foreground { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class WebView : FrameworkElement
    {
        public Color DefaultBackgroundColor { get; set; }

        /// <summary>
        /// Stand-in only: the HTML that the last NavigateToString handed in, that the real WebView would render.
        /// </summary>
        public string DocumentContent { get; private set; }

        public void NavigateToString(string text)
        {
            DocumentContent = text;
        }
    }
}

namespace Windows.UI.Xaml.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Click is raised only from here, through ButtonAutomationPeer.Invoke; no pointer input
        /// reaches a button in this stub.
        /// </summary>
        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public sealed class Popup : FrameworkElement
    {
        private static readonly List<Popup> OpenPopups = new List<Popup>();

        private bool _isOpen;

        public UIElement Child { get; set; }

        /// <summary>
        /// Only stored: nothing in this stub closes the popup on a tap outside it, as UWP does when
        /// this is true.
        /// </summary>
        public bool IsLightDismissEnabled { get; set; }

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                _isOpen = value;
                lock (OpenPopups)
                {
                    OpenPopups.Remove(this);
                    if (value)
                        OpenPopups.Add(this);
                }
            }
        }

        internal static IReadOnlyList<Popup> GetOpen()
        {
            lock (OpenPopups)
            {
                return OpenPopups.ToList();
            }
        }
    }
}

namespace Windows.UI.Xaml.Automation.Peers
{
    public class ButtonAutomationPeer
    {
        private readonly Controls.Button _owner;

        public ButtonAutomationPeer(Controls.Button owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Clicks the button, as the player would.
        /// </summary>
        public void Invoke()
        {
            _owner.OnClick();
        }
    }
}
