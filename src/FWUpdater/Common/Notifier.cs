using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FWupdater.Common
{
    /// <summary>
    /// Base of the models and view models: a property setter stores its value through
    /// RaisePropertyChanged, which tells the bindings when the value changes.
    /// </summary>
    public class Notifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the field and raises PropertyChanged under the calling property's name, unless the
        /// value is the same.
        /// </summary>
        protected void RaisePropertyChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if(EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
