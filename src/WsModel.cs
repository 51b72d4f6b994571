/*
 * Holds one grid's data and its one-time setup flag. DataSource is an observable list of
 * ParameterRecords, each with an integer Id and a dictionary of named ParameterValues that grid
 * columns bind to by key. The constructor starts with an empty DataSource, IsInit true and a new
 * GUID. The grid's first Loaded handler fills the data and clears IsInit.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace XamDockManagerTesting
{
    public class WsModel : INotifyPropertyChanged
    {
		public class ParameterRecord
		{
			public ParameterRecord(int id)
			{
				Id = id;
				// Starts empty so callers can add keyed values. Dictionary.Add throws on a
				// duplicate key, so each key such as "col1" can appear only once per record.
				ParameterValues = new Dictionary<string, ParameterValue>();
			}

			public class ParameterValue
			{
				public ParameterValue(string id, object value)
				{
					Id = id;
					Value = value;
				}

				public string Id { get; set; }
				public object Value { get; set; }
			}


			private int _id;
			public int Id { get { return _id; } set { _id = value; } }

			private string _key;
			public string Key { get { return _key; } set { _key = value; } }

			private Dictionary<string, ParameterValue> _parameterValues;
			public Dictionary<string, ParameterValue> ParameterValues { get { return _parameterValues; } set { _parameterValues = value; } }
		}

        #region Binded Vars

        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isLoaded;
        public bool IsLoaded { get { return _isLoaded; } set { _isLoaded = value; } }

        private string _guid;
        public string GUID { get { return _guid; } private set { _guid = value; } }

        private bool _isInit;
        public bool IsInit { get { return _isInit; } set { _isInit = value; } }

        private string _header;
        public string Header { get { return _header; } set { _header = value; } }

        #endregion

        #region Bindable Properties

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private bool _update;
        public bool Update
        {
            get { return _update; }
            set
            {
                _update = value;
                NotifyPropertyChanged("Update");
            }
        }

        private ObservableCollection<ParameterRecord> _dataSource;
        public ObservableCollection<ParameterRecord> DataSource
        {
            get { return _dataSource; }
            // The setter raises PropertyChanged, so a DataSource binding picks up a replaced
            // collection; the constructor uses it once.
            protected set
            {
                _dataSource = value;
                NotifyPropertyChanged("DataSource");
            }
        }

        #endregion

        #region Constructor

        public WsModel()
        {
            DataSource = new ObservableCollection<ParameterRecord>();
            IsInit = true;
            // NewGuid's default text has 32 hex digits and four hyphens. Removing the hyphens and
            // adding the "Z" prefix gives a 33-character string.
            GUID = "Z" + System.Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        #endregion
    }
}
