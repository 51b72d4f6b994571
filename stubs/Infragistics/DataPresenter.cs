/*
 * Stand-in for the Infragistics WPF data grid, which no registry here serves. It is a small working
 * replacement built on the plain WPF DataGrid, with only the members that this program calls: its
 * columns are the fields of its first field layout.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A grid whose rows are its DataSource and whose columns are the fields of its first
    /// FieldLayout, ordered by Row then Column. A field added later becomes a column at once.
    /// </summary>
    public class XamDataGrid : DataGrid
    {
        #region Dependency Properties

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(XamDataGrid), new PropertyMetadata(null, OnDataSourceChanged));

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamDataGrid)d).ItemsSource = (IEnumerable)e.NewValue;
        }

        #endregion

        #region Properties

        private FieldLayoutSettings _fieldLayoutSettings;
        public FieldLayoutSettings FieldLayoutSettings
        {
            get { return _fieldLayoutSettings; }
            set
            {
                _fieldLayoutSettings = value;
                AutoGenerateColumns = value.AutoGenerateFields;
            }
        }

        private readonly ObservableCollection<FieldLayout> _fieldLayouts = new ObservableCollection<FieldLayout>();
        public ObservableCollection<FieldLayout> FieldLayouts { get { return _fieldLayouts; } }

        #endregion

        #region Constructor

        public XamDataGrid()
        {
            _fieldLayouts.CollectionChanged += FieldLayouts_CollectionChanged;
        }

        #endregion

        #region Columns

        private void FieldLayouts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (FieldLayout layout in e.NewItems)
                    layout.Fields.CollectionChanged += Fields_CollectionChanged;
            }
            RefreshColumns();
        }

        private void Fields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshColumns();
        }

        private void RefreshColumns()
        {
            Columns.Clear();
            FieldLayout layout = _fieldLayouts.FirstOrDefault();
            if (layout == null)
                return;

            foreach (Field field in layout.Fields.OrderBy(field => field.Row).ThenBy(field => field.Column))
                Columns.Add(new DataGridTextColumn { Header = field.Name, Binding = field.CreateBinding() });
        }

        #endregion
    }

    public class FieldLayoutSettings
    {
        private bool _autoGenerateFields = true;
        public bool AutoGenerateFields { get { return _autoGenerateFields; } set { _autoGenerateFields = value; } }
    }

    [ContentProperty("Fields")]
    public class FieldLayout
    {
        private readonly ObservableCollection<Field> _fields = new ObservableCollection<Field>();
        public ObservableCollection<Field> Fields { get { return _fields; } }
    }

    /// <summary>
    /// A column bound to the record's property of the field's Name.
    /// </summary>
    public class Field
    {
        private string _name;
        public string Name { get { return _name; } set { _name = value; } }

        private int _row;
        public int Row { get { return _row; } set { _row = value; } }

        private int _column;
        public int Column { get { return _column; } set { _column = value; } }

        private readonly FieldSettings _settings = new FieldSettings();
        public FieldSettings Settings { get { return _settings; } }

        internal virtual Binding CreateBinding()
        {
            return new Binding(Name);
        }
    }

    /// <summary>
    /// A column bound to its BindingPath with its BindingMode.
    /// </summary>
    public class UnboundField : Field
    {
        private BindingMode _bindingMode;
        public BindingMode BindingMode { get { return _bindingMode; } set { _bindingMode = value; } }

        private PropertyPath _bindingPath;
        public PropertyPath BindingPath { get { return _bindingPath; } set { _bindingPath = value; } }

        internal override Binding CreateBinding()
        {
            return new Binding { Path = BindingPath, Mode = BindingMode };
        }
    }

    /// <summary>
    /// Keeps the styles that the caller gives; the stand-in's columns don't apply them.
    /// </summary>
    public class FieldSettings
    {
        private Style _labelPresenterStyle;
        public Style LabelPresenterStyle { get { return _labelPresenterStyle; } set { _labelPresenterStyle = value; } }

        private Style _cellValuePresenterStyle;
        public Style CellValuePresenterStyle { get { return _cellValuePresenterStyle; } set { _cellValuePresenterStyle = value; } }
    }

    public class LabelPresenter : ContentControl
    {
    }

    public class CellValuePresenter : ContentControl
    {
    }
}
