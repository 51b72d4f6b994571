/*
 * Gives a TabGroupPane one ContentPane per item of ItemsSource, in the items' order, and follows
 * the collection while attached. A pane already in the group whose Content is an item is kept, so
 * the panes that a loaded layout restores keep their grids. Each new pane is named by its model's
 * GUID, which a saved layout finds it by.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Infragistics.Windows.DockManager;

namespace XamDockManagerTesting.Behavior
{
    /// <summary>
    /// Works only while attached: Follow does nothing until AssociatedObject is set, so an
    /// ItemsSource set earlier is picked up by OnAttached.
    /// </summary>
    public class TabGroupPaneItemsSourceBehavior : Behavior<TabGroupPane>
    {
        #region Fields

        /// <summary>
        /// The collection whose CollectionChanged this behavior subscribed to, kept so Unfollow
        /// removes the same handler; null when ItemsSource raises no change events.
        /// </summary>
        private INotifyCollectionChanged followed;

        #endregion

        #region Properties

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TabGroupPaneItemsSourceBehavior), new PropertyMetadata(null, OnItemsSourceChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// These three are read only by CreatePane, so a later change reaches new panes and not
        /// existing ones.
        /// </summary>
        private string _headerMemberPath;
        public string HeaderMemberPath { get { return _headerMemberPath; } set { _headerMemberPath = value; } }

        private DataTemplate _headerTemplate;
        public DataTemplate HeaderTemplate { get { return _headerTemplate; } set { _headerTemplate = value; } }

        private DataTemplate _itemTemplate;
        public DataTemplate ItemTemplate { get { return _itemTemplate; } set { _itemTemplate = value; } }

        #endregion

        #region Attach

        protected override void OnAttached()
        {
            base.OnAttached();
            Follow();
        }

        protected override void OnDetaching()
        {
            Unfollow();
            base.OnDetaching();
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TabGroupPaneItemsSourceBehavior)d).Follow();
        }

        private void Follow()
        {
            // Drops the old subscription first, because otherwise a replaced collection would go
            // on calling Sync.
            Unfollow();
            if (AssociatedObject == null || ItemsSource == null)
                return;

            followed = ItemsSource as INotifyCollectionChanged;
            if (followed != null)
                followed.CollectionChanged += Items_CollectionChanged;

            Sync();
        }

        private void Unfollow()
        {
            if (followed != null)
                followed.CollectionChanged -= Items_CollectionChanged;

            followed = null;
        }

        /// <summary>
        /// Any change, Reset included, leads to a full Sync instead of applying the event's own
        /// items.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Sync();
        }

        #endregion

        #region Panes

        /// <summary>
        /// Removes panes whose Content is no longer an item, then walks the items so that after
        /// each step positions 0 to index hold the items' panes in order. For panes [B, A] and
        /// items [A, B, C], A moves from 1 to 0, B already sits at 1, and a new pane for C is
        /// inserted at 2.
        /// </summary>
        private void Sync()
        {
            List<object> items = ItemsSource.Cast<object>().ToList();
            ItemCollection panes = AssociatedObject.Items;

            // ToList copies the stale panes first, so they are removed outside the enumeration of
            // Items.
            foreach (ContentPane stale in panes.OfType<ContentPane>().Where(pane => !items.Contains(pane.Content)).ToList())
                panes.Remove(stale);

            for (int index = 0; index < items.Count; index++)
            {
                ContentPane pane = panes.OfType<ContentPane>().FirstOrDefault(candidate => candidate.Content == items[index]);
                if (pane == null)
                {
                    panes.Insert(index, CreatePane(items[index]));
                }
                else if (panes.IndexOf(pane) != index)
                {
                    // Earlier positions already match, so the pane sits after index and removing
                    // it leaves them unchanged before the insert.
                    panes.Remove(pane);
                    panes.Insert(index, pane);
                }
            }
        }

        private ContentPane CreatePane(object item)
        {
            ContentPane pane = new ContentPane();
            pane.Content = item;
            pane.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(HeaderMemberPath) { Source = item });
            pane.HeaderTemplate = HeaderTemplate;
            // A non-null TabHeader makes TabGroupPane show the item itself through ItemTemplate on
            // the tab, while Header and HeaderTemplate stay on the pane.
            pane.TabHeader = item;
            pane.TabHeaderTemplate = ItemTemplate;

            // Panes for items that aren't WsModel get no Name, and SaveLayout throws on a
            // ContentPane without one.
            WsModel model = item as WsModel;
            if (model != null)
                pane.Name = model.GUID;

            return pane;
        }

        #endregion
    }
}
