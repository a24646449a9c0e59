/*
 * Backs the layer display-effects panel with two lists: a gallery of effect types that can be
 * added, and an ordered list of the effects now on the selected layer. InitializeLayerEffects
 * fills the gallery and reads the layer's CIM definition on the queued task. While it does so, it
 * pairs brightness with contrast in one entry and disables the gallery buttons of raster effects
 * already present. Adding, removing, reordering, renaming, toggling or editing an effect goes
 * through UpdateLayerEffects. When auto-apply is off, that method only marks the parent as
 * modified; otherwise it serializes the old and new effects and applies them to the layer. The
 * selected layer, the readiness, busy and auto-apply state, and the Modified flag all live in the
 * parent view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    /// <summary>
    /// Each details view model it creates gets a reference to this instance, and the public Effect
    /// methods rewrite the layer's effects after an item changes.
    /// </summary>
    public class LayerEffectPropertiesViewModel : ViewModelBase, IDisplayEffectUpdated
    {
        #region Private fields

        /// <summary>
        /// Owner of the selected layer and of the readiness, auto-apply, busy and Modified state;
        /// almost every method here reads or writes it.
        /// </summary>
        private LayerFeatureEffectsViewModel _parentViewModel;

        /// <summary>
        /// Set true only for an update started with scrollIntoView, and set back to false when that
        /// update ends or cannot get the busy state.
        /// </summary>
        private bool _scrollToLastItem = false;

        // used to show/hide the add effect gallery and current display effects gallery
        private bool _areThereDisplayEffects = false;

        /// <summary>
        /// Built in the constructor; it can execute only after the parent reports
        /// ViewModelInitialized.
        /// </summary>
        private RelayCommand _effectsGalleryItemDoubleClickedCmd;

        private bool _dragDropEnabled = true;
        /// <summary>
        /// Exposed for binding; DragDropEnabled toggles whether they act, through DisableDragDrop
        /// and EnableDragDrop.
        /// </summary>
        private DisplayEffectDetailsDragHandler _dragHandler = new DisplayEffectDetailsDragHandler();
        private DisplayEffectDetailsDropHandler _dropHandler = new DisplayEffectDetailsDropHandler();

        #region "add effect gallery" stuff
        private bool _addEffectsGalleryExpanded = true;

        /// <summary>
        /// Each collection has its own lock, which is registered with the collection-binding helper
        /// so the collection can be changed off the UI thread while it is bound.
        /// </summary>
        private Object _addEffectGalleryItemsLock = new object();
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
        private ObservableCollection<DisplayEffectGalleryItemViewModel> _addEffectGalleryItems =
            new ObservableCollection<DisplayEffectGalleryItemViewModel>();
#endregion

        private Object _currentDisplayEffectsLock = new object();
        private ObservableCollection<DisplayEffectDetailsViewModel> _currentDisplayEffects =
            new ObservableCollection<DisplayEffectDetailsViewModel>();
#endregion

        #region Constructor

        public LayerEffectPropertiesViewModel(LayerFeatureEffectsViewModel layerFeatureEffectsViewModel )
        {
            _parentViewModel = layerFeatureEffectsViewModel;

            // The execute delegate passes the command parameter, which is the gallery item, as
            // sender, and it awaits the add so the layer update runs before the command finishes.
            _effectsGalleryItemDoubleClickedCmd = new RelayCommand(async (object sender) => await this.EffectGalleryItemDoubleClicked(sender), () => 
            {
                return _parentViewModel.ViewModelInitialized;
            }, true, true);
        }

        /// <summary>
        /// The finalizer passes true, and Dispose then skips disconnecting the command; only an
        /// explicit Dispose(false) disconnects it.
        /// </summary>
        ~LayerEffectPropertiesViewModel()
        {
            Dispose(true);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// A true argument means the call comes from the finalizer, and in that case nothing is
        /// released; the Disposed flag stops any work once a caller has set it.
        /// </summary>
        public void Dispose(bool garbageCollector)
        {
            if (Disposed) return;

            if (!garbageCollector)
            {
                _effectsGalleryItemDoubleClickedCmd?.Disconnect();
            }
        }

        public bool Disposed { get; set; }

        #endregion

        #region Public properties

        public bool ScrollToLastItem
        {
            get { return _scrollToLastItem; }
            set
            {
                SetProperty(ref _scrollToLastItem, value, nameof(ScrollToLastItem));
            }
        }

        public bool DragDropEnabled
        {
            get { return _dragDropEnabled; }
            set
            {
                SetProperty(ref _dragDropEnabled, value, nameof(DragDropEnabled));
            }
        }

        public DisplayEffectDetailsDragHandler DragHandler
        {
            get { return _dragHandler; }
        }

        public DisplayEffectDetailsDropHandler DropHandler
        {
            get { return _dropHandler; }
        }

        public bool AddEffectsGalleryExpanded
        {
            get
            {
                return _addEffectsGalleryExpanded;
            }

            set
            {
                SetProperty(ref _addEffectsGalleryExpanded, value, nameof(AddEffectsGalleryExpanded));
            }
        }

        public ObservableCollection<DisplayEffectGalleryItemViewModel> AddEffectGalleryItems
        {
            get
            {
                // needed to allow the gallery to be bound to a CollectionContainer, 
                // which is needed to be able to bind the gallery to a collection in a background Task
                _collectionBindingHelper.EnableCollectionSynchronization(_addEffectGalleryItems, _addEffectGalleryItemsLock);

                return _addEffectGalleryItems;
            }

            // The getter registers whichever collection the field holds at each read, so a
            // collection assigned here is synchronized the next time it is read.
            set
            {
                    SetProperty(ref _addEffectGalleryItems, value, nameof(AddEffectGalleryItems));
            }
        }

        public ObservableCollection<DisplayEffectDetailsViewModel> CurrentDisplayEffects
        {
            get
            {
                // needed to allow the gallery to be bound to a CollectionContainer, 
                // which is needed to be able to bind the gallery to a collection in a background Task
                _collectionBindingHelper.EnableCollectionSynchronization(_currentDisplayEffects, _currentDisplayEffectsLock);

                return _currentDisplayEffects;
            }

            set
            {
                SetProperty(ref _currentDisplayEffects, value, nameof(CurrentDisplayEffects));
            }
        }

        public bool AreThereDisplayEffects
        {
            get { return _areThereDisplayEffects; }

            set
            {
                SetProperty(ref _areThereDisplayEffects, value, nameof(AreThereDisplayEffects));
            }
        }

        public ICommand EffectsGalleryItemDoubleClickedCmd
        {
            get
            {
                return _effectsGalleryItemDoubleClickedCmd;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Adds one entry built from the gallery item's Name. The factory returns a list because
        /// one entry can hold a pair of effects, as with brightness and contrast. Returns at once
        /// when the sender is not a gallery item or the parent is not initialized.
        /// </summary>
        public Task EffectGalleryItemDoubleClicked(object sender)
        {
            DisplayEffectGalleryItemViewModel displayEffectGalleryItemVM = sender as DisplayEffectGalleryItemViewModel;
            if (displayEffectGalleryItemVM == null) return Task.FromResult(0);

            if (!_parentViewModel.ViewModelInitialized) 
                return Task.FromResult(0);

            List<CIMDisplayEffect> clickedCIMDisplayEffect = DisplayEffectsFactory.CreateDisplayEffect(displayEffectGalleryItemVM.Name);

            // The raster check applies only when the factory returns exactly one raster effect.
            // Its button is disabled even when the add is then refused, so a second copy of the
            // same raster type cannot be offered.
            if (clickedCIMDisplayEffect.Count() == 1 && clickedCIMDisplayEffect.FirstOrDefault() is CIMRasterDisplayEffect)
            {
                displayEffectGalleryItemVM.IsEnabled = false;

                // Compares types using only the first effect of each current entry, which is the
                // effect a raster entry holds.
                DisplayEffectDetailsViewModel currentRasterEffect = CurrentDisplayEffects.FirstOrDefault(x => x.CIMDisplayEffects.FirstOrDefault().GetType() ==
                                                                              clickedCIMDisplayEffect.FirstOrDefault().GetType());

                // found a raster display effect that was already in the current display effects gallery
                if (currentRasterEffect != null)
                {
                    // only allow 1 type of each raster display effect to be added
                    return Task.FromResult(0);
                }     
                // continue on because the raster effect was not found in the Current Display Effects gallery 
            }

            // The new entry is expanded and appended last. scrollIntoView true makes the view jump
            // to it, and redraw follows the parent's LayerEffectsEnabled.
            DisplayEffectDetailsViewModel newEffectDetailsViewModel = DisplayEffectsFactory.CreateDisplayEffectDetailsViewModel(clickedCIMDisplayEffect, DisplayEffectItemType.AddEffect_Layer, this);
            newEffectDetailsViewModel.EffectExpanded = true;

            CurrentDisplayEffects.Add(newEffectDetailsViewModel);
            DoWeHaveAnyEffects();

            return UpdateLayerEffects(_parentViewModel.LayerEffectsEnabled, false, true);
        }

        /// <summary>
        /// Re-applies the whole list after an effect's properties change, redrawing only if layer
        /// effects are enabled.
        /// </summary>
        public Task EffectPropertiesUpdated()
        {
            if (!_parentViewModel.ViewModelInitialized)
                return Task.FromResult(0);

            return UpdateLayerEffects(_parentViewModel.LayerEffectsEnabled, false);
        }

        /// <summary>
        /// Same path as a property change: the full list is rebuilt, so a disabled effect is left
        /// out or marked by the factory when it builds the array.
        /// </summary>
        public Task EffectEnabledDisabled()
        {
            if (!_parentViewModel.ViewModelInitialized)
                return Task.FromResult(0);

            return UpdateLayerEffects(_parentViewModel.LayerEffectsEnabled, false);
        }

        /// <summary>
        /// Passes redraw as false whatever the enabled state, while still writing the new names
        /// into the layer definition.
        /// </summary>
        public Task EffectRenamed()
        {
            if (!_parentViewModel.ViewModelInitialized)
                return Task.FromResult(0);

            return UpdateLayerEffects(false, false);
        }

        /// <summary>
        /// Removing a raster entry turns its gallery button back on, matching the button whose Name
        /// maps to the removed effect's type, so that type can be added again.
        /// </summary>
        public Task EffectRemoved(DisplayEffectDetailsViewModel removedEffect)
        {
            if (!_parentViewModel.ViewModelInitialized) return Task.FromResult(0);

            if (removedEffect.CIMDisplayEffects.FirstOrDefault() is CIMRasterDisplayEffect)
            {
                // make sure to use the "Add effect" gallery button
                AddEffectGalleryItems.FirstOrDefault(x => DisplayEffectsFactory.GetDisplayEffectType(x.Name) ==
                                                          removedEffect.CIMDisplayEffects.FirstOrDefault().GetType())
                                                          .IsEnabled = true;
            }

            CurrentDisplayEffects.Remove(removedEffect);
            DoWeHaveAnyEffects();

            return UpdateLayerEffects(_parentViewModel.LayerEffectsEnabled, false);
        }

        /// <summary>
        /// Reorders entries only within the layer list: both items must be non-null and of the same
        /// item type, and only AddEffect_Layer is handled. Any other type falls through and does
        /// nothing.
        /// </summary>
        public Task DragDrop(DisplayEffectDetailsViewModel draggedItem, DisplayEffectDetailsViewModel targetItem)
        {
            if (draggedItem == null)
                return Task.FromResult(0);

            if (targetItem == null) return Task.FromResult(0);

            if (draggedItem.DisplayEffectItemType != targetItem.DisplayEffectItemType)
                return Task.FromResult(0);

            switch (draggedItem.DisplayEffectItemType)
            {
                case DisplayEffectItemType.AddEffect_Layer:
                    // Example with [A,B,C,D]: dropping D (3) on B (1) gives Move(3,2) and
                    // [A,B,D,C], and dropping A (0) on C (2) gives Move(0,2) and [B,C,A,D]. Either
                    // way the dragged item ends just after the target.
                    int draggedItemIdx = CurrentDisplayEffects.IndexOf(draggedItem);
                    int targetItemIdx = CurrentDisplayEffects.IndexOf(targetItem);

                    // items are the same; nothing to do
                    if (draggedItemIdx == targetItemIdx)
                        return Task.FromResult(0);

                    // the dragged item is after the target item in the collection
                    if (draggedItemIdx > targetItemIdx)
                    {
                        CurrentDisplayEffects.Move(draggedItemIdx, targetItemIdx + 1);
                    }
                    else
                    {
                        CurrentDisplayEffects.Move(draggedItemIdx, targetItemIdx);
                    }

                    // Always redraws, because order changes how the effects combine.
                    return UpdateLayerEffects(true, false);
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// Only flips the bound flag that the drag and drop handlers' host reads.
        /// </summary>
        public void DisableDragDrop()
        {
            DragDropEnabled = false;
        }

        public void EnableDragDrop()
        {
            DragDropEnabled = true;
        }
        #endregion

        #region Internal methods

        // redraws the layer using whatever the current display effects are in the gallery
        internal async Task UpdateLayerEffects(bool redraw, bool forceUpdate, bool scrollIntoView = false)
        {
            if (!forceUpdate && !_parentViewModel.AutoApplyEnabled)
            {
                _parentViewModel.Modified = true;
                return;
            }

            // Modified is cleared before the work starts and set again if the busy state cannot be
            // taken, so a skipped update stays pending.
            _parentViewModel.Modified = false;

            // Get the current error before setting any flags.
            string message = string.Empty;
            // Read before any flags are set, so the first flag call can keep reporting an error
            // that already existed.
            string priorErrorMessage = SymbolizerUtils.GetCurrentErrorMessageFromSymbologyContentProvider(_parentViewModel.SelectedLayer);

            if (scrollIntoView)
            {
                ScrollToLastItem = true;
            }

            // When SetBusy returns false no update happens; the scroll request is undone so the
            // view does not jump for an effect that was not applied.
            if (!_parentViewModel.SetBusy())
            {
                _parentViewModel.Modified = true;
                if (scrollIntoView)
                {
                    ScrollToLastItem = false;
                }
                return;
            }

            try
            {
                // Clear previous errors in content provider.
                SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_parentViewModel.SelectedLayer, true, true, !String.IsNullOrEmpty(priorErrorMessage), priorErrorMessage, true, null);

                string currentLayerEffectsXML = null;
                string updatedLayerEffectsXML = null;
                // On the queued task, reads the layer definition and builds both XML strings.
                // Either stays null when the layer has no effects or the factory returns no array.
                await QueuedTask.Run(() =>
                {
                    CIMBaseLayer updateLayer = _parentViewModel.SelectedLayer.GetDefinition();
                    if (updateLayer.LayerEffects != null)
                    {                       
                        currentLayerEffectsXML = XmlUtil.SerializeCartoXObject(updateLayer.LayerEffects);
                    }

                    CIMLayerEffect[] updatedLayerEffects = DisplayEffectsFactory.BuildUpdatedLayerEffectsArray(CurrentDisplayEffects, _parentViewModel.LockSizesAtSpecifiedScale, 
                                                                                                               _parentViewModel.ReferenceScale.Value);
                    if (updatedLayerEffects != null)
                    {                        
                        updatedLayerEffectsXML = XmlUtil.SerializeCartoXObject(updatedLayerEffects);
                    }

                    return;

                });

                var symbologyContentProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(_parentViewModel.SelectedLayer, false);

                // The content provider path wraps old and new XML in an operation object; with no
                // provider, or in test mode, the map authoring service is called directly with
                // only the new XML.
                if (symbologyContentProvider != null && !FrameworkApplication.TestMode)
                {
                    var updateOperation = new UpdateLayerEffectsOperation(_parentViewModel.SelectedLayer, currentLayerEffectsXML, updatedLayerEffectsXML, redraw, _parentViewModel.GetIdentifier());
                    await symbologyContentProvider.DoOperation(updateOperation);
                }
                else
                {
                    // DisplayEffects are not currently allowed for CSVLayers (for layer file), DimensionLayers, or AnnotationLayers. The UI disables
                    // DisplayEffects so we should not get here; if testing from Python using an AnnotationLayer, Effects will be ignored.
                    await QueuedTask.Run(() =>
                    {
                        MappingModule.Current.MapAuthoringService.UpdateLayerEffects(_parentViewModel.SelectedLayer.ProjectID, _parentViewModel.SelectedLayer.Map.URI,
                            _parentViewModel.SelectedLayer.URI, updatedLayerEffectsXML, redraw, _parentViewModel.GetIdentifier());

                    });
                }
            }
            catch (Exception ex)
            {
                // The exception is traced and not rethrown; instead message becomes the failure
                // text, which the finally block appends to the provider's error.
                System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");

                if (string.IsNullOrEmpty(message))
                    message += SymbolizerRes.RendererOperationFailed;
                else
                    message = message + System.Environment.NewLine + SymbolizerRes.RendererOperationFailed;
            }
            finally
            {
                // Set any updated error in content provider.
                string updatedErrorMessage = SymbolizerUtils.AppendToSymbologyContentProvideErrorMessage(_parentViewModel.SelectedLayer, message);
                // Runs on every path once busy has been set. The flags are
                // always rewritten with the final error state, and busy is always cleared.
                SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_parentViewModel.SelectedLayer, false, false, !String.IsNullOrEmpty(updatedErrorMessage), updatedErrorMessage, false, null);
                // A non-empty error is also raised through the content provider, so scripted
                // callers see an exception rather than a silent failure.
                if (!string.IsNullOrEmpty(updatedErrorMessage))
                {
                    // Add error to content Provider for scripting exception. Force exception for this case.
                    SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(_parentViewModel.SelectedLayer, true, updatedErrorMessage);
                }

                // Pairs with the successful SetBusy above; every path past that point reaches it.
                _parentViewModel.ClearBusy();

                // Resets the scroll request so later updates do not scroll unless they ask again.
                if (scrollIntoView)
                {
                    ScrollToLastItem = false;
                }
            }
        }

        /// <summary>
        /// Must run after each change to CurrentDisplayEffects so the panel's visibility and the
        /// parent's raster flag follow the list. Unlike the first-only checks elsewhere, it looks
        /// at every effect in every entry.
        /// </summary>
        private void DoWeHaveAnyEffects()
        {
            AreThereDisplayEffects = CurrentDisplayEffects.Count > 0;

            // if a raster display effect has been added, need to set the "has changed" flag to true; redraw of the renderer uses the
            // "has changed" flag to determine if a raster display effect has been changed
            _parentViewModel.AreThereAnyRasterDisplayEffects = CurrentDisplayEffects.Any(x => x.CIMDisplayEffects.Any(y => y is CIMRasterDisplayEffect));
        }

        /// <summary>
        /// Rebuilds both lists from the layer definition; it does nothing without a parent or a
        /// selected layer. With refresh false the lists are not cleared, so the nine gallery
        /// entries are appended to whatever is already there.
        /// </summary>
        internal async Task InitializeLayerEffects(bool refresh)
        {
            if (_parentViewModel == null || _parentViewModel.SelectedLayer == null) return;

            AreThereDisplayEffects = false;
            _parentViewModel.AreThereAnyRasterDisplayEffects = false;

            if (refresh)
            {
                AddEffectGalleryItems.Clear();
                CurrentDisplayEffects.Clear();
            }

            // Nine fixed gallery entries in this order; the view groups them by their Group
            // property.
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.InvertEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.HueRotateEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.GrayscaleEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.SaturateEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.SepiaEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.BrightnessContrastEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.BlurEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.BloomEffect));
            AddEffectGalleryItems.Add(new DisplayEffectGalleryItemViewModel(DisplayEffectsFactory.DropshadowEffect));

            // Grouping is set on the UI thread's default collection view, and a null view is
            // treated as an error.
            await Utilities.StartOnUIThread(new Action(() =>
            {
                var cvd = System.Windows.Data.CollectionViewSource.GetDefaultView(this.AddEffectGalleryItems);
                if (cvd == null)
                    throw new Exception("LayerEffectPropertiesViewModel Initialize : CollectionViewSource.GetDefaultView returned null");

                cvd.GroupDescriptions.Clear();
                cvd.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("Group"));
            }), DispatcherPriority.Normal, true);

            // ConfigureAwait(true) resumes on the captured context, so the collection changes
            // below happen there.
            CIMBaseLayer layerDef = await QueuedTask.Run(() =>
            {
                return _parentViewModel.SelectedLayer.GetDefinition();

            }).ConfigureAwait(true);

            // update UI
            _parentViewModel.LayerEffectsEnabled = layerDef.EnableLayerEffects;

            if (layerDef.LayerEffects == null) return;

            // Each effect in each layer effect becomes one entry, except brightness and contrast,
            // which share one entry. Example: [Contrast, Blur, Brightness] gives [Contrast,
            // Brightness] and [Blur], and the later Brightness is skipped. A lone Brightness gets
            // a new default CIMContrastEffect as its partner.
            foreach (CIMLayerEffect layerEffect in layerDef.LayerEffects)
            {
                // Reset for each layer effect, so pairing never reaches across layer effects and a
                // second brightness or contrast in the same one is dropped.
                bool containsBC = false;

                // create a DisplayEffectDetailsViewModel for every CIMDisplayEffect
                foreach (CIMDisplayEffect nextDisplayEffect in layerEffect.Effects)
                {
                    List<CIMDisplayEffect> cimDisplayEffects = new List<CIMDisplayEffect>(1) { nextDisplayEffect };

                    if (nextDisplayEffect is CIMBrightnessEffect)
                    {
                        if (containsBC) continue;

                        CIMDisplayEffect contrastEffect = layerEffect.Effects.FirstOrDefault(x => x is CIMContrastEffect);
                        if (contrastEffect == null)
                        {
                            contrastEffect = new CIMContrastEffect();
                        }

                        cimDisplayEffects.Add(contrastEffect);
                        containsBC = true;
                    }
                    else if (nextDisplayEffect is CIMContrastEffect)
                    {
                        if (containsBC) continue;

                        CIMDisplayEffect brightnessEffect = layerEffect.Effects.FirstOrDefault(x => x is CIMBrightnessEffect);
                        if (brightnessEffect == null)
                        {
                            brightnessEffect = new CIMBrightnessEffect();
                        }

                        cimDisplayEffects.Add(brightnessEffect);
                        containsBC = true;
                    }

                    CurrentDisplayEffects.Add(DisplayEffectsFactory.CreateDisplayEffectDetailsViewModel(cimDisplayEffects, DisplayEffectItemType.AddEffect_Layer, this));

                    // disable the raster display effect button since only 1 of each type of raster display effect is allowed 
                    if (nextDisplayEffect is CIMRasterDisplayEffect)
                    {
                        DisplayEffectGalleryItemViewModel rasterDisplayEffect =
                            AddEffectGalleryItems.FirstOrDefault(x => DisplayEffectsFactory.GetDisplayEffectType(x.Name) ==
                                                                      nextDisplayEffect.GetType());
                        if (rasterDisplayEffect != null)
                        {
                            rasterDisplayEffect.IsEnabled = false;
                        }
                    }
                }
            }

            // Sets the gallery visibility and the parent's raster flag from the loaded list.
            DoWeHaveAnyEffects();
        }
        #endregion
    }
}
