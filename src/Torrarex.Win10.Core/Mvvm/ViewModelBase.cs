/*
 * Base for view models that tell bound views of changes; subclasses call RaisePropertyChanged with
 * the property's name.
 */
using System.ComponentModel;

namespace Torrarex.Win10.Core.Mvvm
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
