using Windows.UI.Xaml.Controls;

namespace Torrarex.Win10.Xaml.Toolkit.Controls
{
    /// <summary>
    /// Button drawn with the game's images.
    /// </summary>
    public class ImageButton : Button
    {
    }
}
