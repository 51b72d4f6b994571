/*
 * Stand-in for the Infragistics WPF dock manager controls, which no registry here serves. It is a
 * small working replacement built on plain WPF controls, with only the members that this program
 * calls: a document area of split panes and tab groups, and a layout saved to and loaded from XML.
 * It has no floating tool windows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml.Linq;
using Infragistics.Windows.DockManager.Events;

[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager")]

namespace Infragistics.Windows.DockManager
{
    public class XamDockManager : ContentControl
    {
        #region Events

        public event RoutedPropertyChangedEventHandler<ContentPane> ActivePaneChanged;

        // There are no floating tool windows here, so these are never raised.
        public event EventHandler<PaneToolWindowEventArgs> ToolWindowLoaded { add { } remove { } }
        public event EventHandler<PaneToolWindowEventArgs> ToolWindowUnloaded { add { } remove { } }

        #endregion

        #region Constructor

        public XamDockManager()
        {
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnSelectionChanged));
        }

        #endregion

        #region Layout

        /// <summary>
        /// Writes each SplitPane, each TabGroupPane with its selected index and each ContentPane by
        /// its Name. A ContentPane whose Name is empty or not unique can't be found again on load.
        /// </summary>
        public void SaveLayout(Stream stream)
        {
            HashSet<string> names = new HashSet<string>();
            XElement layout = new XElement("Layout", Host.Panes.Select(pane => Save(pane, names)));
            layout.Save(stream);
        }

        /// <summary>
        /// Rebuilds the document area as new SplitPane and TabGroupPane instances and moves each
        /// ContentPane shown now that the layout names into its place. Panes that it doesn't name
        /// are kept at the end of the first restored tab group.
        /// </summary>
        public void LoadLayout(Stream stream)
        {
            XElement layout = XElement.Load(stream);
            if (layout.Name != "Layout" || !layout.Descendants("TabGroupPane").Any())
                throw new InvalidOperationException("The stream holds no layout.");

            DocumentContentHost host = Host;
            List<ContentPane> shown = Flatten(host.Panes).OfType<ContentPane>().ToList();
            List<FrameworkElement> restored = layout.Elements().Select(element => Restore(element, shown)).Where(pane => pane != null).ToList();

            TabGroupPane first = Flatten(restored).OfType<TabGroupPane>().First();
            foreach (ContentPane pane in shown)
            {
                Detach(pane);
                first.Items.Add(pane);
            }

            // Lets the old tab groups let go of the pane that they show before it is shown anew.
            UpdateLayout();
            host.Panes.Clear();
            foreach (FrameworkElement pane in restored)
                host.Panes.Add(pane);
        }

        #endregion

        #region Helpers

        private DocumentContentHost Host
        {
            get { return (DocumentContentHost)Content; }
        }

        private static IEnumerable<FrameworkElement> ChildPanes(FrameworkElement pane)
        {
            PaneHost host = pane as PaneHost;
            if (host != null)
                return host.Panes;

            TabGroupPane group = pane as TabGroupPane;
            if (group != null)
                return group.Items.OfType<FrameworkElement>();

            return Enumerable.Empty<FrameworkElement>();
        }

        private static IEnumerable<FrameworkElement> Flatten(IEnumerable<FrameworkElement> panes)
        {
            return panes.SelectMany(pane => new[] { pane }.Concat(Flatten(ChildPanes(pane))));
        }

        private static XElement Save(FrameworkElement pane, HashSet<string> names)
        {
            XElement element = new XElement(pane.GetType().Name, ChildPanes(pane).Select(child => Save(child, names)));

            if (pane is ContentPane)
            {
                if (string.IsNullOrEmpty(pane.Name) || !names.Add(pane.Name))
                    throw new InvalidOperationException("A ContentPane needs a unique Name to be saved: '" + pane.Name + "'.");

                element.SetAttributeValue("Name", pane.Name);
            }

            TabGroupPane group = pane as TabGroupPane;
            if (group != null)
                element.SetAttributeValue("SelectedIndex", group.SelectedIndex);

            return element;
        }

        private static FrameworkElement Restore(XElement element, List<ContentPane> shown)
        {
            FrameworkElement pane;
            if (element.Name == "SplitPane")
                pane = new SplitPane();
            else if (element.Name == "TabGroupPane")
                pane = new TabGroupPane();
            else
            {
                ContentPane content = shown.FirstOrDefault(candidate => candidate.Name == (string)element.Attribute("Name"));
                if (content != null)
                {
                    shown.Remove(content);
                    Detach(content);
                }
                return content;
            }

            int selected = (int?)element.Attribute("SelectedIndex") ?? -1;
            TabGroupPane group = pane as TabGroupPane;
            foreach (FrameworkElement child in element.Elements().Select(child => Restore(child, shown)).Where(child => child != null))
            {
                if (group != null)
                    group.Items.Add(child);
                else
                    ((PaneHost)pane).Panes.Add(child);
            }

            if (group != null && selected < group.Items.Count)
                group.SelectedIndex = selected;

            return pane;
        }

        // A pane leaves the group or split pane that holds it before it joins another.
        private static void Detach(FrameworkElement pane)
        {
            TabGroupPane group = pane.Parent as TabGroupPane;
            if (group != null)
                group.Items.Remove(pane);

            PaneHost host = pane.Parent as PaneHost;
            if (host != null)
                host.Panes.Remove(pane);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource is TabGroupPane && ActivePaneChanged != null)
                ActivePaneChanged(this, new RoutedPropertyChangedEventArgs<ContentPane>(e.RemovedItems.OfType<ContentPane>().FirstOrDefault(), e.AddedItems.OfType<ContentPane>().FirstOrDefault()));
        }

        #endregion
    }

    /// <summary>
    /// Holds its panes side by side, each filling its share of the space.
    /// </summary>
    [ContentProperty("Panes")]
    public abstract class PaneHost : UniformGrid
    {
        private readonly PaneCollection _panes;
        public PaneCollection Panes { get { return _panes; } }

        protected PaneHost()
        {
            Rows = 1;
            _panes = new PaneCollection(this);
        }
    }

    /// <summary>
    /// Keeps its owner's children, and so its logical children, the same as its panes.
    /// </summary>
    public class PaneCollection : Collection<FrameworkElement>
    {
        private readonly Panel _owner;

        public PaneCollection(Panel owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, FrameworkElement item)
        {
            base.InsertItem(index, item);
            _owner.Children.Insert(index, item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.Children.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.Children.Clear();
        }
    }

    public class DocumentContentHost : PaneHost
    {
    }

    public class SplitPane : PaneHost
    {
    }

    /// <summary>
    /// A tab control whose items are ContentPanes. The selected pane itself is shown, so each pane
    /// keeps its content element while another tab is selected.
    /// </summary>
    public class TabGroupPane : TabControl
    {
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            ContentPane pane = item as ContentPane;
            if (pane == null)
                return;

            bool tabHeader = pane.TabHeader != null;
            TabItem tab = (TabItem)element;
            tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(tabHeader ? "TabHeader" : "Header") { Source = pane });
            tab.SetBinding(HeaderedContentControl.HeaderTemplateProperty, new Binding(tabHeader ? "TabHeaderTemplate" : "HeaderTemplate") { Source = pane });
        }
    }

    /// <summary>
    /// Shows its content alone, filling it; its header shows on its tab.
    /// </summary>
    public class ContentPane : HeaderedContentControl
    {
        #region Dependency Properties

        public static readonly DependencyProperty TabHeaderProperty =
            DependencyProperty.Register("TabHeader", typeof(object), typeof(ContentPane));

        public static readonly DependencyProperty TabHeaderTemplateProperty =
            DependencyProperty.Register("TabHeaderTemplate", typeof(DataTemplate), typeof(ContentPane));

        public object TabHeader
        {
            get { return GetValue(TabHeaderProperty); }
            set { SetValue(TabHeaderProperty, value); }
        }

        public DataTemplate TabHeaderTemplate
        {
            get { return (DataTemplate)GetValue(TabHeaderTemplateProperty); }
            set { SetValue(TabHeaderTemplateProperty, value); }
        }

        #endregion

        #region Constructor

        private static readonly ControlTemplate ContentOnly = CreateContentOnly();

        public ContentPane()
        {
            Template = ContentOnly;
        }

        private static ControlTemplate CreateContentOnly()
        {
            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            ControlTemplate template = new ControlTemplate(typeof(ContentPane)) { VisualTree = presenter };
            template.Seal();
            return template;
        }

        #endregion
    }
}

namespace Infragistics.Windows.DockManager.Events
{
    public class PaneToolWindowEventArgs : EventArgs
    {
    }
}
