/*
 * Creates a ViewModel as the window's data context and lets buttons add or remove entries in its
 * Items collection, alternating O1 and O2 objects. Saving writes the dock manager layout to
 * layout.xml and remembers the file's full path, which loading then reads from. After a load, the
 * first pane inside the host's first SplitPane gets a new TabGroupPaneItemsSourceBehavior bound to
 * Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Microsoft.Win32;
using System.IO;
using XamDockManagerTesting.Behavior;

namespace XamDockManagerTesting
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields

        private ViewModel vm;
		/// <summary>
		/// Set by a successful save and read by load; it stays null until the first save.
		/// </summary>
		private string filePath;

		#endregion

		#region Constructor

		public MainWindow()
		{
            this.InitializeComponent();

            vm = new ViewModel();
            this.DataContext = vm;
        }

        #endregion

        #region Events

        private void dockManager_ActivePaneChanged(object sender, RoutedPropertyChangedEventArgs<ContentPane> e)
        {
        }

        private void dockManager_ToolWindowLoaded(object sender, PaneToolWindowEventArgs e)
        {
        }

        private void dockManager_ToolWindowUnloaded(object sender, PaneToolWindowEventArgs e)
        {
        }
        #endregion

        #region Buttons
        private void AddTab_Click(object sender, RoutedEventArgs e)
        {
            // mod is 0 when the new count is even, so with 3 items the new "Tab 4" is an O2, and
            // with 0 items "Tab 1" is an O1.
            int mod = ((vm.Items.Count + 1) % 2);

            if (mod == 0)
                vm.Items.Add(new O2("Tab " + (vm.Items.Count + 1)));
            else
                vm.Items.Add(new O1("Tab " + (vm.Items.Count + 1)));
        }

        private void SaveLayout_Click(object sender, RoutedEventArgs e)
        {
            FileStream stream = null;

            try
            {
                // FileMode.Create overwrites any existing layout.xml, and the relative name
                // resolves against the current directory.
                stream = new FileStream("layout.xml", FileMode.Create, FileAccess.Write);

                dockManager.SaveLayout(stream);

				// FileStream.Name is the absolute path, so later loads find this file even if the
				// current directory changes.
				filePath = stream.Name;
			}
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Damn ... something went wrong");
            }
            finally
            {
                // Closing in finally releases the file handle even when SaveLayout throws.
                if (stream != null)
                    stream.Close();
            }
        }

        private void LoadLayout_Click(object sender, RoutedEventArgs e)
        {
            FileStream stream = null;
            try
            {
				// Null or blank means nothing was saved this session, so the default file name is
				// tried.
				if(string.IsNullOrWhiteSpace(filePath))
				{
					filePath = "layout.xml";
				}

                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                dockManager.LoadLayout(stream);

                //De-[Host] the old group
                DocumentContentHost old = dockManager.Content as DocumentContentHost;
                // If the loaded layout has a different shape, the as-casts yield null and the
                // resulting exception is shown by the catch block.
                object data = (old.Panes[0] as SplitPane).Panes[0].DataContext;
                (old.Panes[0] as SplitPane).Panes[0].DataContext = null;

                TabGroupPaneItemsSourceBehavior behavior = new TabGroupPaneItemsSourceBehavior();
                behavior.HeaderMemberPath = "Header";
                behavior.HeaderTemplate = (DataTemplate)dockManager.Resources["HeaderTemplate"];
                behavior.ItemTemplate = (DataTemplate)dockManager.Resources["ItemTemplate"];
                BindingOperations.SetBinding(behavior, TabGroupPaneItemsSourceBehavior.ItemsSourceProperty, new Binding("Items"));
                Interaction.GetBehaviors((old.Panes[0] as SplitPane).Panes[0]).Add(behavior);

                //Re-[Host] the old group
                (old.Panes[0] as SplitPane).Panes[0].DataContext = data;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Damn ... something went wrong");
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        private void RemoveTab_Click(object sender, RoutedEventArgs e)
        {
            // The Any check keeps Last from throwing on an empty collection.
            if (vm.Items.Any())
                vm.Items.Remove(vm.Items.Last());
        }
        #endregion

        private void dockManager_LayoutUpdated(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Differs from O2 only by its type; both just set the inherited Header.
    /// </summary>
    public class O1 : WsModel
    {
        #region Constructor

        public O1(string header)
		{
            Header = header;
        }

        #endregion
    }

    public class O2 : WsModel
    {
        #region Constructor

        public O2(string header)
		{
            Header = header;
        }

        #endregion
    }
}
