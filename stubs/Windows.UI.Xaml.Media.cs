// Stand-in for UWP's Windows.UI.Xaml.Media (.Animation, .Imaging), .Shapes, .Data and .Input: plain objects that keep
// their values; a Storyboard raises Completed once its animations' duration has passed. No drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml.Media
{
    public class Brush : DependencyObject
    {
        internal static Brush Parse(string text)
        {
            return new SolidColorBrush(Color.Parse(text));
        }
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class Transform : DependencyObject
    {
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }

    public static class VisualTreeHelper
    {
        /// <summary>
        /// Ignores the window and returns all open popups, where UWP returns only those of the
        /// given window.
        /// </summary>
        public static IReadOnlyList<Popup> GetOpenPopups(Window window)
        {
            return Popup.GetOpen();
        }
    }
}

namespace Windows.UI.Xaml.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace Windows.UI.Xaml.Media.Animation
{
    public class Timeline : DependencyObject
    {
        internal string TargetName;

        internal string TargetProperty;

        public Duration Duration { get; set; }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }
    }

    public sealed class Storyboard : Timeline
    {
        private int _run;

        public List<Timeline> Children { get; } = new List<Timeline>();

        public event EventHandler<object> Completed;

        public static void SetTargetName(Timeline element, string name)
        {
            element.TargetName = name;
        }

        public static void SetTargetProperty(Timeline element, string path)
        {
            element.TargetProperty = path;
        }

        /// <summary>
        /// No property changes: From and To are never applied, and Completed fires on a thread-pool
        /// thread after the longest child Duration, where UWP animates the target and raises
        /// Completed on the UI thread.
        /// </summary>
        public void Begin()
        {
            var run = ++_run;
            var duration = Children.Select(child => child.Duration.TimeSpan).DefaultIfEmpty(Duration.TimeSpan).Max();
            Task.Delay(duration).ContinueWith(task =>
            {
                if (run == _run)
                    Completed?.Invoke(this, null);
            });
        }

        public void Stop()
        {
            _run++;
        }
    }
}

namespace Windows.UI.Xaml.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public sealed class Rectangle : Shape
    {
    }
}

namespace Windows.UI.Xaml.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, string language);

        object ConvertBack(object value, Type targetType, object parameter, string language);
    }
}

namespace Windows.UI.Xaml.Input
{
    public sealed class PointerRoutedEventArgs : RoutedEventArgs
    {
    }

    public delegate void PointerEventHandler(object sender, PointerRoutedEventArgs e);
}
