/*
 * Base for the renderer combo boxes that follow the layer selected in the table of contents.
 * update runs on every TOC selection change: it rebinds to the new layer, hooks that layer's
 * GALayerChanged event and asks the subclass to show the layer's current value. A user's pick is
 * written through set_selected_item, and layer changes reach on_galayer_changed. _cursel and
 * _canUpdateRenderer keep these two paths from feeding each other.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Geostatistics.Symbology;
using System.Windows;

namespace ArcGIS.Desktop.Geostatistics.Views
{
    abstract class combobox_base : ComboBox
    {
        /// <summary>
        /// The layer is held weakly, and the event hookup through WeakEventManager is weak too, so
        /// the combo box does not keep a removed layer alive.
        /// </summary>
        protected WeakReference<GALayer> _gaLayer = new WeakReference<GALayer>(null);
        private EventHandler<GALayerChangedEventArgs> eHandler_GALayerChanged;
        private bool _canUpdateRenderer = true;
        /// <summary>
        /// Index last shown or written. A value of -1 means none, and a selection change is then
        /// not written to the layer.
        /// </summary>
        protected int _cursel = -1;
        protected bool _asText = false;

        protected combobox_base()
        {
            TOCSelectionChangedEvent.Subscribe((_) => { update(); }, false);
            eHandler_GALayerChanged = new EventHandler<GALayerChangedEventArgs>(on_galayer_changed_internal);
        }

        protected override async void OnSelectionChange(ComboBoxItem item)
        {
            int new_val = this.ItemCollection.IndexOf(item);
            if (_cursel != -1 && _cursel != new_val && _canUpdateRenderer && _gaLayer.TryGetTarget(out GALayer gaLayer))
            {
                // The handler is detached while this combo box commits its own change, so that
                // change is not fed back through on_galayer_changed. The finally block reattaches
                // the handler even if the commit fails.
                WeakEventManager<GALayer, GALayerChangedEventArgs>.RemoveHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);

                try
                {
                    await set_selected_item(new_val, gaLayer);
                }
                catch { }
                finally
                {
                    WeakEventManager<GALayer, GALayerChangedEventArgs>.AddHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);
                }
            }
            _cursel = new_val;
        }

        /// <summary>
        /// Sealed and empty so the framework's OnUpdate callback does nothing; refreshing is driven
        /// by the TOC event and by layer changes instead.
        /// </summary>
        protected sealed override void OnUpdate() { }

        protected void update()
        {
            GALayer gaLayer = GASymbologyUtil.getSelectedLayer();
            _gaLayer.TryGetTarget(out GALayer old_layer);

            // For the same layer only Enabled is refreshed, so the handler is not attached a
            // second time.
            if (old_layer == gaLayer)
            {
                this.Enabled = old_layer != null;
                return;
            }

            if (old_layer != null)
                WeakEventManager<GALayer, GALayerChangedEventArgs>.RemoveHandler(old_layer, "GALayerChanged", eHandler_GALayerChanged);

            _gaLayer = new WeakReference<GALayer>(gaLayer);

            if (gaLayer != null)
            {
                WeakEventManager<GALayer, GALayerChangedEventArgs>.AddHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);
                update_cursel();
                this.Enabled = true;
            }
            else
            {
                if (this.SelectedIndex != -1) this.SelectedIndex =-1;
                if (_cursel != -1) _cursel = -1;
                this.Enabled = false;
            }
        }

        protected async void on_galayer_changed_internal(object src, GALayerChangedEventArgs args)
        {
            // Changes that arrive while one is being handled are dropped, and OnSelectionChange
            // does not write back during handling.
            if (!_canUpdateRenderer)
                return;

            _canUpdateRenderer = false;
            try
            {
                await on_galayer_changed(src, args);
            }
            catch { }
            finally
            {
                _canUpdateRenderer = true;
            }
        }

        protected virtual System.Threading.Tasks.Task on_galayer_changed(object src, GALayerChangedEventArgs args)
        {
            return Task.FromResult(0);
        }

        protected abstract void update_cursel();
        protected abstract Task set_selected_item(int idx, GALayer gaLayer);
    }
}
