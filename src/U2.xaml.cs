/*
 * Does the same one-time grid setup as U1, but with two values per record. Each of the hundred
 * ParameterRecords gets a "col1" and a "col2" ParameterValue, and two editable columns are
 * appended, one bound to each key. IsInit on the shared WsModel is cleared first, so later Loaded
 * events leave the rows and columns alone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter;

namespace XamDockManagerTesting
{
    /// <summary>
    /// Interaction logic for U2.xaml
    /// </summary>
    public partial class U2 : UserControl
    {
        private WsModel model
        {
            get { return DataContext as WsModel; }
        }
        
        public U2()
        {
            InitializeComponent();
        }

        private void workspace_Loaded(object sender, RoutedEventArgs e)
        {
            // Returning here on later loads keeps the DataSource at one hundred rows and the
            // layout at three fields.
            if (!model.IsInit) return;

            model.IsInit = false;

            var fieldLayout = workspace.FieldLayouts.First();

            for (var i = 1; i <= 100; i++)
            {
                var pRecord = new WsModel.ParameterRecord(i);
                // For i = 3, the two values have Id "3" and Values 3 * 1.337 = 4.011 and 3 * 2.048
                // = 6.144, stored as boxed doubles.
                var pValue1 = new WsModel.ParameterRecord.ParameterValue(i.ToString(),
                                                                                        (i*1.337));
                var pValue2 = new WsModel.ParameterRecord.ParameterValue(i.ToString(),
                                                                                        (i * 2.048));

                pRecord.ParameterValues.Add("col1", pValue1);
                pRecord.ParameterValues.Add("col2", pValue2);
                
                model.DataSource.Add(pRecord);
            }

            var field1 = new UnboundField()
            {
                Name = "Col 1",
                Row = 0,
                Column = 1,
                BindingMode = BindingMode.TwoWay,
                BindingPath = new PropertyPath("ParameterValues[col1].Value")
            };

            // Sits at column 2 beside Col 1 in row 0. Its path reads the "col2" entry, so renaming
            // a key requires changing both the Add call and this path.
            var field2 = new UnboundField()
            {
                Name = "Col 2",
                Row = 0,
                Column = 2,
                BindingMode = BindingMode.TwoWay,
                BindingPath = new PropertyPath("ParameterValues[col2].Value")
            };

            fieldLayout.Fields.Add(field1);
            fieldLayout.Fields.Add(field2);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
