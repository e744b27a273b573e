/*
 * XAML value converter that collapses an element when the bound string is null or empty and shows
 * it otherwise; converting back is not supported.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace Torrarex.Win10.News.Convertor
{
    public class StringToVisibilityConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A non-null value that is not a string makes this cast throw.
            return string.IsNullOrEmpty((string)value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
