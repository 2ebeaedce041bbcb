/*
 * Gives derived models change notification: they call OnPropertyChanged with a property name, and
 * any subscribed listeners get PropertyChanged.
 */
using System.ComponentModel;

namespace Cyretra.Axi.Uil.Balances {
    public abstract class clsModelBase : INotifyPropertyChanged {
        protected virtual void OnPropertyChanged(string valPropertyName) {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(valPropertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
