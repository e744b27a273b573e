// Stand-in for UWP's Windows.UI.Xaml: plain elements that keep their values and raise their events; no layout or drawing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Windows.Foundation;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum FlowDirection
    {
        LeftToRight,
        RightToLeft
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; }

        internal static Duration Parse(string text)
        {
            return new Duration(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class SizeChangedEventArgs : RoutedEventArgs
    {
        public Size NewSize { get; internal set; }
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public sealed class DataContextChangedEventArgs
    {
    }

    public class DependencyObject
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public Transform RenderTransform { get; set; }

        public event PointerEventHandler PointerEntered;

        public event PointerEventHandler PointerExited;

        /// <summary>
        /// Stand-in only: the player's pointer moving over the element.
        /// </summary>
        public void RaisePointerEntered()
        {
            PointerEntered?.Invoke(this, new PointerRoutedEventArgs());
        }

        /// <summary>
        /// Stand-in only: the player's pointer leaving the element.
        /// </summary>
        public void RaisePointerExited()
        {
            PointerExited?.Invoke(this, new PointerRoutedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;

        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        /// <summary>
        /// With no layout pass, the width that was set, else 0.
        /// </summary>
        public double ActualWidth => double.IsNaN(Width) ? 0 : Width;

        public Thickness Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public FlowDirection FlowDirection { get; set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        /// <summary>
        /// Never raised in this stub, which has no layout pass; UWP raises it after layout changes
        /// an element's size.
        /// </summary>
        public event SizeChangedEventHandler SizeChanged;

        public event TypedEventHandler<FrameworkElement, DataContextChangedEventArgs> DataContextChanged;

        /// <summary>
        /// Not inherited from parent elements here, unlike UWP, where an element without its own
        /// DataContext takes its parent's.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                DataContextChanged?.Invoke(this, new DataContextChangedEventArgs());
            }
        }

        public object FindName(string name)
        {
            return Names.TryGetValue(name, out var element) ? element : null;
        }
    }

    public class Application
    {
        /// <summary>
        /// Builds the component's element tree from its .xaml, embedded by stubs/Xaml.targets under the name of its x:Class.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var resourceName = resourceLocator.AbsolutePath.Trim('/').Replace('/', '.');
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(resourceName))
            {
                new XamlLoader((FrameworkElement)component).Load(XDocument.Load(stream).Root);
            }
        }
    }

    public sealed class Window
    {
        /// <summary>
        /// One instance shared by every thread, unlike UWP, where Window.Current is the window of
        /// the calling thread.
        /// </summary>
        public static Window Current { get; } = new Window();
    }
}
