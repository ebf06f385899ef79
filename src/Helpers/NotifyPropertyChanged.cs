/*
 * Base class for objects that raise PropertyChanged with a given property name when
 * OnPropertyChanged is called.
 */
using System.ComponentModel;

namespace BoardmakerBA.BootstrapperApplication.Helpers
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Raising is skipped when no handler is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
