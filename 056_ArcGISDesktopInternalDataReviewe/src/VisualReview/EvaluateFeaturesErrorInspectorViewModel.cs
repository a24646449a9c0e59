/*
 * A dockable pane that takes a snapshot of the active map's feature selection and shows it as a
 * tree of layers and feature IDs. It lets the user step through features and geometry parts and
 * shows the current feature's attributes read-only. It can mark the chosen features as visual
 * review errors, with an optional point, line or polygon sketch used as the error geometry. All
 * state is kept per map URI in three dictionaries guarded by _lockMapCache. OnShow subscribes to
 * events and calls InitializeMapSelection, which fills the selection and location caches and
 * builds the tree. Navigation selects tree items on the UI dispatcher, which runs
 * TreeItemsSelected to update the location, inspector and map. Commit reads the sketch flags on
 * the tree items, pulls the sketch geometries, deletes the sketch rows and then records the
 * errors.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview;
using static ArcGIS.Desktop.Internal.DataReviewer.Constants;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.VisualReview;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using SketchTool = ArcGIS.Desktop.Internal.Editing.SketchTool;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class EvaluateFeaturesErrorInspectorViewModel : DockPane
    {
        #region Private Data and properties

        /// <summary>
        /// Holds at most one sketch layer per geometry kind for a single map. The indexer maps
        /// Point, Polyline and Polygon to the three fields, and any other geometry type, such as
        /// Multipoint, throws ArgumentOutOfRangeException for both get and set.
        /// </summary>
        private class SketchLayersContainer
        {
            public FeatureLayer SketchPointLayer;
            public FeatureLayer SketchLineLayer;
            public FeatureLayer SketchPolygonLayer;
            public FeatureLayer this[GeometryType geomType]
            {
                get
                {
                    switch (geomType)
                    {
                        case GeometryType.Point: return SketchPointLayer;
                        case GeometryType.Polyline: return SketchLineLayer;
                        case GeometryType.Polygon: return SketchPolygonLayer;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(geomType));
                    }
                }
                set
                {
                    switch (geomType)
                    {
                        case GeometryType.Point: SketchPointLayer = value; break;
                        case GeometryType.Polyline: SketchLineLayer = value; break;
                        case GeometryType.Polygon: SketchPolygonLayer = value; break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(geomType));
                    }
                }
            }

            /// <summary>
            /// Returns only the layers that are set, in the order point, line, polygon, or an empty
            /// list. CleanupTemporaryLayers relies on this, because it takes element 0 only from
            /// lists it has checked to be non-empty.
            /// </summary>
            public List<FeatureLayer> GetLayers()
            {
                var lst = new List<FeatureLayer>();
                if (SketchPointLayer != null)
                    lst.Add(SketchPointLayer);
                if (SketchLineLayer != null)
                    lst.Add(SketchLineLayer);
                if (SketchPolygonLayer != null)
                    lst.Add(SketchPolygonLayer);

                return lst;
            }
        }

        /// <summary>
        /// A tree feature node with three flags that record which kind of sketch exists for that
        /// feature. The sketch handler clears all three before setting one, and commit, undo and
        /// cleanup clear all three. SetProperty raises change notifications so the bound tree
        /// glyphs update.
        /// </summary>
        private class EvaluateEIFeaturesFeatureTreeViewItem : EvaluateFeaturesFeatureTreeViewItem
        {
            private bool _hasPointSketch;
            private bool _hasLineSketch;
            private bool _hasPolygonSketch;

            public EvaluateEIFeaturesFeatureTreeViewItem(EvaluateFeaturesLayerTreeViewItem parent, long featureId) : base(parent, featureId)
            {
            }

            public bool HasPointSketch
            {
                get
                {
                    return _hasPointSketch;
                }
                set
                {
                    SetProperty(ref _hasPointSketch, value, nameof(HasPointSketch));
                }
            }

            public bool HasLineSketch
            {
                get
                {
                    return _hasLineSketch;
                }
                set
                {
                    SetProperty(ref _hasLineSketch, value, nameof(HasLineSketch));
                }
            }

            public bool HasPolygonSketch
            {
                get
                {
                    return _hasPolygonSketch;
                }
                set
                {
                    SetProperty(ref _hasPolygonSketch, value, nameof(HasPolygonSketch));
                }
            }
        }
        /// <summary>
        /// For each map URI, the current navigation position: layer, feature ID, index of that ID
        /// in the layer's stored ID list, part data and geometry. An Index of -1 means a whole
        /// layer, not a single feature, is current.
        /// </summary>
        private readonly Dictionary<string, SelectionLocation> _taldaFenLocation = new Dictionary<string, SelectionLocation>();

        /// <summary>
        /// For each map URI, the captured selection as an ordered list of (layer, object IDs). The
        /// list order defines the tree order, the Next/Previous order and the result of
        /// IndexOfLayer.
        /// </summary>
        private readonly Dictionary<string, List<KeyValuePair<BasicFeatureLayer, List<long>>>> _taldaFenSelection = new Dictionary<string, List<KeyValuePair<BasicFeatureLayer, List<long>>>>();
        /// <summary>
        /// For each map URI, the sketch layers found or added for that map. GetSketchLayer fills it
        /// lazily, and CleanupTemporaryLayers and OnLayerRemoved empty it.
        /// </summary>
        private readonly Dictionary<string, SketchLayersContainer> _taldaFenSketchLayers = new Dictionary<string, SketchLayersContainer>();

        /// <summary>
        /// Guards the three per-map dictionaries and the direct writes to _uIPropertiesViewModel.
        /// Helpers such as GetCurrentLocation take this lock again while a caller already holds it,
        /// which works because Monitor locks are reentrant on the same thread.
        /// </summary>
        private readonly object _lockMapCache = new object();
        /// <summary>
        /// Lets only one sketch activation run at a time, so two quick clicks cannot both create
        /// templates or sketch layers.
        /// </summary>
        private readonly SemaphoreSlim _lockSketchSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Lets only one TreeItemsSelected run at a time, so location, inspector and map selection
        /// updates from quick successive tree selections do not interleave.
        /// </summary>
        private readonly SemaphoreSlim _lockSelectionChangedSemaphore = new SemaphoreSlim(1);        

        /// <summary>
        /// Event subscription tokens, where null means not subscribed. OnShow subscribes only when
        /// a token is null, and OnHidden unsubscribes and resets each one. _mapSelectionToken is
        /// managed separately through SubscribeMapSelection.
        /// </summary>
        private SubscriptionToken _closedMapToken;
        private SubscriptionToken _activeMapToken;
        private SubscriptionToken _layerRemovedToken;
        private SubscriptionToken _activeToolToken;
        private SubscriptionToken _mapSelectionToken;
        private SubscriptionToken _layerOrderToken;
        private SubscriptionToken _activeTemplateChanged;
        private SubscriptionToken _editCompletedToken;
        private SubscriptionToken _visualReviewDescriptionsChanged;

        private readonly EmbeddableControl _attributeViewModel;

        /// <summary>
        /// The tool that was active before the select tool was switched on. OnMapSelectionChanged
        /// restores it after one selection is made.
        /// </summary>
        private string _lastToolId;
        private bool _isSelectToolActive;

        /// <summary>
        /// Flags behind CommitEnabled, SketchEnabled and the disabled tooltips. CanCommitFeature
        /// sets the error layer, description and selection flags, and
        /// CheckVisualReviewCapabilityAsync sets the three visual review flags.
        /// </summary>
        private bool _isRefreshActive;
        private bool _isInitialized;
        private bool _errorDescriptionIsFilled;
        private bool _featuresIsSelected;
        private bool _visualReviewEnabled;
        private bool _visualReviewSupported;
        private bool _visualReviewSketchEnabled;
        private bool _hasErrorLayers;

        private string _selectionIconURI;
        /// <summary>
        /// The geometry kind of the sketch started from this pane, or null when no such sketch tool
        /// is active. Tool or template changes reset it to null.
        /// </summary>
        private MapCoortinateToolGeometryType? _sketchMode;
        private VisualReviewErrorInspectorResultPropertiesViewModel _uIPropertiesViewModel;

        public EvaluateFeaturesTreeViewModel TreeViewModel { get; } = new EvaluateFeaturesTreeViewModel();

        public EvaluateFeaturesErrorInspectorViewModel()
        {
            // Each navigation command pairs OnExecuteNavigation with a CanExecute check of the
            // same NavigationType, so the buttons enable and disable from the current location.
            FirstFeatureClicked = new RelayCommand(() => OnExecuteNavigation(NavigationType.FirstFeature), () =>
            {
                return CanExecuteNavigation(NavigationType.FirstFeature);
            }, true, false);

            LastFeatureClicked = new RelayCommand(() => OnExecuteNavigation(NavigationType.LastFeature), () =>
            {
                return CanExecuteNavigation(NavigationType.LastFeature);
            }, true, false);

            NextFeatureClicked = new RelayCommand(() => OnExecuteNavigation(NavigationType.NextFeature), () =>
            {
                return CanExecuteNavigation(NavigationType.NextFeature);
            }, true, false);

            PreviousFeatureClicked = new RelayCommand(() => OnExecuteNavigation(NavigationType.PreviousFeature), () =>
            {
                return CanExecuteNavigation(NavigationType.PreviousFeature);
            }, true, false);

            PreviousPartClicked = new RelayCommand(() => OnExecuteNavigation(NavigationType.PreviousPart), () =>
            {
                return CanExecuteNavigation(NavigationType.PreviousPart);
            }, true, false);

            NextPartClicked = new RelayCommand(() => OnExecuteNavigation(NavigationType.NextPart), () =>
            {
                return CanExecuteNavigation(NavigationType.NextPart);
            }, true, false);

            FlashFeatureClicked = new RelayCommand(OnFlashFeature, CanFlashFeature, true, false);
            CommitFeatureClicked = new RelayCommand(OnCommitFeature, CanCommitFeature, true, false);
            RefreshSelectionClicked = new RelayCommand(OnRefreshButtonClicked, CanRefreshSelection, true, false);
            // The command parameter is cast with "as", so a value that is not a
            // MapCoortinateToolGeometryType becomes null and OnSketchButtonClicked then does
            // nothing. CanExecute is always true; the button is enabled through the SketchEnabled
            // binding instead.
            SketchCommand = new RelayCommand(o => OnSketchButtonClicked(o as MapCoortinateToolGeometryType?), () => true, true, true);
            SelectionIconURI = GetSelectionSetIcon();

            // Loads the default descriptions without a data connection. The continuation runs only
            // when the task succeeds, and it assigns the result only if
            // LoadVisualReviewErrorDescriptions has not already stored a layer-specific set, so
            // the later, more specific set is not overwritten.
            DataReviewerModule.GetVisualReviewRuleDescriptionsAsync(null, 11).ContinueWith((x) =>
            {
                lock (_lockMapCache)
                {
                    if (_uIPropertiesViewModel == null)
                        _uIPropertiesViewModel = x.Result;
                }
                NotifyPropertyChanged(() => UIPropertiesViewModel);
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
   
            // The inspector is read-only. The embeddable control returns a view model, which
            // OnShow opens and OnHidden closes, and the user control exposed as AttributeView.
            AttributeInspector = new Inspector { AllowEditing = false };
            var (vm, c) = AttributeInspector.CreateEmbeddableControl();
            _attributeViewModel = vm;
            AttributeView = c;
        }

        public ICommand FirstFeatureClicked { get; }

        public ICommand LastFeatureClicked { get; }

        public ICommand NextFeatureClicked { get; }

        public ICommand PreviousFeatureClicked { get; }

        public ICommand PreviousPartClicked { get; }

        public ICommand NextPartClicked { get; }

        public ICommand FlashFeatureClicked { get; }

        public ICommand CommitFeatureClicked { get; }

        public ICommand RefreshSelectionClicked { get; }

        public ICommand SketchCommand { get; }

        /// <summary>
        /// Checks CanExecuteNavigation again because state may have changed since the button's
        /// CanExecute was evaluated. Feature moves change the tree selection; part moves only zoom
        /// to one part of the stored geometry.
        /// </summary>
        private void OnExecuteNavigation(NavigationType type)
        {
            if (!CanExecuteNavigation(type))
                return;

            switch (type)
            {
                case NavigationType.NextFeature:
                case NavigationType.PreviousFeature:
                case NavigationType.FirstFeature:
                case NavigationType.LastFeature:
                    if (SetCurrentLocation(type))
                        NavigateToCurrentLocation();
                    break;
                case NavigationType.NextPart:
                case NavigationType.PreviousPart:
                    if (SetCurrentPart(type))
                        NavigateToPart();
                    break;
            }
        }

        /// <summary>
        /// Example: selection [(A,[10,20]),(B,[30])] with location (A, 10, index 0). FirstFeature
        /// returns false because that is already the first entry. LastFeature returns true because
        /// the last layer is B. Next and Previous wrap around, so they are true whenever the
        /// current layer is in the selection. Part moves need more than one part.
        /// </summary>
        private bool CanExecuteNavigation(NavigationType type)
        {
            lock (_lockMapCache)
            {
                // The third tuple element is the feature's index in its layer's stored ID list,
                // not a part index. See GetCurrentLocation.
                var (layer, _, index, partCount) = GetCurrentLocation();
                var selection = GetCurrentSelection();

                if (IsCurrentSelectionValid())
                {
                    switch (type)
                    {
                        case NavigationType.FirstFeature:
                            return layer != selection[0].Key || index != 0;
                        case NavigationType.LastFeature:
                            {
                                var (kvLayer, fids) = selection[selection.Count - 1];

                                if (kvLayer != null && fids != null)
                                    return layer != kvLayer || index != fids.Count - 1;
                            }
                            // Reached only when the last entry has a null layer or ID list, which
                            // disables LastFeature.
                            break;
                        case NavigationType.NextFeature:
                            return IsNextLocationValid(out _, out _);
                        case NavigationType.PreviousFeature:
                            return IsPreviousLocationValid(out _, out _);
                        case NavigationType.NextPart:
                        case NavigationType.PreviousPart:
                            return partCount > 1;
                    }
                }
            }

            return false;
        }


        private void OnFlashFeature()
        {
            var currentView = MapView.Active;

            if (currentView != null && CanFlashFeature())
            {
                var (layer, fid, _, _) = GetCurrentLocation();

                currentView.FlashFeature(layer as BasicFeatureLayer, fid);
            }
        }

        /// <summary>
        /// Requires a stored selection and a location that points at a feature. A layer-level
        /// location, with Index -1, cannot be flashed.
        /// </summary>
        private bool CanFlashFeature()
        {
            return MapView.Active != null && IsCurrentSelectionValid() && IsCurrentLocationValid();
        }

        /// <summary>
        /// Finds the target layer and feature items from the tree selection and groups their IDs by
        /// sketch kind. For each kind it reads that sketch layer's rows linked to the target table
        /// and takes their shapes as error geometry. It then deletes those sketch rows, records the
        /// geometry errors, and marks the remaining IDs as errors without geometry. Failures are
        /// shown in a message box.
        /// </summary>
        private async Task OnCommitFeature()
        {
            var sketchLayers = _taldaFenSketchLayers.GetValueOrDefault(MapView.Active?.Map?.URI)?.GetLayers() ?? new List<FeatureLayer>();

            try
            {
                var selectedItems = TreeViewModel?.ItemSelection?.SelectedItems;

                if ((selectedItems?.Count ?? 0) == 0)
                    return;

                List<EvaluateEIFeaturesFeatureTreeViewItem> selected = null;
                MapMember layer = null;

                // A layer node counts only when it is the sole selection, and then all of its
                // feature children are used.
                if (selectedItems is {Count: 1} && selectedItems[0] is EvaluateFeaturesLayerTreeViewItem item)
                {
                    layer = item.Layer;
                    selected = item.Children.OfType<EvaluateEIFeaturesFeatureTreeViewItem>().ToList();
                }
                else if (selectedItems is { Count: >= 1 } && selectedItems[0] is EvaluateEIFeaturesFeatureTreeViewItem)
                {
                    // When feature nodes are selected, the parent of the first node supplies the
                    // layer for the whole commit.
                    layer = (selectedItems[0].Parent as EvaluateFeaturesLayerTreeViewItem)!.Layer;
                    selected = selectedItems.OfType<EvaluateEIFeaturesFeatureTreeViewItem>().ToList();
                }

                if (layer == null || selected == null || selected.Count <= 0)
                    return;

                int layerID;

                if (layer != null)
                {
                    // A negative layer ID throws, and the outer catch shows the message to the
                    // user.
                    layerID = ((IInternalMapMember) layer).ID;

                    if (layerID >= 0)
                    {
                        var listOIDs = new List<long>();
                        var allSelectedOIDs = new List<long>();
                        var oidsByErrType = new Dictionary<ValidationErrorType, List<long>>();

                        foreach (var featureItem in selected)
                        {
                            allSelectedOIDs.Add(featureItem.ID);
                            // This if/else chain files a feature with several flags set under the
                            // first match in the order point, line, polygon.
                            if (featureItem.HasPointSketch)
                            {
                                if (oidsByErrType.TryGetValue(ValidationErrorType.Point, out var oids))
                                {
                                    oids.Add(featureItem.ID);
                                }
                                else
                                    oidsByErrType[ValidationErrorType.Point]  = new List<long>(1) { featureItem.ID};

                            }
                            else if (featureItem.HasLineSketch)
                            {
                                if (oidsByErrType.TryGetValue(ValidationErrorType.Polyline, out var oids))
                                {
                                    oids.Add(featureItem.ID);
                                }
                                else
                                    oidsByErrType[ValidationErrorType.Polyline]  = new List<long>(1) { featureItem.ID };
                            }
                            else if (featureItem.HasPolygonSketch)
                            {
                                if (oidsByErrType.TryGetValue(ValidationErrorType.Polygon, out var oids))
                                {
                                    oids.Add(featureItem.ID);
                                }
                                else
                                    oidsByErrType[ValidationErrorType.Polygon]  = new List<long>(1) { featureItem.ID };
                            }

                            // Flags are cleared for each selected item before any sketch rows are
                            // read, so if a later step throws, the items no longer show sketches.
                            featureItem.HasPointSketch = false;
                            featureItem.HasLineSketch = false;
                            featureItem.HasPolygonSketch = false;
                        }

                        // listOIDs starts with every selected ID. IDs that receive a sketch
                        // geometry are removed below, so each feature is recorded by only one of
                        // the two calls.
                        listOIDs.AddRange(allSelectedOIDs);
                        var features = new Dictionary<long, Geometry>();

                        foreach (var (errType, featureOIDs) in oidsByErrType)
                        {
                            // Passing false uses only sketch layers already cached for the active
                            // map and does not scan the map for more.
                            var sketchLayer = await GetSketchLayer(errType, false);
                            if (sketchLayer != null)
                            {
                                List<long> oids = new();
                                await QueuedTask.Run(() =>
                                {
                                    FeatureClass featureClass = ((FeatureLayer) sketchLayer).GetFeatureClass();
                                    // The query returns only sketch rows that point at the target
                                    // layer's table. Their FeatureObjectID is then matched in
                                    // memory against the selection, and a matching row is queued
                                    // for deletion even if that feature's flag names a different
                                    // sketch kind.
                                    string wknClause = new StringBuilder(@"FeatureClassID = ")
                                        .Append(((BasicFeatureLayer) layer).GetTable().GetID()).ToString();
                                    var queryFilter = new QueryFilter { WhereClause = wknClause };
                                    using RowCursor rowCursor = featureClass.Search(queryFilter, true);
                                    while (rowCursor.MoveNext())
                                    {
                                        using Feature feature = rowCursor.Current as Feature;
                                        long foid = Convert.ToInt64(feature[@"FeatureObjectID"]);
                                        if (allSelectedOIDs.Contains(foid))
                                        {
                                            oids.Add(feature.GetObjectID());
                                            if (featureOIDs.Contains(foid))
                                            {
                                                var shape = feature.GetShape();
                                                if (shape != null)
                                                {
                                                    // If several sketch rows exist for one feature, the
                                                    // shape read last wins. A row with no shape leaves
                                                    // the ID in listOIDs, so that feature is marked
                                                    // without geometry.
                                                    features[foid] = shape;
                                                    listOIDs.Remove(foid);
                                                }
                                            }
                                        }
                                    }
                                });

                                // Deletion runs as a separate edit operation for each sketch
                                // layer, before any error is recorded.
                                if (oids.Count > 0)
                                {
                                    var eo = new EditOperation();
                                    eo.Delete(sketchLayer, oids);
                                    await eo.ExecuteAsync();
                                }
                            }
                        }

                        if (features.Count > 0)
                        {
                            try
                            {
                                // A false result returns before the features without sketches are
                                // marked. An exception is shown, and they are still marked.
                                if (!await EditingModuleInternal.AddFeatureVisualReviewError(UIPropertiesViewModel.ErrorTypeValue,
                                        UIPropertiesViewModel.Description2,
                                        UIPropertiesViewModel.SelectedSeverity,
                                        new Dictionary<MapMember, List<(long, Geometry)>>
                                        {
                                            // Example: features 5, 6 and 7 are selected and only 6
                                            // has a line sketch with a shape. This dictionary
                                            // holds layer -> [(6, shape)], and listOIDs is left as
                                            // [5, 7].
                                            [layer] = features.Select(x => (x.Key, x.Value)).ToList()
                                        }))
                                    return;
                            }
                            catch (Exception ex)
                            {
                                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, LocalResources.EvaluateFeaturesViewRes.ErrorCaption);
                            }
                        }

                        // The remaining IDs go through the layer-ID based call, which takes no
                        // geometry.
                        if (listOIDs.Count > 0)
                            await EditingModuleInternal.SelectFeaturesMarkAsVisualReviewError(layerID,
                                UIPropertiesViewModel.ErrorTypeValue, UIPropertiesViewModel.Description2,
                                UIPropertiesViewModel.SelectedSeverity, listOIDs);
                    }
                    else
                        throw new InvalidOperationException("Invalid feature layer ID");
                }
            }
            catch (Exception ex)
            {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, LocalResources.EvaluateFeaturesViewRes.ErrorCaption);
            }
            finally
            {
                // Leaving the sketch tool raises ActiveToolChanged, and OnActiveToolChanged then
                // clears SketchMode.
                if (IsSkectToolActive)
                    await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
            }
        }

        /// <summary>
        /// Checks error layers, then description, then tree selection. The first failed check sets
        /// its flag to false and returns, so the later flags keep their earlier values.
        /// DisabledCommitTooltipValue reads the flags in the same order, so it reports the first
        /// failure. Every path raises CommitEnabled and SketchEnabled so the bindings re-read them.
        /// </summary>
        private bool CanCommitFeature()
        {
            if (!EditingModuleInternal.CanSelectFeaturesMarkAsVisualReviewError())
            {
                _hasErrorLayers = false;

                NotifyPropertyChanged(() => CommitEnabled);
                NotifyPropertyChanged(() => SketchEnabled);
                return false;
            }

            _hasErrorLayers = true;

            string descr = UIPropertiesViewModel?.Description ?? "";

            // A description made only of whitespace counts as empty, because trailing whitespace
            // is trimmed first.
            if (string.IsNullOrEmpty(descr.TrimEnd()))
            {
                _errorDescriptionIsFilled = false;

                NotifyPropertyChanged(() => CommitEnabled);
                NotifyPropertyChanged(() => SketchEnabled);
                return false;
            }

            _errorDescriptionIsFilled = true;

            if (TreeViewModel.ItemSelection.SelectedItems.Count == 0)
            {
                _featuresIsSelected = false;

                NotifyPropertyChanged(() => CommitEnabled);
                NotifyPropertyChanged(() => SketchEnabled);
                return false;
            }

            _featuresIsSelected = true;

            NotifyPropertyChanged(() => CommitEnabled);
            NotifyPropertyChanged(() => SketchEnabled);

            return true;
        }

        private async Task OnRefreshButtonClicked()
        {
            // IsRefreshActive is true while the reload runs, so a bound busy indicator can show
            // it.
            IsRefreshActive = true;

            await RefreshSelection();

            IsRefreshActive = false;
        }

        /// <summary>
        /// A sketch is allowed only when the location points at a feature and exactly one feature
        /// ID is involved: either one selected feature node, or a selected layer node whose stored
        /// list has exactly one ID. Zero or several IDs return false.
        /// </summary>
        private bool CanRunSketch()
        {
            if (!IsCurrentLocationValid())
                return false;

            var firstItem = TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault();

            var layerItem = (firstItem as EvaluateFeaturesLayerTreeViewItem) ?? (firstItem as EvaluateFeaturesFeatureTreeViewItem)?.Parent as EvaluateFeaturesLayerTreeViewItem;

            MapMember layer = layerItem?.Layer;

            int layerID;

            if (layer != null)
            {
                layerID = ((IInternalMapMember)layer).ID;

                if (layerID >= 0)
                {
                    var selItems = firstItem is EvaluateFeaturesLayerTreeViewItem? GetSelectionFeatureIDs(layer) : TreeViewModel.ItemSelection.SelectedItems.Cast<EvaluateFeaturesFeatureTreeViewItem>().Select(item => item.ID).ToList();

                    switch (selItems.Count)
                    {
                        case > 1:
                        case 0:
                            return false;
                        default:
                            return true;
                    }
                }
                else
                    throw new InvalidOperationException("Invalid feature layer ID");
            }

            return false;
        }
        /// <summary>
        /// Runs under the sketch semaphore. It maps the geometry kind to an error type, a tool ID
        /// and a template name, then finds or adds the matching sketch layer and finds or creates
        /// an editing template on it. It activates the sketch tool, fills the template's link
        /// fields, deletes the feature's earlier sketch rows and sets the new flag. Errors inside
        /// are shown in a message box.
        /// </summary>
        private async void OnSketchButtonClicked(MapCoortinateToolGeometryType? geometryTool)
        {
            string sketchTemplateName;
            BasicFeatureLayer sketchLayer;

            if (geometryTool != null && CanRunSketch())
            {
                using (await _lockSketchSemaphore.Lock())
                {
                    try
                    {
                        string currentMapRI = MapView.Active.Map.URI;

                        ValidationErrorType errType;
                        string toolName, contextToolbarID;

                        switch (geometryTool)
                        {
                            case MapCoortinateToolGeometryType.Point:
                                (errType, toolName, contextToolbarID) = (ValidationErrorType.Point, "esri_editing_SketchPointTool", "Browser Feature SketchPointErrors");
                                break;
                            case MapCoortinateToolGeometryType.Line:
                                (errType, toolName, contextToolbarID) = (ValidationErrorType.Polyline, "esri_editing_SketchLineTool", "Browser Feature SketchLineErrors");
                                break;
                            case MapCoortinateToolGeometryType.Polygon:
                                (errType, toolName, contextToolbarID) = (ValidationErrorType.Polygon, "esri_editing_SketchPolygonTool", "Browser Feature SketchPolygonErrors");
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(geometryTool));
                        }

                        // The template name reuses the context toolbar string, so each geometry
                        // kind gets its own template on its sketch layer.
                        sketchTemplateName = contextToolbarID;

                        sketchLayer = await GetSketchLayer(errType);

                        if (sketchLayer == null)
                        {
                            try
                            {
                                // If adding the sketch layers fails, the handler returns silently
                                // without a message.
                                await DataReviewerModule.AddSketchErrorLayersToMap(currentMapRI, errType);
                            }
                            catch
                            {
                                return;
                            }

                            // After the layers are added, the map is scanned again. If the layer
                            // is still missing, the thrown exception is shown to the user.
                            sketchLayer = await GetSketchLayer(errType) ?? throw new Exception("Sketch layer not found");
                        }

                        var templates = await EditingModuleInternal.TemplateManager.GetTemplatesAsync(MapView.Active.Map);

                        // A template must match both the name and this sketch layer, so a template
                        // with the same name on another layer is not reused.
                        var existingTemplate = templates.FirstOrDefault(x => x.Name == sketchTemplateName && x.Layer == sketchLayer);

                        EditingTemplate editingTemplate = existingTemplate ?? await EditingModuleInternal.TemplateManager.CreateTemplateAsync(sketchLayer, sketchTemplateName, null, null, toolName);

                        if (editingTemplate == null)
                            return;

                        // These tool and template changes raise ActiveToolChanged and
                        // ActiveTemplateChanged, and both handlers set SketchMode to null. That is
                        // why SketchMode is assigned only at the very end of this block.
                        await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");

                        await editingTemplate.ActivateDefaultToolAsync();

                        await FrameworkApplication.SetCurrentToolAsync(toolName);

                        await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(editingTemplate, sketchLayer.Map, true);

                        // Must run after the template becomes current, because it writes link
                        // values into that template's inspector. The delete and commit queries
                        // below rely on those values.
                        await UpdateTemplateAttributes(editingTemplate);

                        if (FrameworkApplication.ActiveTool is SketchTool sketch && errType is ValidationErrorType.Polyline or ValidationErrorType.Polygon)
                        {
                            sketch.ContextToolbarID = "esri_dataReviewer_SegmentSimpleLineSketchContextToolbar";
                        }

                        (MapMember layer, long featureId, _, _) = GetCurrentLocation();

                        // Uses First, so if the current layer or feature is no longer in the tree,
                        // InvalidOperationException is thrown and shown in the message box.
                        var recordedTreeViewModelItems = TreeViewModel.Items
                            .OfType<EvaluateFeaturesLayerTreeViewItem>()
                            .First(x => x.Layer == layer)
                            .Children
                            .OfType<EvaluateEIFeaturesFeatureTreeViewItem>()
                            .First(x => x.ID == featureId);


                        // Rows to delete are looked up in the layer of the feature's previous
                        // sketch kind when a flag is set, or else in the new sketch layer.
                        // Example: a point sketch exists and a line is requested, so the point
                        // layer's rows for this feature are deleted.
                        BasicFeatureLayer layerToClear = sketchLayer;

                        if (recordedTreeViewModelItems.HasPointSketch)
                            layerToClear = await GetSketchLayer(ValidationErrorType.Point, false) ?? layerToClear;

                        if (recordedTreeViewModelItems.HasLineSketch)
                            layerToClear = await GetSketchLayer(ValidationErrorType.Polyline, false) ?? layerToClear;

                        if (recordedTreeViewModelItems.HasPolygonSketch)
                            layerToClear = await GetSketchLayer(ValidationErrorType.Polygon, false) ?? layerToClear;

                        if (layerToClear != null)
                        {
                            var oids = new List<long>();

                            await (QueuedTask.Run(() =>
                                {
                                    FeatureClass featureClass = ((FeatureLayer) layerToClear).GetFeatureClass();
                                    // Matches exactly this feature: its table ID and its object
                                    // ID.
                                    string wknClause = new StringBuilder(@"FeatureClassID = ")
                                        .Append(((BasicFeatureLayer) layer).GetTable().GetID())
                                        .Append(@" AND FeatureObjectID = ").Append(featureId).ToString();
                                    var queryFilter = new QueryFilter { WhereClause = wknClause };
                                    using RowCursor rowCursor = featureClass.Search(queryFilter, true);
                                    while (rowCursor.MoveNext())
                                    {
                                        oids.Add(rowCursor.Current.GetObjectID());
                                    }
                                }
                                ));

                            if (oids.Count > 0)
                            {
                                var eo = new EditOperation {SelectModifiedFeatures = true};
                                eo.Delete(layerToClear, oids);
                                await eo.ExecuteAsync();
                            }
                        }

                        // All three flags are cleared before one is set, so no more than one flag
                        // is true for the item.
                        recordedTreeViewModelItems.HasPointSketch = false;
                        recordedTreeViewModelItems.HasLineSketch = false;
                        recordedTreeViewModelItems.HasPolygonSketch = false;

                        switch (geometryTool)
                        {
                            case MapCoortinateToolGeometryType.Point:
                                recordedTreeViewModelItems.HasPointSketch = true;
                                break;
                            case MapCoortinateToolGeometryType.Line:
                                recordedTreeViewModelItems.HasLineSketch = true;
                                break;
                            case MapCoortinateToolGeometryType.Polygon:
                                recordedTreeViewModelItems.HasPolygonSketch = true;
                                break;
                        }

                        SketchMode = geometryTool;
                    }
                    catch (Exception ex)
                    {
                        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, LocalResources.EvaluateFeaturesViewRes.ErrorCaption);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the current feature's object ID, the GlobalID value loaded in the read-only
        /// inspector and the feature's table ID into the template defaults. New sketch rows then
        /// carry the link fields that the delete, commit and cleanup queries filter on. A field
        /// missing from the template is skipped through Task.CompletedTask.
        /// </summary>
        private async Task UpdateTemplateAttributes(EditingTemplate template)
        {
            var (layer, featureId, _, _) = GetCurrentLocation();
            var featureClassID = await QueuedTask.Run(() => (layer as BasicFeatureLayer)?.GetTable()?.GetID());
            // Null when the loaded feature has no GlobalID field or nothing is loaded.
            var globalID = AttributeInspector.FirstOrDefault(x => x.FieldType == FieldType.GlobalID)?.CurrentValue;
            var inspector = template.Inspector;
            if (inspector != null)
            {
                await (inspector.FirstOrDefault(x => x.FieldName == @"FeatureObjectID")?.SetValueAsync(featureId) ?? Task.CompletedTask);
                await (inspector.FirstOrDefault(x => x.FieldName == @"FeatureGlobalID")?.SetValueAsync(globalID) ?? Task.CompletedTask);
                await (inspector.FirstOrDefault(x => x.FieldName == @"FeatureClassID")?.SetValueAsync(featureClassID) ?? Task.CompletedTask);
            }
        }

        private bool CanRefreshSelection()
        {
            return MapView.Active?.Map != null;
        }

        #endregion Commands

        #region Properties

        public string SelectionText => !HasSelection ? LocalResources.EvaluateFeaturesViewRes.SelectFeatures : LocalResources.EvaluateFeaturesViewRes.ChangeSelection;

        public string SelectionIconURI
        {
            get
            {
                return _selectionIconURI;
            }
            set
            {
                SetProperty(ref _selectionIconURI, value, () => SelectionIconURI);
            }
        }

        /// <summary>
        /// Chooses the toolbar icon from the last selection tool ID by case-sensitive substring
        /// checks, and the first match wins. With no tool recorded, the rectangle tool ID is
        /// assumed. An ID that matches none of the checks gets the generic select icon.
        /// </summary>
        private static string GetSelectionSetIcon()
        {
            string id = DataReviewerModule.MappingInternal.LastSelectionTool ?? "esri_mapping_selectByRectangleTool";

            if (id.Contains("Rectangle"))
                return @"SelectionSelectTool24";

            if (id.Contains("Circle"))
                return @"SelectionSelectCircleTool24";

            if (id.Contains("Lasso"))
                return @"SelectionSelectLassoTool24";

            if (id.Contains("Line"))
                return @"SelectionSelectLineTool24";

            if (id.Contains("Polygon"))
                return @"SelectionSelectPolygonTool24";

            if (id.Contains("Trace"))
                return @"SelectionSelectTraceTool24";

            return @"SelectionSelectTool24";
        }

        /// <summary>
        /// When set to true, it remembers the current tool and switches to the last selection tool.
        /// It unsubscribes from ActiveToolChanged during the switch, because OnActiveToolChanged
        /// would otherwise set this property straight back to false. It then listens for one map
        /// selection change. When set to false, it only drops the map selection subscription.
        /// </summary>
        public bool IsSelectToolActive
        {
            get
            {
                return _isSelectToolActive;
            }
            set
            {
                SetProperty(ref _isSelectToolActive, value, nameof(IsSelectToolActive));

                if (_isSelectToolActive)
                {
                    _lastToolId = FrameworkApplication.CurrentTool;
                    ActiveToolChangedEvent.Unsubscribe(_activeToolToken);
                    FrameworkApplication.CurrentTool = DataReviewerModule.MappingInternal.LastSelectionTool ?? "esri_mapping_selectByRectangleTool";
                    _activeToolToken = ActiveToolChangedEvent.Subscribe(OnActiveToolChanged, false);
                    SubscribeMapSelection(ref _mapSelectionToken, OnMapSelectionChanged);
                }
                else
                    SubscribeMapSelection(ref _mapSelectionToken, null);
            }
        }

        public bool IsRefreshActive
        {
            get
            {
                return _isRefreshActive;
            }
            set
            {
                SetProperty(ref _isRefreshActive, value, nameof(IsRefreshActive));
            }
        }

        public bool IsSkectToolActive => SketchMode != null;

        public Inspector AttributeInspector { get; }

        public UserControl AttributeView { get; }

        public VisualReviewErrorInspectorResultPropertiesViewModel UIPropertiesViewModel
        {
            get
            {
                return _uIPropertiesViewModel;
            }
            set
            {
                SetProperty(ref _uIPropertiesViewModel, value, () => UIPropertiesViewModel);
            }
        }

        /// <summary>
        /// True when the stored selection for the active map has at least one layer entry.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                return GetCurrentSelection()?.Count > 0;
            }
        }

        /// <summary>
        /// Returns the message for the first failing condition, in the order: error layers,
        /// description, selection, visual review enabled, visual review supported. When every flag
        /// passes, a general inspector message is returned.
        /// </summary>
        public string DisabledCommitTooltipValue
        {
            get
            {
                if (!_hasErrorLayers)
                    return LocalResources.EvaluateFeaturesViewRes
                        .DisabledCommitNoErrorLayersTooltip;

                if (!_errorDescriptionIsFilled)
                    return LocalResources.EvaluateFeaturesViewRes
                        .DisabledCommitErrorDescriptionTooltip;

                if (!_featuresIsSelected)
                    return LocalResources.EvaluateFeaturesViewRes
                        .DisabledCommitSelectedFeaturesTooltip;

                if (!_visualReviewEnabled)
                    return LocalResources.EvaluateFeaturesViewRes
                        .DisabledCommitSelectedFeaturesVRCapableTooltip;

                if (!_visualReviewSupported)
                    return LocalResources.EvaluateFeaturesViewRes
                        .DisabledCommitSelectedFeaturesNotSupportedTooltip;

                return LocalResources.EvaluateFeaturesViewRes
                    .DisabledCommitErrorInspectorTooltip;
            }
        }

        /// <summary>
        /// Conditions shared with commit reuse the commit tooltip. After those, a missing sketch
        /// capability has its own message, and otherwise the one-feature message is shown, matching
        /// what CanRunSketch requires.
        /// </summary>
        public string DisabledSketchTooltipValue
        {
            get
            {
                if (!_featuresIsSelected ||
                    !_visualReviewEnabled ||
                    !_visualReviewSupported ||
                    !_hasErrorLayers)
                    return DisabledCommitTooltipValue;

                if (!_visualReviewSketchEnabled)
                    return LocalResources.EvaluateFeaturesViewRes.DisabledSketchSelectedFeaturesNotSupportedTooltip;

                return LocalResources.EvaluateFeaturesViewRes
                    .DisabledSketchSelectedOnlyOneFeatureTooltip;
            }
        }

        /// <summary>
        /// The getter has a side effect: when it returns false it raises change notifications for
        /// both tooltip properties, so the bound tooltips re-read their text.
        /// </summary>
        public bool CommitEnabled
        {
            get
            {
                if (_errorDescriptionIsFilled  &&
                    _featuresIsSelected &&
                    _visualReviewEnabled &&
                    _visualReviewSupported &&
                    _hasErrorLayers)
                    return true;

                NotifyPropertyChanged(() => DisabledCommitTooltipValue);
                NotifyPropertyChanged(() => DisabledSketchTooltipValue);

                return false;
            }
        }

        /// <summary>
        /// Unlike commit, this does not need a filled description, but it does need CanRunSketch to
        /// pass, which requires a single current feature.
        /// </summary>
        public bool SketchEnabled
        {
            get
            {
                if (    _featuresIsSelected &&
                    _visualReviewEnabled &&
                    _visualReviewSupported &&
                    _hasErrorLayers &&
                    _visualReviewSketchEnabled
                    && CanRunSketch()
                    )
                    return true;

                NotifyPropertyChanged(() => DisabledSketchTooltipValue);

                return false;
            }
        }
        /// <summary>
        /// Also notifies IsSkectToolActive, because that property is derived from this value.
        /// </summary>
        public MapCoortinateToolGeometryType? SketchMode
        {
            get
            {
                return _sketchMode;
            }
            set
            {
                SetProperty(ref _sketchMode, value, () => SketchMode);
                NotifyPropertyChanged(() => IsSkectToolActive);
            }
        }

        #endregion Properties

        /// <summary>
        /// Setup runs only on the first visible show after construction or after OnHidden, because
        /// _isInitialized is reset there. The null checks stop a token from being subscribed twice.
        /// The selection is loaded last, after the event handlers are in place.
        /// </summary>
        protected override void OnShow(bool isVisible)
        {
            base.OnShow(isVisible);

            if (isVisible)
            {
                if (!_isInitialized)
                {
                    _isInitialized = true;

                    if (_closedMapToken == null)
                        _closedMapToken = MapClosedEvent.Subscribe(OnMapClosed);

                    if (_activeMapToken == null)
                        _activeMapToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);

                    if (_layerRemovedToken == null)
                        _layerRemovedToken = LayersRemovedEvent.Subscribe(OnLayerRemoved);

                    if (_activeToolToken == null)
                        _activeToolToken = ActiveToolChangedEvent.Subscribe(OnActiveToolChanged);

                    if (_layerOrderToken == null)
                        _layerOrderToken = LayersMovedEvent.Subscribe(OnLayesMoved);

                    if (_activeTemplateChanged == null)
                        _activeTemplateChanged = ActiveTemplateChangedEvent.Subscribe(OnActiveTempateChanged);
                    if (_editCompletedToken == null)
                        _editCompletedToken = EditCompletedEvent.Subscribe(OnEditCompletedEvent);
                    if (_visualReviewDescriptionsChanged == null)
                        _visualReviewDescriptionsChanged = VisualReviewDescriptionsChangedEvent.Subscribe(OnVisualReviewDescriptionsChanged);

                    _attributeViewModel.OpenAsync();

                    InitializeMapSelection();
                }
            }
        }


        /// <summary>
        /// If the user cancels the prompt to remove sketch layers, the pane is made visible again
        /// and nothing is torn down. Otherwise every event is unsubscribed, the inspector view
        /// model is closed, the tokens are reset and the sketch layers are emptied and removed.
        /// </summary>
        protected override void OnHidden()
        {
            if (!CanCleanupTemporaryLayers())
            {
                IsVisible = true;
                return;
            }

            _isInitialized = false;

            if (_closedMapToken != null)
                MapClosedEvent.Unsubscribe(_closedMapToken);

            if (_activeMapToken != null)
                ActiveMapViewChangedEvent.Unsubscribe(_activeMapToken);

            if (_layerRemovedToken != null)
                LayersRemovedEvent.Unsubscribe(_layerRemovedToken);

            if (_activeToolToken != null)
                ActiveToolChangedEvent.Unsubscribe(_activeToolToken);

            if (_layerOrderToken != null)
                LayersMovedEvent.Unsubscribe(_layerOrderToken);

            if (_activeTemplateChanged != null)
                ActiveTemplateChangedEvent.Unsubscribe(_activeTemplateChanged);

            if (_editCompletedToken != null)
                EditCompletedEvent.Unsubscribe(_editCompletedToken);
            
            if (_visualReviewDescriptionsChanged != null)
                VisualReviewDescriptionsChangedEvent.Unsubscribe(_visualReviewDescriptionsChanged);

            _attributeViewModel.CloseAsync();

            _closedMapToken = null;
            _activeMapToken = null;
            _layerRemovedToken = null;
            _layerOrderToken = null;
            _activeToolToken = null;
            _activeTemplateChanged = null;
            _editCompletedToken = null;
            _visualReviewDescriptionsChanged = null;

            CleanupTemporaryLayers();

            base.OnHidden();
        }

        /// <summary>
        /// Prompts only when some tree feature node has a sketch flag set. OK or no sketches
        /// returns true; Cancel returns false.
        /// </summary>
        public bool CanCleanupTemporaryLayers()
        {
            var errItems = TreeViewModel?.Items?
                .Where(x => x != null && x.Children.Any(y => y is EvaluateEIFeaturesFeatureTreeViewItem item &&
                                                             (item.HasLineSketch ||
                                                              item.HasPointSketch ||
                                                              item.HasPolygonSketch)))
                .ToArray();

            if (errItems is { Length: > 0 })
            {
                var response = ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
                    LocalResources.EvaluateFeaturesViewRes.RemoveSketchLayersWarning,
                    LocalResources.EvaluateFeaturesViewRes.RemoveSketchLayersTitle,
                    MessageBoxButton.OKCancel, MessageBoxImage.Question);

                if (response == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears every sketch flag in the tree. It then copies the non-empty sketch layer lists of
        /// every cached map under the lock and queues worker-thread work that deletes their rows
        /// and removes those layers from the map. The cache is cleared at once, without waiting for
        /// the queued work.
        /// </summary>
        public void CleanupTemporaryLayers()
        {
            var errItems = TreeViewModel?.Items?
                .Where(x => x != null && x.Children.Any(y => y is EvaluateEIFeaturesFeatureTreeViewItem item &&
                                                             (item.HasLineSketch ||
                                                              item.HasPointSketch ||
                                                              item.HasPolygonSketch)))
                .ToArray();

            if (errItems is { Length: > 0 })
            {
                foreach (var errItem in errItems)
                {
                    foreach (var child in errItem.Children)
                    {
                        if (child is EvaluateEIFeaturesFeatureTreeViewItem item)
                        {
                            item.HasLineSketch = false;
                            item.HasPointSketch = false;
                            item.HasPolygonSketch = false;
                        }
                    }
                }
            }

            lock (_lockMapCache)
            {
                var dictionary = new Dictionary<string, List<FeatureLayer>>();

                foreach (var (url, sketchLayes) in _taldaFenSketchLayers)
                {
                    List<FeatureLayer> lst = sketchLayes.GetLayers();

                    if (lst is {Count: > 0})
                        dictionary.TryAdd(url, lst);
                }

                // The queued task is not awaited, so the deletion runs after the lock is released
                // and after this method returns.
                QueuedTask.Run(async () =>
                {
                    foreach (var (_, lst) in dictionary)
                    {
                        // Every layer in one list comes from the same map's cache entry, so the
                        // first layer's map is used to remove them all.
                        MapMember mapMember = lst[0];

                        foreach (FeatureLayer layer in lst)
                        {
                            if (layer.ConnectionStatus == ConnectionStatus.Connected)
                            {
                                var oids = new List<long>();

                                FeatureClass featureClass = layer.GetFeatureClass();

                                // Matches every sketch row that is linked to any feature class, so
                                // all sketch content in the layer is deleted.
                                string wknClause = @"FeatureClassID is not NULL";
                                var queryFilter = new QueryFilter {WhereClause = wknClause};

                                using (RowCursor rowCursor = featureClass.Search(queryFilter, true))
                                while (rowCursor.MoveNext())
                                {
                                    var feature = rowCursor.Current as Feature;
                                    long FeatureOID = Convert.ToInt64(feature[@"FeatureObjectID"]);
                                    oids.Add(rowCursor.Current.GetObjectID());
                                }

                                if (oids.Count > 0)
                                {
                                    var eo = new EditOperation();

                                    eo.Delete(layer, oids);

                                    // Execute the operation
                                    await eo.ExecuteAsync();
                                }
                            }
                        }
                       
                        mapMember.Map.RemoveLayers(lst);
                    }
                });

                _taldaFenSketchLayers.Clear();
            }
        }

        /// <summary>
        /// Acts only when the closed pane was the last pane showing this map, so other open panes
        /// of the same map keep their cache. The sketch layer cleanup that follows covers every
        /// cached map, not only the closed one.
        /// </summary>
        private void OnMapClosed(MapClosedEventArgs args)
        {
            Map map = args?.MapPane?.MapView?.Map;

            if (map == null || MapUtilities.InternalMapping.GetMapPanes(map).Any(x => x != args?.MapPane))
                return;

            lock (_lockMapCache)
            {
                _taldaFenLocation.Remove(map.URI);
                _taldaFenSelection.Remove(map.URI);
            }

            CleanupTemporaryLayers();
        }

        /// <summary>
        /// Reloads for the newly active map. If that map's URI already has a stored selection, it
        /// is reused rather than read again.
        /// </summary>
        private void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
        {
            InitializeMapSelection();
        }

        /// <summary>
        /// For each removed layer: removes its entry from the stored selection and drops the map
        /// entry once it is empty; drops the location if it pointed at this layer; and drops the
        /// map's whole sketch layer cache, which GetSketchLayer rebuilds on demand. The inspector
        /// and tree are then brought in line.
        /// </summary>
        private void OnLayerRemoved(LayerEventsArgs args)
        {
            foreach (var layer in args.Layers)
            {
                lock (_lockMapCache)
                {
                    int index = IndexOfLayer(layer);

                    if (_taldaFenSelection.TryGetValue(layer.Map.URI, out var selection))
                    {
                        if (index > -1)
                            selection.RemoveAt(index);

                        if (selection?.Count == 0)
                            _taldaFenSelection.Remove(layer.Map.URI);
                    }

                    if (_taldaFenLocation.TryGetValue(layer.Map.URI, out var location) &&
                        location.Layer == layer)
                    {
                        _taldaFenLocation.Remove(layer.Map.URI);
                    }

                    _taldaFenSketchLayers.Remove(layer.Map.URI);
                }

                if (!IsCurrentLocationValid())
                {
                    // The inspector is cleared without being awaited once no valid feature
                    // location remains.
                    UpdateAttributeInspector(null, null).SafeNotAwait();
                }

                if (!IsCurrentSelectionValid())
                {
                    // No stored selection is left for the active map, so the tree is emptied.
                    TreeViewModel.Items = null;
                }
                else
                {
                    for (int i = 0; i < TreeViewModel.Items.Count; i++)
                    {
                        if (TreeViewModel.Items[i] is EvaluateFeaturesLayerTreeViewItem item && item.Layer == layer)
                        {

                            // The tree selection is cleared first when it includes the removed
                            // layer's node or any of its children.
                            if (TreeViewModel.Items[i].IsSelected || TreeViewModel.Items[i].IsChildSelected())
                                TreeViewModel.ItemSelection.ClearSelection();

                            TreeViewModel.Items.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any tool change turns off select mode, refreshes the icon because the last selection
        /// tool may have changed, and ends sketch mode.
        /// </summary>
        private void OnActiveToolChanged(ToolEventArgs args)
        {
            IsSelectToolActive = false;
            SelectionIconURI = GetSelectionSetIcon();
            SketchMode = null;
        }

        /// <summary>
        /// Runs only when a moved layer is part of the stored selection. It rebuilds the stored
        /// list in the map's flattened layer order, then moves the tree nodes to match. Example:
        /// stored [A,B] and the map now lists B before A gives [B,A]; at k=0, B is found at i=1 and
        /// moved to position 0.
        /// </summary>
        private void OnLayesMoved(LayerEventsArgs args)
        {
            if (args.Layers.Any(layer => IndexOfLayer(layer) > -1))
            {
                var layers = new List<MapMember>();

                lock (_lockMapCache)
                {
                    var oldSelection = _taldaFenSelection[args.Layers[0].Map.URI].ToList();
                    var selection = _taldaFenSelection[args.Layers[0].Map.URI] = new List<KeyValuePair<BasicFeatureLayer, List<long>>>();
                    foreach (var layer in args.Layers[0].Map.GetLayersAsFlattenedList())
                    {
                        int index = oldSelection.FindIndex(x => x.Key == layer);
                        if (index > -1)
                        {
                            selection.Add(oldSelection[index]);
                            layers.Add(layer);
                        }
                    }
                }

                for (int k = 0; k < layers.Count; k++)
                {
                    var layer = layers[k];

                    // The search starts at k because positions before k already hold their final
                    // layers.
                    for (int i = k; i < TreeViewModel.Items.Count; i++)
                    {
                        if ((TreeViewModel.Items[i] as EvaluateFeaturesLayerTreeViewItem).Layer == layer)
                        {
                            TreeViewModel.Items.Move(i, k);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reached only while select mode is subscribed. It reloads from the new map selection
        /// without awaiting, turns select mode off (which drops this subscription), and restores
        /// the tool that was active before.
        /// </summary>
        private void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
        {
            RefreshSelection();

            IsSelectToolActive = false;
            FrameworkApplication.CurrentTool = _lastToolId;
        }

        private void OnActiveTempateChanged(ActiveTemplateChangedEventArgs args)
        {
            SketchMode = null;
        }

        /// <summary>
        /// After an undo, the sketch tool is left and every feature's sketch flags are cleared,
        /// whatever the undo reverted.
        /// </summary>
        private async Task OnEditCompletedEvent(EditCompletedEventArgs args)
        {
            if (args.CompletedType == EditCompletedType.Undo)
            {
                if (IsSkectToolActive)
                    await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");

                var catTreeViewItems = TreeViewModel.Items.OfType<EvaluateFeaturesLayerTreeViewItem>().SelectMany(x=>x.Children).OfType<EvaluateEIFeaturesFeatureTreeViewItem>();
                foreach (var featureTreeViewItem in catTreeViewItems)
                {
                    featureTreeViewItem.HasPointSketch = false;
                    featureTreeViewItem.HasLineSketch = false;
                    featureTreeViewItem.HasPolygonSketch = false;
                }
            }
        }

        internal Task ZoomToSelectedItems()
        {
            return MoveToSelectedItems(true);
        }

        internal Task PanToSelectedItems()
        {
            return MoveToSelectedItems(false);
        }

        /// <summary>
        /// Uses the IDs from the tree selection and needs a ready active view.
        /// GetSelectedFromSelection throws for a selection it does not support, such as two layer
        /// nodes.
        /// </summary>
        private Task MoveToSelectedItems(bool needZoom)
        {
            var selected = GetSelectedFromSelection(out _);
            BasicFeatureLayer layer = selected.layer;
            if (layer != null)
            {
                var listOIDs = selected.listOIDs;
                if (listOIDs != null && listOIDs.Count > 0)
                {
                    var currentView = MapView.Active;
                    if (currentView != null && currentView.IsReady)
                    {
                        if (needZoom)
                            return currentView.ZoomToAsync(layer, listOIDs, null, false);


                        return currentView.PanToAsync(layer, listOIDs);
                    }
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Flashes only when exactly one feature node is selected and its ID is not negative.
        /// </summary>
        internal async Task FlashSelectedItem()
        {
            if (TreeViewModel != null && TreeViewModel.ItemSelection.SelectedItems.Count == 1 &&
                TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault() is EvaluateFeaturesFeatureTreeViewItem firstItem)
            {
                MapMember layer = (firstItem.Parent as EvaluateFeaturesLayerTreeViewItem).Layer;
                MapView currentView = MapView.Active;

                if (firstItem.ID > -1 && currentView?.IsReady == true)
                {
                    await QueuedTask.Run(() =>
                    {
                        currentView.FlashFeature(layer as BasicFeatureLayer, firstItem.ID);
                    });
                }
            }
        }

        /// <summary>
        /// Builds one layer node per stored entry, with one child per object ID, keeping the stored
        /// order. Returns null when the active map has no stored selection, which empties the tree.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> GetTreeViewItems()
        {
            var oidsByLayers = GetCurrentSelection();

            if (oidsByLayers == null)
                return null;

            var items = new ObservableCollection<TreeViewItemViewModel>();

            foreach (var (layer, list) in oidsByLayers)
            {
                var layerItem = new EvaluateFeaturesLayerTreeViewItem(TreeViewModel, null, layer, false);

                layerItem.Children = new ObservableCollection<TreeViewItemViewModel>(list.Select(x =>
                    new EvaluateEIFeaturesFeatureTreeViewItem(layerItem, x)));

                items.Add(layerItem);
            }

            return items;
        }

        /// <summary>
        /// Handles a change in the tree selection. It sets the location for the active map, leaves
        /// the sketch tool, loads the attributes and stores the geometry for part navigation. It
        /// then rechecks visual review capability, selects the features on the map, pans or zooms
        /// and flashes.
        /// </summary>
        internal async Task TreeItemsSelected()
        {
            var (layer, listOIDs, isLayerSelected) = GetSelectedFromSelection(out _);

            string currentMapURI = MapView.Active?.Map?.URI ?? layer?.Map?.URI;

            if (string.IsNullOrEmpty(currentMapURI))
                return;

            using (await _lockSelectionChangedSemaphore.Lock())
            {
                int indexOfLayer = IndexOfLayer(layer);

                // A missing layer, a layer not in the stored selection or an empty ID list drops
                // the location and clears the inspector.
                if (layer == null || indexOfLayer == -1 || (listOIDs?.Count ?? 0) == 0)
                {
                    lock (_lockMapCache)
                    {
                        _taldaFenLocation.Remove(currentMapURI);
                    }

                    await UpdateAttributeInspector(null, null);

                    return;
                }

                // A layer from a map other than the active one is ignored after this point.
                if (currentMapURI != layer.Map.URI)
                    return;

                lock (_lockMapCache)
                {
                    if (listOIDs.Count == 1)
                    {
                        // Example: stored (A,[10,20,30]) and feature 20 selected give Index 1.
                        // Several selected features leave the location unchanged, and a whole
                        // layer node gives a layer-level location with Index -1.
                        _taldaFenLocation[currentMapURI] = new SelectionLocation(layer, listOIDs[0],
                            _taldaFenSelection[currentMapURI][indexOfLayer].Value.IndexOf(listOIDs[0]), 1);
                    }
                    else if (isLayerSelected)
                    {
                        _taldaFenLocation[currentMapURI] = new SelectionLocation(layer, -1, -1, 1);
                    }
                }

                if (IsSkectToolActive)
                    await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");

                try
                {
                    await UpdateAttributeInspector(layer, listOIDs);
                }
                catch (Exception e)
                {
                    // Inspector load failures are reported as a notification, and the rest of the
                    // handler still runs.
                    FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification()
                    {
                        Message = e.Message + "\r\n" + e.StackTrace
                    });
                }

                if (AttributeInspector.HasGeometry)
                {
                    lock (_lockMapCache)
                    {
                        // Stored so NavigateToPart can zoom to parts without loading the feature
                        // again.
                        _taldaFenLocation[currentMapURI].Geometry = AttributeInspector.Shape;
                    }
                }

                // Updates the visual review flags and the CommitEnabled and SketchEnabled
                // notifications for this layer.
                await CheckVisualReviewCapabilityAsync(layer);

                await MapUtilities.SelectByFeatureIds(layer, listOIDs.ToArray());

                bool isPan = listOIDs.Count == 1 && (layer.ShapeType == mitaDorType.mitaDorPoint ||
                                                       (layer.ShapeType == mitaDorType.mitaDorMultipoint &&
                                                        GetCurrentLocation().partCount == 1));
                //Depending on the geometry, the item should be either panned or zoomed to.
                if (isPan)
                {
                    //For single points, pan to selection
                    await PanToSelectedItems();
                }
                else
                {
                    //For multiple points, polylines and polygons, zoom to selection
                    await ZoomToSelectedItems();
                }

                //After map is updated, flash selected item or items
                await FlashSelectedItem();
            }
        }

        /// <summary>
        /// Moves to the next ID in the current layer, wrapping to the next layer and from the last
        /// layer back to the first. Returns false only when the current layer is not in the stored
        /// selection. From a layer-level location (Index -1), it goes to the first ID of that same
        /// layer.
        /// </summary>
        private bool IsNextLocationValid(out BasicFeatureLayer layer, out long featureID)
        {
            lock (_lockMapCache)
            {
                var (layerMember, _, index, _) = GetCurrentLocation();

                layer = layerMember as BasicFeatureLayer;

                featureID = -1;

                int layerIndex = IndexOfLayer(layer);

                if (layerIndex == -1)
                    return false;

                var oidsByLayers = GetCurrentSelection();

                if (index == -1)
                {
                    featureID = oidsByLayers[layerIndex].Value[0];
                    return true;
                }

                // Example: selection [(A,[10,20]),(B,[30])] at A index 1: index=(1+1)%2=0, so
                // layerIndex=(0+1)%2=1, giving B and 30. From B index 0: index=(0+1)%1=0,
                // layerIndex=(1+1)%2=0, giving A and 10.
                index = (index + 1) % oidsByLayers[layerIndex].Value.Count;
                layerIndex = (layerIndex + (index == 0 ? 1 : 0)) % oidsByLayers.Count;

                var (selectedLayer, layerOids) = oidsByLayers[layerIndex];
                {
                    layer = selectedLayer;
                    featureID = layerOids[index];
                    return true;
                }
            }
        }

        /// <summary>
        /// Mirrors the next-location logic in reverse. An Index below 1, which includes a
        /// layer-level -1, moves to the last ID of the previous layer, wrapping from the first
        /// layer to the last.
        /// </summary>
        private bool IsPreviousLocationValid(out BasicFeatureLayer layer, out long featureID)
        {
            lock (_lockMapCache)
            {
                var (layerMember, _, index, _) = GetCurrentLocation();

                int layerIndex = IndexOfLayer(layerMember);
                layer = layerMember as BasicFeatureLayer;

                featureID = -1;

                if (layerIndex == -1)
                    return false;

                var oidsByLayers = GetCurrentSelection();

                // Example: selection [(A,[10,20]),(B,[30])] at A index 0: layerIndex=(0+2-1)%2=1,
                // giving B and its last index 0, so 30. At A index 1: the same layer, index 0, so
                // 10.
                layerIndex = (layerIndex + (index < 1 ? oidsByLayers.Count - 1 : 0)) % oidsByLayers.Count;
                index = index < 1 ? oidsByLayers[layerIndex].Value.Count - 1 : index - 1;

                var (selectedLayer, layerOids) = oidsByLayers[layerIndex];
                {
                    layer = selectedLayer;
                    featureID = layerOids[index];
                    return true;
                }
            }
        }

        /// <summary>
        /// Zooms the active view to a single part of the stored geometry. It needs a feature-level
        /// location with a stored geometry and a PartIndex inside PartCount. The zoom runs on the
        /// worker without being awaited.
        /// </summary>
        private void NavigateToPart()
        {
            var currentView = MapView.Active;
            if (currentView?.IsReady != true || currentView.Map?.URI is not {Length: > 0})
                return;

            Geometry geometry = null;
            int partIndex = -1;

            lock (_lockMapCache)
            {
                var location = _taldaFenLocation.GetValueOrDefault(currentView.Map.URI);

                if (location?.Layer == null || location.Index == -1)
                    return;

                geometry = location.Geometry;
                partIndex = location.PartIndex;

                if (geometry == null || partIndex == -1 || partIndex >= location.PartCount)
                    return;
            }

            QueuedTask.Run(() =>
            {
                try
                {
                    // Example: a polygon with three rings and PartIndex 1 zooms to a polygon made
                    // from the second ring alone. Geometry types other than polygon, polyline and
                    // multipoint give null, and nothing is zoomed.
                    Geometry g = geometry switch
                    {
                        Polygon polygon => new PolygonBuilder(polygon.Parts[partIndex]).ToGeometry(),
                        Polyline polyline => new PolylineBuilder(polyline.Parts[partIndex]).ToGeometry(),
                        Multipoint multipoint => multipoint.Points[partIndex],
                        _ => null
                    };

                    if (g != null)
                        currentView.ZoomTo(g);
                }
                catch (InvalidOperationException)
                { }
            });
        }

        /// <summary>
        /// Cycles PartIndex through the parts and needs at least two parts. Example with PartCount
        /// 3: next from 2 gives 0, and previous from 0 gives (0+3-1)%3=2.
        /// </summary>
        private bool SetCurrentPart(NavigationType type)
        {
            if (!IsCurrentSelectionValid())
                return false;

            lock (_lockMapCache)
            {
                if (_taldaFenLocation.TryGetValue(MapView.Active?.Map?.URI ?? @"", out var location)
                    && location?.Layer != null
                    && location.PartCount >= 2)
                {
                    switch (type)
                    {
                        case NavigationType.NextPart:
                            location.PartIndex = (location.PartIndex + 1) % location.PartCount;
                            return true;
                        case NavigationType.PreviousPart:
                            location.PartIndex = (location.PartIndex + location.PartCount - 1) % location.PartCount;
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the location under the lock, then on the worker pans to points and single-part
        /// multipoints or zooms to other shapes. The map selection is then set to that one feature.
        /// InvalidOperationException from the view is ignored.
        /// </summary>
        private void NavigateToCurrentLocation()
        {
            var currentView = MapView.Active;
            if (currentView?.IsReady != true || currentView.Map?.URI is not {Length: > 0})
                return;

            BasicFeatureLayer layer = null;
            long featureID = -1;
            int partCount = -1;

            lock (_lockMapCache)
            {
                var selection = _taldaFenLocation.GetValueOrDefault(currentView.Map.URI);

                layer = selection?.Layer as BasicFeatureLayer;
                featureID = selection?.FeatureID ?? -1;
                partCount = selection?.PartCount ?? -1;

                if (layer == null || selection.Index == -1)
                    return;
            }

            if (layer == null || featureID == -1)
                return;

            bool isPan = layer.ShapeType == mitaDorType.mitaDorPoint ||
                         (layer.ShapeType == mitaDorType.mitaDorMultipoint && partCount == 1);

            QueuedTask.Run(() =>
            {
                try
                {
                    if (isPan)
                        currentView.PanTo(layer, featureID);
                    else
                        currentView.ZoomTo(layer, featureID);
                    
                    MapUtilities.SelectByFeatureIds(layer, new[]{featureID}).SafeNotAwait();

                }
                catch (InvalidOperationException)
                { }
            });
        }

        private bool SetCurrentLocation(NavigationType type)
        {
            if (!IsCurrentSelectionValid())
                return false;

            var (currentLayer, currentFID, _, _) = GetCurrentLocation();

            // The arms are tried in order. When the next or previous check returns false, the
            // later arms take over, so Next falls back to the first feature and Previous to the
            // last. For CurrentFeature, a null stored layer or a -1 ID acts as a wildcard.
            EvaluateFeaturesFeatureTreeViewItem newItem = type switch
            {
                NavigationType.NextFeature when IsNextLocationValid(out var layer, out long fid) =>
                    TreeViewModel.Items.OfType<EvaluateFeaturesLayerTreeViewItem>().FirstOrDefault(x => x.Layer == layer)
                        ?.Children
                        .OfType<EvaluateFeaturesFeatureTreeViewItem>()
                        .FirstOrDefault(x => x.ID == fid),

                NavigationType.PreviousFeature when IsPreviousLocationValid(out var layer, out long fid) =>
                    TreeViewModel.Items.OfType<EvaluateFeaturesLayerTreeViewItem>().FirstOrDefault(x => x.Layer == layer)
                        ?.Children
                        .OfType<EvaluateFeaturesFeatureTreeViewItem>()
                        .FirstOrDefault(x => x.ID == fid),

                NavigationType.FirstFeature or NavigationType.NextFeature =>
                    TreeViewModel.Items.OfType<EvaluateFeaturesLayerTreeViewItem>().FirstOrDefault()?.Children
                        .OfType<EvaluateFeaturesFeatureTreeViewItem>().FirstOrDefault(),

                NavigationType.LastFeature or NavigationType.PreviousFeature =>
                    TreeViewModel.Items.OfType<EvaluateFeaturesLayerTreeViewItem>().LastOrDefault()?.Children
                        .OfType<EvaluateFeaturesFeatureTreeViewItem>().LastOrDefault(),

                NavigationType.CurrentFeature => TreeViewModel.Items.OfType<EvaluateFeaturesLayerTreeViewItem>()
                    .FirstOrDefault(x => currentLayer == null || x.Layer == currentLayer)?.Children
                    .OfType<EvaluateFeaturesFeatureTreeViewItem>()
                    .FirstOrDefault(x => currentFID == -1 || x.ID == currentFID),
                _ => null
            };

            // The tree update runs later on the UI dispatcher. TreeItemsSelected, not this method,
            // then writes the new location. The method returns true without waiting for that
            // queued work.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                TreeViewModel.ItemSelection.ClearSelection();
                TreeViewModel.Update(newItem);
                TreeViewModel.ItemSelection.AnchorItem = newItem;
                TreeViewModel.ItemSelection.SelectItem(newItem, true);
                if(newItem.Parent != null) 
                    newItem.Parent.IsExpanded = true;
                this.TreeItemsSelected().SafeNotAwait();
            }));

            return true;
        }

        /// <summary>
        /// Scans the active map for feature layers whose standard data connection has the sketch
        /// custom parameter set to true. Connected layers are keyed by geometry kind, and the first
        /// of each kind wins; disconnected ones are removed from the map. Only the kinds found are
        /// written into the map's cache, and other slots keep their values.
        /// </summary>
        private async Task LoadSketchLayers()
        {
            var map = MapView.Active.Map;
            string currentMapRI = map.URI;

            var pointSketchesForMap = await QueuedTask.Run(() =>
            {
                var layers = map.GetLayersAsFlattenedList()?.OfType<FeatureLayer>().Where(x =>
                    x.GetDataConnection() is CIMStandardDataConnection cimStandardDataConnection &&
                    cimStandardDataConnection.CustomParameters
                        ?.Any(y => y.Key == @"IsSketchForVisualReviewEvaluateErrInspector" &&
                                    bool.TryParse(y.Value, out bool val) && val) == true)?.ToList();

                var sketchLayers = new Dictionary<GeometryType, FeatureLayer>();

                foreach (var layer in layers)
                {
                    if (layer.ConnectionStatus == ConnectionStatus.Connected)
                        sketchLayers.TryAdd(ReviewerUtils.GetShapeTypeFromObject(layer), layer);
                    else
                        map.RemoveLayer(layer);
                }

                return sketchLayers;
            });

            lock (_lockMapCache)
            {
                if (!_taldaFenSketchLayers.TryGetValue(currentMapRI, out var sketchLayers) || sketchLayers == null)
                    _taldaFenSketchLayers[currentMapRI] = sketchLayers = new SketchLayersContainer();

                foreach (var (geomType, layer) in pointSketchesForMap)
                {
                    sketchLayers[geomType] = layer;
                }
            }
        }

        /// <summary>
        /// Makes sure the active map has a cache container, then maps the error type to a geometry
        /// kind; other error types throw. When load is true and that slot is empty, the map is
        /// scanned once. Returns null if no layer of that kind exists.
        /// </summary>
        private async Task<BasicFeatureLayer> GetSketchLayer(ValidationErrorType errType, bool load = true)
        {
            string currentMapRI = MapView.Active.Map.URI;
            SketchLayersContainer sketchLayers = null;

            lock (_lockMapCache)
            {
                if (!_taldaFenSketchLayers.TryGetValue(currentMapRI, out sketchLayers) || sketchLayers == null)
                    _taldaFenSketchLayers[currentMapRI] = sketchLayers = new SketchLayersContainer();
            }

            GeometryType geometryType = errType switch
            {
                ValidationErrorType.Point => GeometryType.Point,
                ValidationErrorType.Polyline => GeometryType.Polyline,
                ValidationErrorType.Polygon => GeometryType.Polygon,
                _ => throw new ArgumentOutOfRangeException(nameof(errType)),
            };

            if (load && sketchLayers[geometryType] == null)
                await LoadSketchLayers();

            return sketchLayers[geometryType];
        }

        /// <summary>
        /// Loads the given IDs into the read-only inspector on the worker, or clears it when there
        /// is no layer or no IDs. It always ends sketch mode and re-evaluates SketchEnabled.
        /// </summary>
        private async Task UpdateAttributeInspector(MapMember layer, IList<long> oids)
        {
            if (layer != null && oids?.Count > 0)
            {
                await (QueuedTask.Run(async () =>
                    await AttributeInspector.LoadAsync(layer, oids)));
            }
            else
            {
                await AttributeInspector.ClearAsync();
            }

            SketchMode = null;
            NotifyPropertyChanged(() => SketchEnabled);
        }

        /// <summary>
        /// Drops the active map's stored selection and location so InitializeMapSelection reads the
        /// live map selection again, instead of reusing the cache.
        /// </summary>
        private Task RefreshSelection()
        {
            lock (_lockMapCache)
            {
                string currentMapRI = MapView.Active?.Map?.URI;

                _taldaFenSelection.Remove(currentMapRI);
                _taldaFenLocation.Remove(currentMapRI);
            }

            return InitializeMapSelection();
        }

        /// <summary>
        /// Empties the tree when there is no active map with a URI. Otherwise it runs the load on
        /// the worker thread, calling it directly when already on the worker.
        /// </summary>
        private Task InitializeMapSelection()
        {
            var map = MapView.Active?.Map;
            if (map is not {URI: {Length: > 0}})
            {
                TreeViewModel.Items = null;
                return Task.CompletedTask;
            }

            if (!QueuedTask.OnWorker)
                return QueuedTask.Run(() => InitializeMapSelection2(map));

            InitializeMapSelection2(map);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Uses the stored selection or takes one from the map, keeping only layers that have IDs.
        /// Example: map selection {A:[1,2], B:[]} becomes [(A,[1,2])]. It keeps a still-valid
        /// location, or else sets a layer-level location on the first layer, then rebuilds the tree
        /// and clears the map's own selection. It then navigates and loads the descriptions.
        /// </summary>
        private void InitializeMapSelection2(Map map)
        {
            NavigationType navigationType = NavigationType.FirstFeature;

            lock (_lockMapCache)
            {
                var selection = _taldaFenSelection.GetValueOrDefault(map.URI);

                if (selection == null)
                    selection = map.GetSelection().ToDictionary<BasicFeatureLayer>()
                        .Where(kvp => kvp.Value is { Count: > 0 })
                        .ToList();

                if (selection?.Count > 0)
                {
                    _taldaFenSelection[map.URI] = selection;

                    // A still-valid location reselects the same feature. Otherwise the location is
                    // set to the first layer with Index -1, and FirstFeature then picks that
                    // layer's first child.
                    if (IsCurrentLocationValid())
                        navigationType = NavigationType.CurrentFeature;
                    else
                        _taldaFenLocation[map.URI] = new SelectionLocation(selection[0].Key, -1, -1, 1);
                }
                else
                {
                    _taldaFenLocation.Remove(map.URI);
                    _taldaFenSelection.Remove(map.URI);
                }

                TreeViewModel.Items = GetTreeViewItems();
            }

            NotifyPropertyChanged(() => SketchEnabled);
            NotifyPropertyChanged(() => HasSelection);

            // The map selection is cleared because the pane keeps its own copy. Navigation then
            // selects single features on the map one at a time.
            MapView.Active?.Map.ClearSelection();

            if (SetCurrentLocation(navigationType))
                NavigateToCurrentLocation();

            LoadVisualReviewErrorDescriptions().SafeNotAwait();
        }

        /// <summary>
        /// Visual review is enabled only for file geodatabase, SDE and feature service workspaces
        /// that have a visual review rule. Feature services also need a server capability to count
        /// as supported, and a second capability for sketching; other workspaces pass both checks
        /// automatically. With fireNotify false, only the result is returned and no flags change.
        /// </summary>
        private async Task<bool> CheckVisualReviewCapabilityAsync(MapMember selectedLayer, bool fireNotify = true)
        {
            var dataConnection = ((IInternalMapMember)selectedLayer).DataConnection;

            var wksFactory = await QueuedTask.Run(() => ReviewerUtils.GetWorkspaceFactory(dataConnection));

            bool isDBWksFactory = wksFactory is WorkspaceFactory.FileGDB or WorkspaceFactory.SDE or WorkspaceFactory.FeatureService;

            bool reviewEnabled = isDBWksFactory &&
                                 await MapUtilities.DesignViewItem.HasDataReviewerVisualReviewRuleAsync(
                                     dataConnection.ToXml());

            bool reviewSupported = reviewEnabled &&
                                   (wksFactory != WorkspaceFactory.FeatureService ||
                                       await MapUtilities.InternalMapping.GetIsCapabilitySupported(selectedLayer,
                                           esriServerCapability.esriServerCapabilityRenderingModeFSAVRStaticImage));

            if (!fireNotify)
                return reviewSupported;

            _visualReviewEnabled = reviewEnabled; ;
            _visualReviewSupported = reviewSupported;
            _visualReviewSketchEnabled = reviewSupported &&
                                   (wksFactory != WorkspaceFactory.FeatureService ||
                                       await MapUtilities.InternalMapping.GetIsCapabilitySupported(selectedLayer,
                                           esriServerCapability.esriServerCapabilityRenderingModeSVRStaticImage));

            NotifyPropertyChanged(() => CommitEnabled);
            NotifyPropertyChanged(() => SketchEnabled);

            return reviewSupported;
        }

        /// <summary>
        /// If the first selected node is a feature, all selected feature IDs are returned with that
        /// node's parent layer, and layerSelected is false. A single layer node returns the stored
        /// IDs for that layer, with layerSelected true. An empty selection returns nulls, and
        /// anything else throws.
        /// </summary>
        private (BasicFeatureLayer layer, List<long> listOIDs, bool isLayerSelected) GetSelectedFromSelection(out bool layerSelected)
        {
            layerSelected = false;

            var selection = TreeViewModel?.ItemSelection?.SelectedItems
                .ToList() ?? new List<TreeViewItemViewModel>();

            if (selection.Count == 0)
                return (null, null, default);

            if (selection is {Count: >= 1} && selection[0] is EvaluateFeaturesFeatureTreeViewItem firstFeature && firstFeature.Parent is EvaluateFeaturesLayerTreeViewItem parent && parent.Layer is BasicFeatureLayer layer1)
            {
                var fids = selection.OfType<EvaluateFeaturesFeatureTreeViewItem>().Select(x => x.ID).ToList();
                return (layer1, fids, layerSelected);
            }

            layerSelected = true;

            if (selection is {Count: 1} && selection[0] is EvaluateFeaturesLayerTreeViewItem item && item.Layer is BasicFeatureLayer layer)
            {
                var fids = GetSelectionFeatureIDs(layer);
                return (layer, fids, layerSelected);
            }
            
            throw new InvalidOperationException("Invalid selection");
        }

        /// <summary>
        /// Looks up the layer's own map entry, not the active map's. Returns -1 when the layer has
        /// no map URI, its map has no stored selection, or the layer is not in the list.
        /// </summary>
        private int IndexOfLayer(MapMember layer)
        {
            if (layer?.Map is not { URI: { Length: > 0 } })
                return -1;

            lock (_lockMapCache)
            {
                return (_taldaFenSelection.GetValueOrDefault(layer.Map.URI))?.FindIndex(x => x.Key == layer) ?? -1;
            }
        }

        /// <summary>
        /// Returns the ID list held in the cache for that layer. Returns null when the map has no
        /// entry or the layer is missing, because the default KeyValuePair has a null Value.
        /// </summary>
        private List<long> GetSelectionFeatureIDs(MapMember layer)
        {
            if (layer?.Map is not { URI: { Length: > 0 } })
                return null;

            lock (_lockMapCache)
            {
                var oidsByLayers = _taldaFenSelection.GetValueOrDefault(layer.Map.URI);

                return oidsByLayers?.FirstOrDefault(x => x.Key == layer).Value;
            }
        }

        /// <summary>
        /// True when the active map has a stored selection with at least one layer entry.
        /// </summary>
        private bool IsCurrentSelectionValid()
        {
            lock (_lockMapCache)
            {
                string mapURI = MapView.Active?.Map?.URI;

                return mapURI is { Length: > 0 } && _taldaFenSelection.TryGetValue(mapURI, out var oidsByLayers) && oidsByLayers?.Count > 0;
            }
        }

        /// <summary>
        /// Requires a feature-level location whose Index falls inside the layer's stored list.
        /// Example: list [10,20] makes Index 0 or 1 valid, while -1 (a layer-level location) or 2
        /// are not.
        /// </summary>
        private bool IsCurrentLocationValid()
        {
            lock (_lockMapCache)
            {
                string mapURI = MapView.Active?.Map?.URI;

                if (mapURI is { Length: > 0 } &&
                    _taldaFenLocation.GetValueOrDefault(mapURI) is {Layer: { } selectedLayer} location &&
                    location.Index > -1 &&
                    location.FeatureID > -1 &&
                    location.Index < GetSelectionFeatureIDs(selectedLayer)?.Count)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns (null, -1, -1, -1) when the active map has no stored location. The third element
        /// is the location's Index, not its PartIndex.
        /// </summary>
        private (MapMember selectedLayer, long featureID, int partIndex, int partCount) GetCurrentLocation()
        {
            lock (_lockMapCache)
            {
                string mapURI = MapView.Active?.Map?.URI;

                if (mapURI is { Length: > 0 } && _taldaFenLocation.TryGetValue(mapURI, out var location))
                {
                    return (location?.Layer, location?.FeatureID ?? -1, location?.Index ?? -1, location?.PartCount ?? -1);
                }

                return (null, -1, -1, -1);
            }
        }

        /// <summary>
        /// Returns the cached list for the active map, or null.
        /// </summary>
        private List<KeyValuePair<BasicFeatureLayer, List<long>>> GetCurrentSelection()
        {
            lock (_lockMapCache)
            {
                string mapURI = MapView.Active?.Map?.URI;

                return mapURI is { Length: > 0 } 
                       && _taldaFenSelection.TryGetValue(mapURI, out var oidsByLayers)
                           ? oidsByLayers
                           : null;
            }
        }

        /// <summary>
        /// Goes through the selected layers in order and uses the first one that supports visual
        /// review. It loads that layer's descriptions, keeps the user's error type (if the new set
        /// offers it), description (if editable) and severity, replaces the model and stops. Each
        /// layer checked also overwrites the capability flags, so they reflect the last layer
        /// checked.
        /// </summary>
        private async Task LoadVisualReviewErrorDescriptions()
        {
            var layers = GetCurrentSelection()?.Select(x => x.Key).ToList() ?? new List<BasicFeatureLayer>();

            if (layers.Count == 0)
                return;

            foreach (var layer in layers)
            {
                if (await CheckVisualReviewCapabilityAsync(layer))
                {
                    string dataConnectionXml =
                        ((IInternalMapMember)layer).DataConnection.ToXml();
                    
                    var descriptions =
                        await DataReviewerModule.GetVisualReviewRuleDescriptionsAsync(dataConnectionXml, 11);

                    if (UIPropertiesViewModel != null)
                    {
                        if (descriptions.ErrorTypes.Contains(UIPropertiesViewModel.SelectedErrorType))
                        {
                            descriptions.SelectedErrorType =
                                UIPropertiesViewModel.SelectedErrorType;

                            if (!descriptions.DescriptionReadOnly)
                                descriptions.Description = UIPropertiesViewModel.Description;
                        }

                        descriptions.Severity = UIPropertiesViewModel.Severity;
                    }

                    lock (_lockMapCache)
                    {
                        // The field is assigned under the lock, as the constructor's continuation
                        // does, and the change notification is raised separately afterwards.
                        _uIPropertiesViewModel = descriptions;
                    }

                    NotifyPropertyChanged(() => UIPropertiesViewModel);
                    return;
                }
            }
        }

        private void OnVisualReviewDescriptionsChanged(VisualReviewDescriptionsChangedEventArgs args)
        {
            LoadVisualReviewErrorDescriptions().SafeNotAwait();
        }

        /// <summary>
        /// Always unsubscribes the existing token first, so a token never has more than one
        /// handler. A null action leaves the token null.
        /// </summary>
        internal static void SubscribeMapSelection(ref SubscriptionToken token, Action<MapSelectionChangedEventArgs> action)
        {
            if (token != null)
                MapSelectionChangedEvent.Unsubscribe(token);

            token = action != null ? MapSelectionChangedEvent.Subscribe(action) : null;
        }
    }
}
