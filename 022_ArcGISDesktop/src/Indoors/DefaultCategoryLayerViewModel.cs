/*
 * Drives the wizard page where the user picks a layer and a target group for default categories.
 * The page lists cached category layers that have rendering infos or a symbol patch, and keeps
 * that list in step with layer added, removed, updated and reordered events. It fills the group
 * list from the service's root categories, with a None entry at index 0. One PropertyChanged
 * handler on the shared wizard model reacts to changes of the active map, the selected layer and
 * the groups. Collection edits go through the application dispatcher. Validation requires only a
 * selected layer.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Indoors
{
    // ReSharper disable once InconsistentNaming
    internal class DefaultCategoryLayerViewModel : DefaultCategoryWizardViewModelBase
    {
        private CategoryLayer _selectedLayer;
        private string _validationErrorMessage = string.Empty;
        /// <summary>
        /// Layers offered on the page. Every path that adds to this list first checks for non-empty
        /// RenderingInfos or a non-null SymbolPatch.
        /// </summary>
        private ObservableCollection<CategoryLayer> _uniqueValuelayers = new ObservableCollection<CategoryLayer>();
        /// <summary>
        /// After GetGroupNames or ReloadGroupNames, index 0 is a None entry with an empty Guid,
        /// followed by the groups sorted by name.
        /// </summary>
        private List<GroupId> _groupNames = new List<GroupId>();
        /// <summary>
        /// -1 means no group is selected. GetGroupNames and setting SelectedGroupName to null put
        /// it back to -1.
        /// </summary>
        private int _selectedGroupIndex = -1;

        public DefaultCategoryLayerViewModel()
        {
            // The page starts invalid. DoInitialization and Validate decide the real state.
            IsValid = false;

            // The finalizer unregisters these same handlers by delegate.
            AddedCategoryLayerEvent.Subscribe(OnLayerAdded);
            RemovedCategoryLayerEvent.Subscribe(OnLayerRemoved);
            UpdatedCategoryLayerEvent.Subscribe(OnLayerUpdated);
            ReorderdCategoryLayersEvent.Subscribe(OnLayersReordered);
        }

        ~DefaultCategoryLayerViewModel()
        {
            AddedCategoryLayerEvent.Unsubscribe(OnLayerAdded);
            RemovedCategoryLayerEvent.Unsubscribe(OnLayerRemoved);
            UpdatedCategoryLayerEvent.Unsubscribe(OnLayerUpdated);
            ReorderdCategoryLayersEvent.Unsubscribe(OnLayersReordered);
        }

        public ObservableCollection<CategoryLayer> UniqueValueLayers
        {
            get
            {
                return _uniqueValuelayers;
            }
            set
            {
                SetProperty(ref _uniqueValuelayers, value, () => UniqueValueLayers);
            }
        }

        /// <summary>
        /// Set true only when DoInitialization finds both an active map and the wizard model.
        /// </summary>
        public bool IsInitialized { get; set; }

        public List<GroupId> GroupNames
        {
            get
            {
                return _groupNames;
            }
            set
            {
                SetProperty(ref _groupNames, value, () => GroupNames);
            }
        }

        /// <summary>
        /// True while an event handler edits the layer list. DoInitialization checks it and skips
        /// attaching its model handler while it is set.
        /// </summary>
        public bool IsReloadingLayers { get; set; }

        public int SelectedGroupIndex
        {
            get
            {
                return _selectedGroupIndex;
            }
            set
            {
                SetProperty(ref _selectedGroupIndex, value, () => SelectedGroupIndex);
            }
        }
        /// <summary>
        /// The value lives on the shared wizard model, not on this page. Assigning null also resets
        /// the index to -1. A non-null value leaves the index unchanged.
        /// </summary>
        public GroupId SelectedGroupName
        {
            get
            {
                return DefaultCategoryWizardContent.GroupName;
            }
            set
            {
                DefaultCategoryWizardContent.GroupName = value;
                NotifyPropertyChanged(() => SelectedGroupName);

                if (value == null)
                {
                    SelectedGroupIndex = -1;
                }
            }
        }

        public CategoryLayer SelectedLayer
        {
            get { return _selectedLayer; }
            set
            {
                SetProperty(ref _selectedLayer, value, () => SelectedLayer);
            }
        }

        public object HoldSelectedItem { get; set; }

        /// <summary>
        /// The override is async void, so DoInitialization catches and logs its own exceptions.
        /// </summary>
        protected override async void OnInitialize()
        {
            await DoInitialization();
        }

        /// <summary>
        /// Builds the layer list into a local collection first, then swaps it in on the dispatcher.
        /// The returned flag is false when there is no active map or no model, or when an exception
        /// is logged.
        /// </summary>
        private async Task<bool> DoInitialization()
        {
            IsInitialized = false;
            try
            {
                var uniquelayers = new ObservableCollection<CategoryLayer>();
                var map = MapUtilities.ActiveMap;
                if (map != null && DefaultCategoryWizardContent != null)
                {
                    foreach (var cl in IndoorsModule.LayersCache.GetCachedLayers())
                    { 
                        if (cl.RenderingInfos.Count > 0 || cl.SymbolPatch != null)
                        { 
                            uniquelayers.Add(cl);
                        }
                    }

                    // Set optimistically here. Validate at the end recomputes IsValid from
                    // SelectedLayer.
                    IsValid = true;
                    IsInitialized = true;
                    NotifyPropertyChanged(() => UniqueValueLayers);
                    await GetGroupNames();
                }

                if (!IsReloadingLayers)
                {
                    // The ActiveMap and reorder paths detach this handler before calling back in,
                    // so attaching here restores it once rather than stacking it.
                    DefaultCategoryWizardContent.PropertyChanged += DefaultCategoryWizardContent_PropertyChanged;
                }

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    UniqueValueLayers = uniquelayers;
                });

                //On back, select the previously selected layer
                if(DefaultCategoryWizardContent.SelectedLayerURI != string.Empty)
                {
                    // When the user returns to this page, the stored URI picks the matching layer
                    // out of the rebuilt list. If nothing matches, SelectedLayer is left null.
                    var selectedlayer = UniqueValueLayers.Where(cl => cl.Layer.URI == DefaultCategoryWizardContent.SelectedLayerURI).FirstOrDefault();
                    SelectedLayer = selectedlayer;
                }

                Validate();
                return IsInitialized;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return IsInitialized;
            }
        }

        private async void DefaultCategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is DefaultCategoryWizardModel))
            {
                return;
            }

            // A new active map clears the selection on both the model and the page, sets the
            // suggested group to the None text and empties the list. It then detaches this handler
            // and reinitializes, which attaches the handler again.
            if (e.PropertyName == "ActiveMap")
            {
                DefaultCategoryWizardContent.SelectedLayer = null;
                DefaultCategoryWizardContent.SuggestedGroup = CreateCategoryWizardRes.None;

                SelectedLayer = null;
                IsValid = false;
                UniqueValueLayers = new ObservableCollection<CategoryLayer>();
                Thread.Sleep(500);
                DefaultCategoryWizardContent.PropertyChanged -= DefaultCategoryWizardContent_PropertyChanged;
                await DoInitialization();
            }
            else if (e.PropertyName == "SelectedLayer")
            {
                // Groups are matched to the layer by name. Example: with groups [None, Rooms,
                // Units], selecting layer Units gives index 2. Selecting layer Doors gives -1, so
                // a new group named Doors is created. With no layer selected the name is null, so
                // -1 leads to the None/reload branch.
                var index = GroupNames.FindIndex(g => g.Name == SelectedLayer?.Layer.Name);
                if (index == -1 && SelectedLayer != null)
                {
                    var newGroupId = new GroupId()
                    {
                        Id = Guid.NewGuid(),
                        Name = SelectedLayer.Layer.Name
                    };
                    // The new entry goes after the name-sorted groups. NewGroupId records its Guid
                    // on the model.
                    GroupNames.Add(newGroupId);

                    DefaultCategoryWizardContent.NewGroupId = newGroupId.Id;
                    SelectedGroupName = newGroupId;
                }
                else if (index == -1 && SelectedLayer == null)
                {
                    SelectedGroupIndex = 0;
                    SelectedGroupName = null;
                    await ReloadGroupNames();
                }
                else
                {
                    SelectedGroupIndex = index;
                }
            }
            else if (e.PropertyName == "Groups")
            {
                await ReloadGroupNames();
            }
        }

        internal async Task<bool> ReloadGroupNames()
        {
            var loaded = false;
            // The previous selection is remembered by Id so it can be restored after the list is
            // rebuilt.
            var previouslySelectedGroupId = SelectedGroupName != null ? SelectedGroupName.Id : Guid.Empty;

            List<GroupId> groups = new List<GroupId>();
            var rootCategories = await ServiceMethods.GetRootCategoryIds();
            foreach (var rootCategory in rootCategories)
            {
                if (rootCategory.ItemType == "group")
                {
                    groups.Add(new GroupId() { Id = rootCategory.GetGuid(), Name = rootCategory.Name });
                }
            }

            // A group that is not among the service's root categories is kept when it is the
            // current SelectedGroupName and bears the selected layer's name. This lets the group
            // created in the SelectedLayer branch survive a reload.
            if(SelectedLayer != null)
            {
                var groupWithLayer = groups.Find(x => x.Name == SelectedLayer.Layer.Name);
                if (groupWithLayer == null && SelectedGroupName != null && SelectedGroupName.Name == SelectedLayer.Layer.Name)
                {
                    groups.Add(new GroupId() { Id = SelectedGroupName.Id, Name = SelectedGroupName.Name });
                }
            }

            // The list is rebuilt on the dispatcher: sorted by name, then the None entry is
            // inserted at 0.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                GroupNames.Clear();
                GroupNames = (from g in groups orderby g.Name select g).ToList();
                GroupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
            });

            if(previouslySelectedGroupId != Guid.Empty)
            {
                // Restores the selection by Id. If the group is gone, FindIndex returns -1 and
                // nothing is selected.
                SelectedGroupIndex = _groupNames.FindIndex(g => g.Id == previouslySelectedGroupId);
            }
            else
            {
                SelectedGroupIndex = 0;
            }
           
            // The Insert happened after GroupNames was assigned, so both properties are raised
            // again to make the view pick up the final list and index.
            NotifyPropertyChanged("GroupNames");
            NotifyPropertyChanged("SelectedGroupIndex");
            return loaded;
        }

        /// <summary>
        /// Unlike ReloadGroupNames, this clears the current group selection and chooses the model's
        /// suggested group by name. Example: suggested Rooms in [None, Rooms, Units] selects index
        /// 1. An unknown name gives -1, and an empty suggestion selects None at 0.
        /// </summary>
        internal async Task<bool> GetGroupNames()
        {
            var loaded = false;
            SelectedGroupName = null;
            SelectedGroupIndex = -1;
            _groupNames.Clear();

            List<GroupId> groups = new List<GroupId>();
            var rootCategories = await ServiceMethods.GetRootCategoryIds();
            foreach (var rootCategory in rootCategories)
            {
                if (rootCategory.ItemType == "group")
                {
                    groups.Add(new GroupId() { Id = rootCategory.GetGuid(), Name = rootCategory.Name });
                }
            }

            // The field is written directly, so GroupNames is raised explicitly below.
            _groupNames = (from g in groups orderby g.Name select g).ToList();
            _groupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
            NotifyPropertyChanged("GroupNames");

            if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
            {
                SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);
            }
            else 
            {
                SelectedGroupIndex = 0; 
            }

            return loaded;
        }

        /// <summary>
        /// Pushes the chosen layer into the model and loads its field infos before validating. A
        /// null selection skips the model update but still revalidates, which marks the page
        /// invalid.
        /// </summary>
        internal async Task SelectedLayerChanged()
        {
            if (SelectedLayer != null)
            {
                DefaultCategoryWizardContent.SelectedLayer = SelectedLayer.Layer;
                await DefaultCategoryWizardContent.GetFieldInfos();
            }

            Validate();
        }

        /// <summary>
        /// Inserts each qualifying added layer at its position in the filtered cache order.
        /// Example: cache [A, B, C] and page [A, C]; adding B gives index 1, Count 2 is at least 1,
        /// so B is inserted to make [A, B, C]. If the page list is shorter than the found index,
        /// the layer is appended.
        /// </summary>
        private void OnLayerAdded(AddCategoryLayerEventArgs args)
        {
            try
            {
                IsReloadingLayers = true;

                bool added = false;

                var uniqueLayers = new List<CategoryLayer>();

                uniqueLayers = IndoorsModule.LayersCache.GetCachedLayers().Where(w => w.RenderingInfos.Count > 0 || w.SymbolPatch != null).ToList();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var addedLayer in args.AddedLayersInfo)
                    {
                        if (addedLayer.CategoryLayer.RenderingInfos.Count > 0 || addedLayer.CategoryLayer.SymbolPatch != null)
                        {
                            int index = uniqueLayers.FindIndex(x => x.Layer.URI == addedLayer.URI);
                            if (index > -1 && UniqueValueLayers.Count >= index)
                            {
                                UniqueValueLayers.Insert(index, addedLayer.CategoryLayer);
                            }
                            else
                            {
                                UniqueValueLayers.Add(addedLayer.CategoryLayer);
                            }

                            added = true;
                        }
                    }
                });

                if(added)
                {
                    // Raised in addition to the collection's own notifications, and only when
                    // something was added.
                    NotifyPropertyChanged(() => UniqueValueLayers);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        private void OnLayerRemoved(RemoveCategoryLayerEventArgs args)
        {
            try
            {
                // The selected URI and the suggested group are captured before any edit, so the
                // reset below can compare and restore them.
                string previouslySelectedLayerUri = SelectedLayer?.Layer?.URI;
                string suggestedGroupName = DefaultCategoryWizardContent.SuggestedGroup;

                IsReloadingLayers = true;

                var removed = false;
                var resetWizard = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var uri in args.RemovedLayerUris)
                    {
                        foreach (var layer in UniqueValueLayers)
                        {
                            if (layer.Layer.URI.Equals(uri))
                            {
                                UniqueValueLayers.Remove(layer);
                                removed = true;
                                if (!string.IsNullOrEmpty(previouslySelectedLayerUri) && previouslySelectedLayerUri.Equals(layer.Layer.URI))
                                {
                                    resetWizard = true;
                                }
                                // The break is required: removing from the collection during the
                                // foreach would make the next iteration step throw. It also means
                                // only the first layer with each URI is removed.
                                break;
                            }
                        }
                    }
                    // When the selected layer was removed, the model's selection is cleared, the
                    // captured suggested group is written back, and the group index is re-found by
                    // that name.
                    if (resetWizard)
                    {
                        DefaultCategoryWizardContent.SelectedLayer = null;
                        DefaultCategoryWizardContent.SuggestedGroup = suggestedGroupName;

                        if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
                        {
                            SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);
                        }
                        SelectedLayer = null;
                    }
                });

                if (removed)
                {
                    NotifyPropertyChanged(() => UniqueValueLayers);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        /// <summary>
        /// A point or polygon layer that qualifies but is not listed yet is appended. Otherwise the
        /// listed layer is replaced at its position. Example: [A, B, C] with B updated gives index
        /// 1; after removal [A, C], 1 &lt; 2, so B' is inserted to make [A, B', C]. If C is
        /// updated, index 2 is not below 2, so C' is appended. A layer that no longer qualifies is
        /// removed and not re-inserted.
        /// </summary>
        private void OnLayerUpdated(UpdateCategoryLayerEventArgs args)
        {
            try
            {
                string previouslySelectedLayerUri = SelectedLayer?.Layer?.URI;
                string suggestedGroupName = DefaultCategoryWizardContent.SuggestedGroup;

                IsReloadingLayers = true;

                bool updated = false;
                bool resetWizard = false;
                bool addLayer = false;

                var featureLayer = args.UpdatedLayerInfo.CategoryLayer.Layer;
                if (featureLayer != null)
                {
                    if (featureLayer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint || featureLayer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
                    {
                        if (args.UpdatedLayerInfo.CategoryLayer.RenderingInfos.Count > 0 || args.UpdatedLayerInfo.CategoryLayer.SymbolPatch != null)
                        {
                            var cached = UniqueValueLayers.Where(fi => fi.Layer.URI == args.UpdatedLayerInfo.URI).FirstOrDefault();
                            if (cached == null)
                            {
                                addLayer = true;
                            }
                        }
                    }
                }

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    int index = -1;
                    if (!addLayer)
                    {
                        foreach (var layer in UniqueValueLayers)
                        {
                            index += 1;
                            if (layer.Layer.URI.Equals(args.UpdatedLayerInfo.URI))
                            {
                                UniqueValueLayers.Remove(layer);
                                if (args.UpdatedLayerInfo.CategoryLayer.RenderingInfos.Count > 0 || args.UpdatedLayerInfo.CategoryLayer.SymbolPatch != null)
                                {
                                    if (index > -1 && index < UniqueValueLayers.Count)
                                    {
                                        UniqueValueLayers.Insert(index, args.UpdatedLayerInfo.CategoryLayer);
                                    }
                                    else
                                    {
                                        UniqueValueLayers.Add(args.UpdatedLayerInfo.CategoryLayer);
                                    }
                                    updated = true;
                                }

                                // Updating the selected layer resets the selection even when the
                                // layer is re-inserted.
                                if (!string.IsNullOrEmpty(previouslySelectedLayerUri) && previouslySelectedLayerUri.Equals(layer.Layer.URI))
                                {
                                    resetWizard = true;
                                }
                                // The break is needed for the same reason as in OnLayerRemoved:
                                // the collection was just modified inside the foreach.
                                break;
                            }
                        }
                    }
                    else
                    {
                        UniqueValueLayers.Add(args.UpdatedLayerInfo.CategoryLayer);
                        updated = true;
                    }
                    if (resetWizard)
                    {
                        DefaultCategoryWizardContent.SelectedLayer = null;
                        DefaultCategoryWizardContent.SuggestedGroup = suggestedGroupName;

                        if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
                        {
                            SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);
                        }
                        SelectedLayer = null;
                    }
                });

                if (updated)
                {
                    NotifyPropertyChanged(() => UniqueValueLayers);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        /// <summary>
        /// A reorder does not move items. It clears the selection and rebuilds the whole list
        /// through DoInitialization on the dispatcher. The handler is detached and
        /// IsReloadingLayers is cleared first, so DoInitialization attaches the handler again.
        /// </summary>
        private void OnLayersReordered(EventArgs obj)
        {
            try
            {
                string suggestedGroupName = DefaultCategoryWizardContent.SuggestedGroup;

                IsReloadingLayers = true;

                System.Windows.Application.Current.Dispatcher.Invoke(async () =>
                {
                    DefaultCategoryWizardContent.SelectedLayer = null;
                    DefaultCategoryWizardContent.SuggestedGroup = suggestedGroupName;

                    if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
                    {
                        SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);
                    }
                    SelectedLayer = null;

                    IsValid = false;
                    UniqueValueLayers = new ObservableCollection<CategoryLayer>();
                    Thread.Sleep(500);
                    DefaultCategoryWizardContent.PropertyChanged -= DefaultCategoryWizardContent_PropertyChanged;
                    IsReloadingLayers = false;
                    await DoInitialization();
                    NotifyPropertyChanged(() => UniqueValueLayers);
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                IsReloadingLayers = false;
            }
        }

        private async void OnGroupAdded(IndoorsGroupEventArgs obj)
        {
            await GetGroupNames();
        }

        /// <summary>
        /// The only rule is that a layer is selected. Messages are joined with newlines.
        /// SetValidationToolTip is called here directly because the IsValid setter refreshes the
        /// tooltip only when the value changes.
        /// </summary>
        private void Validate()
        {
            _validationErrorMessage = string.Empty;

            if (SelectedLayer == null)
            {
                _validationErrorMessage += DefaultCategoryRes.MissingLayerSelection + "\n";
            }

            IsValid = string.IsNullOrEmpty(_validationErrorMessage);
            SetValidationToolTip();
            NotifyPropertyChanged(() => IsValid);
        }

        /// <summary>
        /// Reflects the last validation. It is trimmed once SetValidationToolTip runs for an
        /// invalid page.
        /// </summary>
        public string Error
        {
            get { return _validationErrorMessage; }
        }

        /// <summary>
        /// The tooltip is the page text, with the error lines appended when the page is invalid.
        /// The error field is trimmed in place, so Error returns the trimmed text.
        /// </summary>
        protected override void SetValidationToolTip()
        {
            var validationType = CreateCategoryWizardRes.ToolTip_DefineNamePage;

            if (!IsValid)
            {
                _validationErrorMessage = _validationErrorMessage.Trim();
                validationType += "\n" + _validationErrorMessage;
            }

            Tooltip = validationType;
        }
    }
}
