/*
 * An editable WPF combo box that lists the layers of the active map view's map, nested layers
 * included, and lets the user pick one or type text. The constructor subscribes to layer added and
 * removed events, map member property changes and active map view changes, and each of them
 * rebuilds the list; Dispose drops those subscriptions. A picked layer or typed text becomes a
 * LayerItem stored in the SelectedLayerItem dependency property, and changes to it raise a
 * debounced SelectedLayerItemUpdate event that carries the item and the current text.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Controls
{
    public class EditableLayerComboBox : ComboBox, IDisposable
    {
        /// <summary>
        /// Tokens are kept so that Dispose can unsubscribe from the four application events.
        /// </summary>
        private SubscriptionToken _layersAddedEventSubscriptionToken = null;
        private SubscriptionToken _layersRemovedEventSubscriptionToken = null;
        private SubscriptionToken _mapMemberPropertiesChangedEventSubscriptionToken = null;
        private SubscriptionToken _activeMapViewChangedEventSubscriptionToken = null;
        private bool _disposed = false;

        private CollectionViewSource cp;

        /// <summary>
        /// Backing list wrapped by LayersViewSource; GetLayerItemsFromMap refills it.
        /// </summary>
        private readonly ThreadSafeObservableCollection<Layer> _layers = new ThreadSafeObservableCollection<Layer>();
        /// <summary>
        /// One debouncer serves every path that announces a selection change, so a burst of
        /// requests inside the 200 ms interval can collapse into a single event.
        /// </summary>
        private readonly DebounceDispatcher _selectedLayerItemUpdateEventDebouncer = new DebounceDispatcher();

        public EditableLayerComboBox() : base()
        {
            _layersAddedEventSubscriptionToken = LayersAddedEvent.Subscribe(OnLayerChanged, false);
            _layersRemovedEventSubscriptionToken = LayersRemovedEvent.Subscribe(OnLayerChanged, false);
            _mapMemberPropertiesChangedEventSubscriptionToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged, false);
            _activeMapViewChangedEventSubscriptionToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
            // LayerFilter is still null here, so the first fill takes every layer.
            GetLayerItemsFromMap();

            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged));
            Style = new Style(typeof(EditableLayerComboBox), FindResource(typeof(ComboBox)) as Style);
            // Reading LayersViewSource creates the view source over _layers on first use.
            ItemsSource = LayersViewSource.View;
            IsEditable = true;
            DisplayMemberPath = "Name";
            SelectedItem = null;
        }

        ~EditableLayerComboBox()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed guard makes repeated calls do nothing; the finalizer and the explicit
        /// Dispose both unsubscribe all four tokens.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _layersAddedEventSubscriptionToken = WPFHelper.UnsubscribeToken(_layersAddedEventSubscriptionToken, LayersAddedEvent.Unsubscribe);
            _layersRemovedEventSubscriptionToken = WPFHelper.UnsubscribeToken(_layersRemovedEventSubscriptionToken, LayersRemovedEvent.Unsubscribe);
            _mapMemberPropertiesChangedEventSubscriptionToken = WPFHelper.UnsubscribeToken(_mapMemberPropertiesChangedEventSubscriptionToken, MapMemberPropertiesChangedEvent.Unsubscribe);
            _activeMapViewChangedEventSubscriptionToken = WPFHelper.UnsubscribeToken(_activeMapViewChangedEventSubscriptionToken, ActiveMapViewChangedEvent.Unsubscribe);

            _disposed = true;
        }

        // Get Layers from map including nested
        private void GetLayerItemsFromMap()
        {
            // With no active view, or a map that is not an ILayerContainer, the method returns and
            // the previous list stays as it was.
            var map = MapView.Active?.Map;
            if (map is not ILayerContainer layerContainer)
                return;
            Utilities.RunOnUIThread(() =>
            {
                // Captured before the list is rebuilt so that the earlier choice can be found
                // again in the new list.
                var savedSelectedLayerItem = SelectedLayerItem;

                // With a null filter every layer is kept, disconnected ones included; with a
                // filter set, a layer must pass it and also be Connected.
                var layers = layerContainer.GetLayersAsFlattenedList().Where(layer => LayerFilter == null || (LayerFilter.Invoke(layer) && layer.ConnectionStatus == ConnectionStatus.Connected)).ToList();
                if (layers.Count > 0)
                    _layers.AddEx(layers, true);
                else
                    _layers.ClearEx();

                // The earlier layer is matched by URI. FindIndex returns -1 when nothing matches,
                // for example when the saved item holds only a catalog item, and that leaves the
                // box with no selected row.
                if (savedSelectedLayerItem != null)
                    SelectedIndex = layers.FindIndex(layer => string.Equals(layer.URI, savedSelectedLayerItem.Layer?.URI));
            });
        }

        private void OnLayerChanged(LayerEventsArgs e)
        {
            GetLayerItemsFromMap();
        }

        private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs e)
        {
            // Refreshes only when at least one changed member is a Layer.
            if (e.MapMembers.OfType<Layer>().Any())
                GetLayerItemsFromMap();
        }

        private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
        {
            GetLayerItemsFromMap();
        }

        public LayerItem SelectedLayerItem
        {
            get => (LayerItem)GetValue(SelectedLayerItemProperty);
            // SetCurrentValue changes the value without replacing any binding on the property. The
            // change callback also asks for the event, and the debouncer merges both requests.
            set
            {
                SetCurrentValue(SelectedLayerItemProperty, value);
                InvokeDebouncedSelectedLayerItemUpdateEvent();
            }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedLayerItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedLayerItemProperty = DependencyProperty.Register(
            "SelectedLayerItem", typeof(LayerItem), typeof(EditableLayerComboBox), new FrameworkPropertyMetadata((LayerItem)null, OnSelectedLayerItemChanged));

        /// <summary>
        /// A null new value returns early, leaving the text untouched. The text prefers the item's
        /// path over the layer's name and falls back to an empty string.
        /// </summary>
        private static void OnSelectedLayerItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not EditableLayerComboBox comboBox)
                return;

            if (e.NewValue is not LayerItem layerItem)
                return;

            // update the property if it is set for display 
            if (layerItem.Item != null)
                comboBox.Text = layerItem.Item.Path;
            else if (layerItem.Layer != null)
                comboBox.Text = layerItem.Layer.Name;
            else
                comboBox.Text = string.Empty;

            comboBox.InvokeDebouncedSelectedLayerItemUpdateEvent();
        }

        /// <summary>
        /// The arguments read SelectedLayerItem and Text when the debounced action runs, not when
        /// it was requested.
        /// </summary>
        public event EventHandler<SelectedLayerItemUpdateEventArgs> SelectedLayerItemUpdate;

        private void InvokeDebouncedSelectedLayerItemUpdateEvent()
        {
            _selectedLayerItemUpdateEventDebouncer.Debounce(() =>
                    SelectedLayerItemUpdate?.Invoke(this, new SelectedLayerItemUpdateEventArgs(SelectedLayerItem, this.Text)),
                200,
                DispatcherPriority.ApplicationIdle,
                null
            );
        }

        /// <summary>
        /// Gets an object that controls layers viewing in the suggestions drop-down.
        /// </summary>
        private CollectionViewSource LayersViewSource =>
            cp ??= new CollectionViewSource() { Source = _layers };

        /// <summary>
        /// Setting a new filter rebuilds the list through OnLayerFilterChanged.
        /// </summary>
        public Predicate<Layer> LayerFilter
        {
            get => (Predicate<Layer>)GetValue(LayerFilterProperty);
            set => SetValue(LayerFilterProperty, value);
        }

        public static readonly DependencyProperty LayerFilterProperty = DependencyProperty.Register(
            "LayerFilter", typeof(Predicate<Layer>), typeof(EditableLayerComboBox), new FrameworkPropertyMetadata((Predicate<Layer>)null, OnLayerFilterChanged));

        private static void OnLayerFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (d is not EditableLayerComboBox comboBox)
                return;
            comboBox.GetLayerItemsFromMap();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Only a selected Layer is handled; a selection cleared to null leaves
            // SelectedLayerItem unchanged.
            if (SelectedItem is not Layer layer)
                return;
            SelectedLayerItem = new LayerItem(layer);
            e.Handled = true;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // These checks stop feedback. When layer "Roads" is chosen, OnSelectedLayerItemChanged
            // sets Text to "Roads" and raises TextChanged, but the name matches, so no new
            // LayerItem is built.
            if (SelectedLayerItem?.Item != null && string.Equals(SelectedLayerItem.Item.Path, this.Text))
                return;

            if (SelectedLayerItem?.Layer != null && string.Equals(SelectedLayerItem.Layer.Name, this.Text))
                return;

            // The name must match exactly and case-sensitively. A single match selects that layer;
            // no match or duplicate names fall through to path handling.
            var layers = _layers.WhereEx(layer => string.Equals(this.Text, layer.Name)).ToList();

            if (layers.Count == 1)
            {
                if (layers[0] is not Layer layer)
                    return;
                SelectedLayerItem = new LayerItem(layer);
                e.Handled = true;
                return;
            }

            // The typed text is handed to ItemFactory as a path.
            var item = ItemFactory.Instance.Create(this.Text);

            // A created item becomes the selection. If nothing is created, the selection is
            // cleared to null. When the selection was already null, only the event is raised, so
            // listeners still see the new text.
            if (SelectedLayerItem is not null || item is not null)
                SelectedLayerItem = item is not null ? new LayerItem(item) : null;
            else
                InvokeDebouncedSelectedLayerItemUpdateEvent();

            e.Handled = true;
        }
    }
}
