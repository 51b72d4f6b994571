/*
 * Builds a fixed list of three items, two O1 and one O2, each constructed with a string, in an
 * ObservableCollection. Adding or removing items later reaches any bound control.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace XamDockManagerTesting
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public ViewModel()
        {
            Items = new ObservableCollection<object>
            {
                new O1("Tab 1"),
                new O2("Tab 2"),
                new O1("Tab 3")
            };
        }

        private ObservableCollection<object> _items;
        /// <summary>
        /// The setter raises no PropertyChanged, so only changes inside the collection reach
        /// bindings.
        /// </summary>
        public ObservableCollection<object> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
