/*
 * Fills this control's grid once per WsModel. On the grid's first Loaded, it takes the WsModel
 * from the DataContext and adds one hundred ParameterRecords to its DataSource, each with a "col1"
 * value. It then appends one editable column bound to that value. The model's IsInit flag is set
 * by its constructor and cleared here, which stops the work from repeating.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter;

namespace XamDockManagerTesting
{
    /// <summary>
    /// Interaction logic for U1.xaml
    /// </summary>
    public partial class U1 : UserControl
    {
        private WsModel model
        {
            get { return DataContext as WsModel; }
        }
        
        public U1()
        {
            InitializeComponent();
        }

        private void workspace_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is shown again; without this guard, each time
            // would add another hundred rows and a duplicate column.
            if (!model.IsInit) return;

            model.IsInit = false;

            var fieldLayout = workspace.FieldLayouts.First();

            for (var i = 1; i <= 100; i++)
            {
				var pRecord = new WsModel.ParameterRecord(i);
                var pValue = new WsModel.ParameterRecord.ParameterValue(i.ToString(),
                                                                                        (i*1.337));

                pRecord.ParameterValues.Add("col1", pValue);
                model.DataSource.Add(pRecord);
            }

            // The path indexes ParameterValues by the key "col1", so it must match the key used in
            // the loop above. TwoWay writes cell edits back to that ParameterValue's Value. Column
            // 1 places it to the right of Id, which the XAML puts at column 0.
            var field1 = new UnboundField()
            {
                Name = "Col 1",
                Row = 0,
                Column = 1,
                BindingMode = BindingMode.TwoWay,
                BindingPath = new PropertyPath("ParameterValues[col1].Value")
            };

            field1.Settings.LabelPresenterStyle = new Style()
            {
                TargetType = typeof(LabelPresenter)
            };

            field1.Settings.CellValuePresenterStyle = new Style()
            {
                TargetType = typeof(CellValuePresenter)
            };
            
            fieldLayout.Fields.Add(field1);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
