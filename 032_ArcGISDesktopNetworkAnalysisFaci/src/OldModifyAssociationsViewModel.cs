/*
 * Edits utility network associations between one parent feature and a list of child features, in
 * one of three modes (containment, attachment or junction connectivity) chosen by AssociationType.
 * Six map select tools deliver features: parent picks reach FillParentSelection or
 * SetParentSelection, and child picks reach AddChildSelection. Those methods fill the pair of
 * observable lists that belong to the current mode. Rows added in the pane are flagged new, and
 * removed saved rows are only marked for delete. ApplyEdits later sends the added, deleted and
 * visibility-updated associations in one call. The mode decides every lookup: GetActiveParent,
 * GetSelectedParent and GetActiveChildren read only the lists of the current mode, and a parent
 * must be chosen before children are filtered against it. Message flags (HasWarning, HasInfo,
 * HasCompleted) are recomputed after each step and drive the pane's banners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    /// <summary>
    /// Pane view model for association editing; it builds on ModifyPane, which supplies _mapType,
    /// _activeMapURI, _editingMapURI, EditingContextOK and CanApply used below.
    /// </summary>
    internal class OldModifyAssociationsViewModel : ModifyPane
    {
        #region Membership

        /// <summary>
        /// Framework ids of the six select tools. Each mode has a parent tool and a child tool:
        /// containers/content, from/to connections, and structures/attachments.
        /// </summary>
        internal const string ContainerToolID = "esri_networkanalysis_utility_associations_SelectContainersTool";
        internal const string FromConnectionToolID = "esri_networkanalysis_utility_associations_SelectConnectionsTool";
        internal const string ToConnectionToolID = "esri_networkanalysis_utility_associations_SelectChildConnectionsTool";
        internal const string StructureToolID = "esri_networkanalysis_utility_associations_SelectStructuresTool";
        internal const string ContentToolID = "esri_networkanalysis_utility_associations_SelectContentTool";
        internal const string AttachmentToolID = "esri_networkanalysis_utility_associations_SelectAttachmentsTool";
        /// <summary>
        /// Wrappers for the six tools. They are kept so the constructor can subscribe to their
        /// property changes and UninitializeAsync can detach the same handlers.
        /// </summary>
        private IPlugInWrapper ContainerSelectPlugInWrapper;
        private IPlugInWrapper ContentSelectPlugInWrapper;
        private IPlugInWrapper FromConnectionSelectPlugInWrapper;
        private IPlugInWrapper ToConnectionSelectPlugInWrapper;
        private IPlugInWrapper StructuresSelectPlugInWrapper;
        private IPlugInWrapper AttachmentSelectPlugInWrapper;

        /// <summary>
        /// One lock per list. The Clear and Remove helpers take it, and each list getter registers
        /// it with its binding helper so the UI can read the collection while another thread
        /// changes it.
        /// </summary>
        private object _contentLock = new object();
        private object _attachmentsLock = new object();
        private object _toConnectionsLock = new object();
        private object _containerLock = new object();
        private object _structuresLock = new object();
        private object _fromConnectionsLock = new object();

        /// <summary>
        /// Commands are built lazily on first access by their properties; the IsXToolActive getters
        /// test these fields to tell whether the matching button has been bound yet.
        /// </summary>
        private RelayCommand _selectContainersCommand = null;
        private RelayCommand _selectContentCommand = null;
        private RelayCommand _selectFromConnectionsCommand = null;
        private RelayCommand _selectToConnectionsCommand = null;
        private RelayCommand _selectStructuresCommand = null;
        private RelayCommand _selectAttachmentsCommand = null;

        private RelayCommand _applyCommand = null;
        private RelayCommand _resetParentCommand = null;
        private RelayCommand _resetChildrenCommand = null;
        private RelayCommand _removedSelectedItems = null;
        private RelayCommand _flashSelectedItem = null;
        private RelayCommand _zoomToSelectedItem = null;
        private RelayCommand _panToSelectedItem = null;
        private RelayCommand _popUpSelectedItems = null;
        private RelayCommand _mapSelectSelectedItems = null;
        private RelayCommand _mapUnselectSelectedItems = null;
        private RelayCommand _openTableSelectedItem = null;
        private RelayCommand _resolveLayerSelectedItems = null;
        private RelayCommand _modifyAssociationsSelectedItem = null;

        private System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.Internal.Framework.Controls.PanelHeader> _panelHeaders;
        /// <summary>
        /// Banner flags. _hasWarning also gates HasEdits, so while a warning shows, the pane
        /// reports no edits.
        /// </summary>
        private bool _hasWarning = false;
        private bool _hasInfo = false;
        private bool _hasCompleted = false;

        private ArcGIS.Desktop.Internal.Framework.Controls.MessageType _errorMessageType =
            ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;

        /// <summary>
        /// Text for the warning/error banner and for the info banner; both are set only through
        /// FlagHasWarning, FlagHasError, FlagHasInfo, FlagNoChangeChildSelection and
        /// CheckModifyAssociationsRequirements.
        /// </summary>
        private string _modifyErrorMessage;
        private string _modifyMessage;

        /// <summary>
        /// Current pane mode; it selects which list pair, tools, texts and association type all
        /// other members use.
        /// </summary>
        private EnumAssociationPaneType _associationType;
        private System.Windows.FrameworkElement _control;
        /// <summary>
        /// Index of the chosen container in _selectedContainerList. Only the containment mode reads
        /// its index; the other modes always take the first parent row. -1 means no selection.
        /// </summary>
        private int _selectedContainerIndex;
        private int _selectedStructureIndex;
        private int _selectedJunctionIndex;
        private bool _isSelected;
        private bool _isContainerToolActive;
        private bool _isContentToolActive;
        private bool _isFromConnectionToolActive;
        private bool _isToConnectionToolActive;
        private bool _isStructureToolActive;
        private bool _isAttachmentsToolActive;
        /// <summary>
        /// Snapshot taken just before an apply: child GlobalID to the layer and original display
        /// name it had, so a reload can restore names and layers that the service result may lack.
        /// Null until the first apply and cleared by Reset.
        /// </summary>
        private Dictionary<Guid, Tuple<FeatureLayer, string>> _previousChildAssociations;

        /// <summary>
        /// Parent lists (containers, from connections, structures) hold SelectedItemViewModel rows;
        /// child lists (content, to connections, attachments) hold SelectedChildViewModel rows that
        /// carry new/deleted state.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> _selectedContainerList =
            new System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel>();

        private System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> _selectedContentList =
            new System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel>();

        private System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> _selectedFromConnectionList =
            new System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel>();

        private System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> _selectedToConnectionList =
            new System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel>();

        private System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> _selectedStructureList =
            new System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel>();

        private System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> _selectedAttachmentList =
            new System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel>();

        /// <summary>
        /// One binding helper per list. AddChildSelection replaces the child helper together with
        /// the child list, so the next getter call registers the new collection.
        /// </summary>
        private CollectionBindingHelper _contentBindingHelper = new CollectionBindingHelper();
        private CollectionBindingHelper _toConnectionsBindingHelper = new CollectionBindingHelper();
        private CollectionBindingHelper _attachmentsBindingHelper = new CollectionBindingHelper();
        private CollectionBindingHelper _containersBindingHelper = new CollectionBindingHelper();
        private CollectionBindingHelper _fromConnectionsBindingHelper = new CollectionBindingHelper();
        private CollectionBindingHelper _structuresBindingHelper = new CollectionBindingHelper();

        /// <summary>
        /// Looks up each select tool's wrapper and listens to its property changes so the
        /// IsXToolActive bindings refresh when a tool is checked or unchecked; also listens for
        /// active map view changes to track map type and URI.
        /// </summary>
        internal OldModifyAssociationsViewModel()
        {
            ContainerSelectPlugInWrapper =
                FrameworkApplication.GetPlugInWrapper(ContainerToolID, true);

            // A wrapper that does not implement INotifyPropertyChanged is skipped; its
            // IsXToolActive property then refreshes only when something else raises it.
            var pwNpc = ContainerSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged += ContainerSelectPlugInWrapper_PropertyChanged;
            }

            ContentSelectPlugInWrapper = FrameworkApplication.GetPlugInWrapper(ContentToolID, true);

            pwNpc = ContentSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged += ContentSelectPlugInWrapper_PropertyChanged;
            }

            FromConnectionSelectPlugInWrapper = FrameworkApplication.GetPlugInWrapper(FromConnectionToolID, true);

            pwNpc = FromConnectionSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged += FromConnectionSelectPlugInWrapper_PropertyChanged;
            }

            ToConnectionSelectPlugInWrapper = FrameworkApplication.GetPlugInWrapper(ToConnectionToolID, true);

            pwNpc = ToConnectionSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged += ToConnectionSelectPlugInWrapper_PropertyChanged;
            }

            StructuresSelectPlugInWrapper = FrameworkApplication.GetPlugInWrapper(StructureToolID, true);

            pwNpc = StructuresSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged += StructuresSelectPlugInWrapper_PropertyChanged;
            }

            AttachmentSelectPlugInWrapper = FrameworkApplication.GetPlugInWrapper(AttachmentToolID, true);

            pwNpc = AttachmentSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged += AttachmentSelectPlugInWrapper_PropertyChanged;
            }

            // OnActiveMapViewChanged keeps _mapType and _activeMapURI current; EnablePane and the
            // context warning depend on them.
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
        }

        /// <summary>
        /// Hides the pane and detaches the six tool handlers attached in the constructor before the
        /// base teardown runs.
        /// </summary>
        protected override System.Threading.Tasks.Task UninitializeAsync()
        {
            IsVisible = false;
            var pwNpc = ContainerSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged -= ContainerSelectPlugInWrapper_PropertyChanged;
            }

            pwNpc = ContentSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged -= ContentSelectPlugInWrapper_PropertyChanged;
            }

            pwNpc = FromConnectionSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged -= FromConnectionSelectPlugInWrapper_PropertyChanged;
            }

            pwNpc = ToConnectionSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged -= ToConnectionSelectPlugInWrapper_PropertyChanged;
            }

            pwNpc = StructuresSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged -= StructuresSelectPlugInWrapper_PropertyChanged;
            }

            pwNpc = AttachmentSelectPlugInWrapper as INotifyPropertyChanged;
            if (pwNpc != null)
            {
                pwNpc.PropertyChanged -= AttachmentSelectPlugInWrapper_PropertyChanged;
            }

            return base.UninitializeAsync();
        }

        /// <summary>
        /// Undo/redo stack of the map in the active view; null when there is no active view or it
        /// has no map.
        /// </summary>
        public override OperationManager OperationManager
        {
            get
            {
                var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
                if (mapView != null)
                {
                    return (mapView.Map != null) ? mapView.Map.OperationManager : null;
                }

                return null;
            }
        }

        /// <summary>
        /// When the pane is hidden, clears every list of the current mode without reactivating a
        /// select tool, then switches to the explore tool so none of this pane's tools stays
        /// active.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            NAFacilityUtil.NonAwaitCall(() => Reset(false), null);
            SetCurrentTool("esri_mapping_exploreTool");
        }

        /// <summary>
        /// Collects layer ids for the parent and, unless justParentLayer, for each child with a
        /// resolved layer. Ids are not deduplicated: a parent and child on layer 5 give [5, 5]. Any
        /// exception returns the ids gathered up to that point.
        /// </summary>
        internal override int[] GetLayerIDs(bool justParentLayer)
        {
            var ids = new System.Collections.Generic.List<int>();
            try
            {
                // GetActiveParent returns an empty feature when no parent is chosen, so its
                // layerID is still added.
                ids.Add(GetActiveParent().layerID);

                if (justParentLayer == false)
                {
                    foreach (var item in GetActiveChildren())
                    {
                        if (item.Layer != null)
                        {
                            ids.Add(item.Association().layerID);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Maps layer id to object ids. Example: parent OID 10 on layer 3 and children OID 20 on
        /// layer 3 and OID 30 on layer 4 give {3: [10, 20], 4: [30]}.
        /// </summary>
        internal override
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<long>> GetFeatureIDs(
            bool justParentLayer)
        {
            Dictionary<int, List<long>> ret = new Dictionary<int, List<long>>();
            var parent = GetSelectedParent();

            if (parent != null)
            {
                // The parent entry is created with Add, so it comes first; children then reuse or
                // create their layer's list.
                ret.Add(parent.Association().layerID, new List<long> { parent.OID });
            }

            if (justParentLayer == false)
            {
                // Unlike GetLayerIDs, children are included whether or not their layer is
                // resolved.
                var children = GetActiveChildren();

                foreach (var child in children)
                {
                    var layerID = child.Association().layerID;

                    if (!ret.ContainsKey(layerID))
                    {
                        ret[layerID] = new List<long>();
                    }

                    ret[layerID].Add(child.OID);
                }
            }

            return ret;
        }

        /// <summary>
        /// Full reset that also reactivates the parent select tool of the current mode.
        /// </summary>
        internal override void ResetPane()
        {
            NAFacilityUtil.NonAwaitCall(() => Reset(true), null);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The wrapper may report its state as "Checked" or as "IsChecked"; either name re-raises
        /// the matching IsXToolActive so bound toggle buttons follow the tool.
        /// </summary>
        void ContainerSelectPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName(() => ContainerSelectPlugInWrapper.Checked) ||
                e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsContainerToolActive);
            }
        }

        void ContentSelectPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName(() => ContentSelectPlugInWrapper.Checked) ||
                e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsContentToolActive);
            }
        }

        void FromConnectionSelectPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName(() => FromConnectionSelectPlugInWrapper.Checked) ||
                e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsFromConnectionToolActive);
            }
        }

        void ToConnectionSelectPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName(() => ToConnectionSelectPlugInWrapper.Checked) ||
                e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsToConnectionToolActive);
            }
        }

        void StructuresSelectPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName(() => StructuresSelectPlugInWrapper.Checked) ||
                e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsStructureToolActive);
            }
        }

        void AttachmentSelectPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName(() => AttachmentSelectPlugInWrapper.Checked) ||
                e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsAttachmentsToolActive);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each select command only activates its tool; the selection itself arrives later through
        /// FillParentSelection or AddChildSelection.
        /// </summary>
        public System.Windows.Input.ICommand SelectContainersCommand =>
            _selectContainersCommand ?? (_selectContainersCommand = new RelayCommand(() =>
            {
                SetCurrentTool(ContainerToolID);
            }, true));

        public System.Windows.Input.ICommand SelectContentCommand =>
            _selectContentCommand ?? (_selectContentCommand = new RelayCommand(() =>
            {
                SetCurrentTool(ContentToolID);
            }, true));

        public System.Windows.Input.ICommand SelectFromConnectionsCommand =>
            _selectFromConnectionsCommand ?? (_selectFromConnectionsCommand = new RelayCommand(() =>
            {
                SetCurrentTool(FromConnectionToolID);
            }, true));

        public System.Windows.Input.ICommand SelectToConnectionsCommand =>
            _selectToConnectionsCommand ?? (_selectToConnectionsCommand = new RelayCommand(() =>
            {
                SetCurrentTool(ToConnectionToolID);
            }, true));

        public System.Windows.Input.ICommand SelectStructuresCommand =>
            _selectStructuresCommand ?? (_selectStructuresCommand = new RelayCommand(() =>
            {
                SetCurrentTool(StructureToolID);
            }, true));

        public System.Windows.Input.ICommand SelectAttachmentCommand =>
            _selectAttachmentsCommand ?? (_selectAttachmentsCommand = new RelayCommand(() =>
            {
                SetCurrentTool(AttachmentToolID);
            }, true));

        /// <summary>
        /// Applies pending child edits; ApplyEdits returns at once when HasEdits is false.
        /// </summary>
        public System.Windows.Input.ICommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new RelayCommand(() => ApplyEdits(), true));

        /// <summary>
        /// Clears the whole selection of the current mode and returns to the parent select tool;
        /// the reset runs without being awaited.
        /// </summary>
        public System.Windows.Input.ICommand ResetParentCommand =>
            _resetParentCommand ?? (_resetParentCommand = new RelayCommand(() =>
                NAFacilityUtil.NonAwaitCall(() => Reset(true), null), true));

        /// <summary>
        /// Reloads the children of the current parent, first asking whether to apply pending edits.
        /// </summary>
        public System.Windows.Input.ICommand ResetChildrenCommand =>
            _resetChildrenCommand ?? (_resetChildrenCommand = new RelayCommand(() => ResetChildSelection(), true));

        /// <summary>
        /// Commands below take a bound parameter converted with Convert.ToBoolean: true targets the
        /// parent row, false targets the selected child rows.
        /// </summary>
        public ICommand RemoveSelectedItemsCommand =>
            _removedSelectedItems ?? (_removedSelectedItems = new RelayCommand(
                                          delegate(object param)
                                          {
                                              RemoveSelectedItems(param);
                                          }, () => true, true, true));

        /// <summary>
        /// Flashes the parent or each selected child on the active map.
        /// </summary>
        public ICommand FlashSelectedItemCommand =>
            _flashSelectedItem ?? (_flashSelectedItem = new RelayCommand(
                                       delegate(object param)
                                       {
                                           FlashSelectedItem(param);
                                       }, () => true, true, true));

        /// <summary>
        /// Zoom and pan share PanToSelectedItem; the flag picks ZoomToFeature or PanToFeature.
        /// </summary>
        public ICommand ZoomToSelectedItemCommand =>
            _zoomToSelectedItem ?? (_zoomToSelectedItem = new RelayCommand(
                                        delegate(object param)
                                        {
                                            PanToSelectedItem(param, true);
                                        }, () => true, true, true));

        public ICommand PanToSelectedItemCommand =>
            _panToSelectedItem ?? (_panToSelectedItem = new RelayCommand(
                                       delegate(object param)
                                       {
                                           PanToSelectedItem(param, false);
                                       }, () => true, true, true));

        public ICommand PopUpSelectedItemsCommand =>
            _popUpSelectedItems ?? (_popUpSelectedItems = new RelayCommand(
                                        delegate(object param)
                                        {
                                            PopUpSelectedItems(param);
                                        }, () => true, true, true));

        /// <summary>
        /// Select replaces the map selection; unselect subtracts the rows from it.
        /// </summary>
        public System.Windows.Input.ICommand MapSelectSelectedItemsCommand =>
            _mapSelectSelectedItems ?? (_mapSelectSelectedItems = new RelayCommand(
                                            delegate(object param)
                                            {
                                                MapSelectSelectedItems(param, true);
                                            }, () => true, true, true));

        public System.Windows.Input.ICommand MapUnselectSelectedItemsCommand =>
            _mapUnselectSelectedItems ?? (_mapUnselectSelectedItems = new RelayCommand(
                                              delegate(object param)
                                              {
                                                  MapSelectSelectedItems(param, false);
                                              }, () => true, true, true));

        public ICommand OpenTableSelectedItemCommand =>
            _openTableSelectedItem ?? (_openTableSelectedItem = new RelayCommand(
                                           delegate(object param)
                                           {
                                               OpenTableSelectedItem(param);
                                           }, () => true, true, true));

        /// <summary>
        /// Layer resolution runs without being awaited because it makes asynchronous service calls.
        /// </summary>
        public ICommand ResolveLayerSelectedItemsCommand =>
            _resolveLayerSelectedItems ?? (_resolveLayerSelectedItems = new RelayCommand(
                                               delegate(object param)
                                               {
                                                   NAFacilityUtil.NonAwaitCall(() => ResolveLayerSelectedItems(param), null);
                                               }, () => true, true, true));

        /// <summary>
        /// Makes the first selected child the new parent.
        /// </summary>
        public ICommand ModifyAssociationsSelectedItem =>
            _modifyAssociationsSelectedItem ?? (_modifyAssociationsSelectedItem = new RelayCommand(
                                                    () => PromoteSelection(), true));

        #endregion

        #region BindingProperties

        /// <summary>
        /// Scene maps are not supported; FlagHasWarning shows a map-type warning when this is
        /// false.
        /// </summary>
        public bool EnablePane => (_mapType != MapType.Scene);

        /// <summary>
        /// Cancel is offered when there are edits, or when the editing context no longer matches
        /// and the pane is otherwise usable.
        /// </summary>
        public bool CanCancel
        {
            get
            {
                if (HasEdits)
                {
                    return true;
                }

                if (EditingContextOK == false && EnablePane == true)
                {
                    return true;
                }

                return false;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.Internal.Framework.Controls.PanelHeader> PanelHeaders
        {
            get
            {
                return _panelHeaders;
            }
            private set
            {
                SetProperty<System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.Internal.Framework.Controls.PanelHeader>>(
                    ref _panelHeaders, value, () => PanelHeaders);
            }
        }

        /// <summary>
        /// True when any child is newly added, marked for delete or has a changed visibility flag.
        /// It is always false while a warning is shown, which also disables apply and cancel
        /// through CanCancel.
        /// </summary>
        public bool HasEdits
        {
            get
            {
                if (_hasWarning)
                {
                    return false;
                }

                foreach (var item in GetActiveChildren())
                {
                    if (item.IsNew || item.IsMarkedForDelete || item.VisibilityUpdated())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasWarning
        {
            get
            {
                return _hasWarning;
            }
            set
            {
                SetProperty<bool>(ref _hasWarning, value, () => HasWarning);
            }
        }

        public bool HasInfo
        {
            get
            {
                return _hasInfo;
            }
            set
            {
                SetProperty<bool>(ref _hasInfo, value, () => HasInfo);
            }
        }

        public bool HasCompleted
        {
            get
            {
                return _hasCompleted;
            }
            set
            {
                SetProperty<bool>(ref _hasCompleted, value, () => HasCompleted);
            }
        }

        public ArcGIS.Desktop.Internal.Framework.Controls.MessageType ErrorMessageType
        {
            get
            {
                return _errorMessageType;
            }
            set
            {
                SetProperty<ArcGIS.Desktop.Internal.Framework.Controls.MessageType>(
                    ref _errorMessageType, value, () => ErrorMessageType);
            }
        }

        public string ModifyErrorMessage
        {
            get
            {
                return _modifyErrorMessage;
            }
            private set
            {
                SetProperty<string>(ref _modifyErrorMessage, value, () => ModifyErrorMessage);
            }
        }

        public string ModifyMessage
        {
            get
            {
                return _modifyMessage;
            }
            private set
            {
                SetProperty<string>(ref _modifyMessage, value, () => ModifyMessage);
            }
        }

        /// <summary>
        /// Prompt above the parent list, by mode and by whether a parent is chosen. Example:
        /// containment with no container gives SelectContainers, with one gives ChangeContainers.
        /// Connectivity, and any other mode, falls back to the connection texts.
        /// </summary>
        public string SelectionText
        {
            get
            {
                if (CanShowContainmentPane)
                {
                    if (_selectedContainerList.Count == 0)
                    {
                        return ModifyAssociationsRes.SelectContainers;
                    }
                    else
                    {
                        return ModifyAssociationsRes.ChangeContainers;
                    }
                }

                if (CanShowAttachmentsPane)
                {
                    if (_selectedStructureList.Count == 0)
                    {
                        return ModifyAssociationsRes.SelectStructures;
                    }
                    else
                    {
                        return ModifyAssociationsRes.ChangeStructures;
                    }
                }

                if (CanShowConnectivityPane)
                {
                    if (_selectedFromConnectionList.Count == 0)
                    {
                        return ModifyAssociationsRes.SelectConnection;
                    }
                    else
                    {
                        return ModifyAssociationsRes.ChangeConnection;
                    }
                }

                return ModifyAssociationsRes.SelectConnection;
            }
        }

        /// <summary>
        /// Prompt above the child list; connectivity, and any unmatched mode, uses AddJunctions.
        /// </summary>
        public string ChildSelectionText
        {
            get
            {
                if (CanShowContainmentPane)
                {
                    return ModifyAssociationsRes.AddContent;
                }

                if (CanShowAttachmentsPane)
                {
                    return ModifyAssociationsRes.AddAttachments;
                }

                return ModifyAssociationsRes.AddJunctions;
            }
        }

        /// <summary>
        /// Integer form of the mode for binding. Every set, even to the same value, resets the pane
        /// and recomputes the info banner.
        /// </summary>
        public int AssociationType
        {
            get
            {
                return (int)_associationType;
            }
            set
            {
                // The enum setter raises the CanShow properties only when the mode actually
                // changes.
                AssociationTypeEnum = (EnumAssociationPaneType)value;
                NotifyAssociationTypeChange();
            }
        }

        private EnumAssociationPaneType AssociationTypeEnum
        {
            get
            {
                return _associationType;
            }
            set
            {
                if (SetProperty<EnumAssociationPaneType>(ref _associationType, value, () => AssociationTypeEnum))
                {
                    NotifyPropertyChanged(() => CanShowConnectivityPane);
                    NotifyPropertyChanged(() => CanShowAttachmentsPane);
                    NotifyPropertyChanged(() => CanShowContainmentPane);
                }
            }
        }

        public bool CanShowConnectivityPane => (AssociationTypeEnum == EnumAssociationPaneType.eAssociationConnectivity);

        public bool CanShowAttachmentsPane => (AssociationTypeEnum == EnumAssociationPaneType.eAssociationAttachment);

        public bool CanShowContainmentPane => (AssociationTypeEnum == EnumAssociationPaneType.eAssociationContainment);

        public System.Windows.FrameworkElement Control
        {
            get { return _control; }
            set { SetProperty(ref _control, value, () => Control); }
        }

        /// <summary>
        /// True when every active child has a resolved layer; an empty child list also gives true.
        /// </summary>
        public bool AllSelectedItemsAreLayers()
        {
            if (GetActiveChildren().Where(item => item.Layer == null).Count() == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each read registers the list with its lock for cross-thread binding.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> SelectedContainerList
        {
            get
            {
                _containersBindingHelper.EnableCollectionSynchronization(_selectedContainerList, _containerLock);

                // Picks the first container when rows exist but none is chosen. The field is
                // written directly, so the setter's child reload and prompt do not run here.
                if (SelectedContainerIndex == -1 && _selectedContainerList != null && _selectedContainerList.Count > 0)
                {
                    _selectedContainerIndex = 0;
                    NotifyPropertyChanged(() => SelectedContainerIndex);
                }

                return _selectedContainerList;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> SelectedContentList
        {
            get
            {
                _contentBindingHelper.EnableCollectionSynchronization(_selectedContentList, _contentLock);
                return _selectedContentList;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> SelectedFromConnectionList
        {
            get
            {
                _fromConnectionsBindingHelper.EnableCollectionSynchronization(_selectedFromConnectionList, _fromConnectionsLock);
                return _selectedFromConnectionList;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> SelectedToConnectionList
        {
            get
            {
                _toConnectionsBindingHelper.EnableCollectionSynchronization(_selectedToConnectionList, _toConnectionsLock);
                return _selectedToConnectionList;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> SelectedStructureList
        {
            get
            {
                _structuresBindingHelper.EnableCollectionSynchronization(_selectedStructureList, _structuresLock);
                return _selectedStructureList;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> SelectedAttachmentList
        {
            get
            {
                _attachmentsBindingHelper.EnableCollectionSynchronization(_selectedAttachmentList, _attachmentsLock);
                return _selectedAttachmentList;
            }
        }

        /// <summary>
        /// Choosing a container (index 0 or more) marks the pane as selected and reloads that
        /// container's children, prompting to apply pending edits first. Setting -1 stores the
        /// value without a reload.
        /// </summary>
        public int SelectedContainerIndex
        {
            get
            {
                return _selectedContainerIndex;
            }
            set
            {
                SetProperty<int>(
                    ref _selectedContainerIndex, value, () => SelectedContainerIndex);
                if (value >= 0)
                {
                    _isSelected = true;
                    NotifyPropertyChanged(() => IsSelected);
                    NAFacilityUtil.NonAwaitCall(ResetChildSelection, null);
                }
            }
        }

        /// <summary>
        /// Unlike containers, picking another structure or junction row does not reload children,
        /// because those modes always take the first parent row.
        /// </summary>
        public int SelectedStructureIndex
        {
            get
            {
                return _selectedStructureIndex;
            }
            set
            {
                SetProperty<int>(
                    ref _selectedStructureIndex, value, () => SelectedStructureIndex);
                if (value >= 0)
                {
                    _isSelected = true;
                    NotifyPropertyChanged(() => IsSelected);
                }
            }
        }

        public int SelectedJunctionIndex
        {
            get
            {
                return _selectedJunctionIndex;
            }
            set
            {
                SetProperty<int>(
                    ref _selectedJunctionIndex, value, () => SelectedJunctionIndex);
                if (value >= 0)
                {
                    _isSelected = true;
                    NotifyPropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty<bool>(ref _isSelected, value, () => IsSelected);
            }
        }

        /// <summary>
        /// Reports false until SelectContainersCommand has been read once, so the plug-in is not
        /// queried before the pane's buttons are bound; afterwards it reads the tool's Checked
        /// state. The other five follow the same pattern.
        /// </summary>
        public bool IsContainerToolActive
        {
            get
            {
                if (_selectContainersCommand == null)
                {
                    return false;
                }
                _isContainerToolActive = IsSelectToolActive(ContainerToolID);
                return _isContainerToolActive;
            }
        }

        public bool IsContentToolActive
        {
            get
            {
                if (_selectContentCommand == null)
                {
                    return false;
                }
                _isContentToolActive = IsSelectToolActive(ContentToolID);
                return _isContentToolActive;
            }
        }

        public bool IsFromConnectionToolActive
        {
            get
            {
                if (_selectFromConnectionsCommand == null)
                {
                    return false;
                }
                _isFromConnectionToolActive = IsSelectToolActive(FromConnectionToolID);
                return _isFromConnectionToolActive;
            }
        }

        public bool IsToConnectionToolActive
        {
            get
            {
                if (_selectToConnectionsCommand == null)
                {
                    return false;
                }
                _isToConnectionToolActive = IsSelectToolActive(ToConnectionToolID);
                return _isToConnectionToolActive;
            }
        }

        public bool IsStructureToolActive
        {
            get
            {
                if (_selectStructuresCommand == null)
                {
                    return false;
                }
                _isStructureToolActive = IsSelectToolActive(StructureToolID);
                return _isStructureToolActive;
            }
        }

        public bool IsAttachmentsToolActive
        {
            get
            {
                if (_selectAttachmentsCommand == null)
                {
                    return false;
                }
                _isAttachmentsToolActive = IsSelectToolActive(AttachmentToolID);
                return _isAttachmentsToolActive;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Ignores events without an incoming map. Otherwise it records the map type and URI,
        /// re-evaluates the warnings and clears the completed and info banners.
        /// </summary>
        private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
        {
            if (obj == null || obj.IncomingView == null || obj.IncomingView.Map == null)
                return;

            _mapType = obj.IncomingView.Map.MapType;
            _activeMapURI = obj.IncomingView.Map.URI;
            // Runs before the notifications so the warning text already reflects the new map when
            // bindings refresh.
            FlagHasWarning();
            NotifyPropertyChanged(() => EditingContextOK);
            NotifyPropertyChanged(() => CanCancel);
            NotifyPropertyChanged(() => EnablePane);
            HasCompleted = false;
            HasInfo = false;
        }

        /// <summary>
        /// A mode change discards the current selection and shows the prompt for the new mode. The
        /// reset is not awaited, so FlagHasInfo may run before it finishes.
        /// </summary>
        private void NotifyAssociationTypeChange()
        {
            NAFacilityUtil.NonAwaitCall(() => Reset(), null);
            FlagHasInfo();
        }

        /// <summary>
        /// Sets the mode only when it differs, which avoids the reset that any write to
        /// AssociationType triggers.
        /// </summary>
        public void InitializeAssociationType(EnumAssociationPaneType type)
        {
            if (type != AssociationTypeEnum)
            {
                AssociationType = (int)type;
                NotifyPropertyChanged(() => AssociationType);
            }
        }

        /// <summary>
        /// Returns the member name from a lambda such as () =&gt; Tool.Checked, giving "Checked"
        /// for comparison with PropertyChangedEventArgs.
        /// </summary>
        internal static string GetPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> expression)
        {
            return GetPropertyName((System.Linq.Expressions.LambdaExpression)expression);
        }

        internal static string GetPropertyName(System.Linq.Expressions.LambdaExpression lambda)
        {
            System.Linq.Expressions.MemberExpression member;

            // When a conversion wraps the member access, the lambda body is a UnaryExpression and
            // the member is its operand. Any other body that is not a member access throws
            // InvalidCastException.
            if (lambda.Body is System.Linq.Expressions.UnaryExpression)
            {
                member = ((System.Linq.Expressions.MemberExpression)((System.Linq.Expressions.UnaryExpression)lambda.Body).Operand);
            }
            else
            {
                member = (System.Linq.Expressions.MemberExpression)lambda.Body;
            }

            var propertyInfo = member.Member;

            return propertyInfo.Name;
        }

        /// <summary>
        /// Activates the parent or child select tool of the current mode; only one CanShow flag is
        /// true, so at most one tool is set.
        /// </summary>
        private async System.Threading.Tasks.Task ResetTool(bool parent)
        {

            if (CanShowContainmentPane)
            {
                if (parent)
                {
                    await SetCurrentTool(ContainerToolID);
                }
                else
                {
                    await SetCurrentTool(ContentToolID);
                }
            }

            if (CanShowConnectivityPane)
            {
                if (parent)
                {
                    await SetCurrentTool(FromConnectionToolID);
                }
                else
                {
                    await SetCurrentTool(ToConnectionToolID);
                }
            }

            if (CanShowAttachmentsPane)
            {
                if (parent)
                {
                    await SetCurrentTool(StructureToolID);
                }
                else
                {
                    await SetCurrentTool(AttachmentToolID);
                }
            }
        }
        /// <summary>
        /// With no parent chosen (empty globalID), the parent tool is activated; otherwise the
        /// child tool is activated.
        /// </summary>
        internal System.Threading.Tasks.Task UpdateCurrentTool()
        {
            bool parent = GetActiveParent().globalID == Guid.Empty;

            return ResetTool(parent);
        }
        /// <summary>
        /// Fetches terminal info for the active parent and stores it on each from-connection row. A
        /// null or empty result leaves a row unchanged, and exceptions are swallowed so a failed
        /// lookup does not stop the parent selection.
        /// </summary>
        private async System.Threading.Tasks.Task SetTerminalInfo()
        {
            if (_selectedFromConnectionList == null || !_selectedFromConnectionList.Any())
            {
                return;
            }

            try
            {
                foreach (var item in _selectedFromConnectionList)
                {
                    var list =
                        await NetworkAnalysisFacilityModule.Singleton.GetTerminalInfoForAssociationAsync(GetActiveParent());

                    if (list != null && list.Any())
                    {
                        item.TerminalInfo = list;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each GlobalID, spreads that feature's terminals over its to-connection rows so two
        /// rows of one feature do not offer the same terminal. A single row gets the full list.
        /// With several rows, every row except the last is narrowed to its own chosen terminal, and
        /// the last row (or one with an empty terminal list) receives the terminals no row has
        /// chosen yet.
        /// </summary>
        private void SetAvailableValidTerminalInfo(
            Dictionary<Guid, List<ServiceContracts.TerminalInfo>> featureTerminals)
        {
            foreach (
                KeyValuePair<Guid, List<ServiceContracts.TerminalInfo>> featureTerminalInfo in featureTerminals)
            {
                // The query is lazy; Count and ElementAt below re-run it against the current list.
                var features = _selectedToConnectionList.Where(it => it.GlobalID == featureTerminalInfo.Key);
                // Terminal names already chosen on any row of this feature, gathered before the
                // rows are reassigned.
                List<string> selectedTerminals = new List<string>();

                foreach (var f in features)
                {
                    if (f.SelectedTerminalIndex != -1 && f.TerminalsList != null &&
                        f.TerminalsList.Any() && !selectedTerminals.Contains(f.TerminalsList[f.SelectedTerminalIndex]))
                    {
                        selectedTerminals.Add(f.TerminalsList[f.SelectedTerminalIndex]);
                    }
                }

                // Working copy of the feature's terminals from which chosen names are removed; the
                // row-count check and narrowing below read this copy.
                List<ServiceContracts.TerminalInfo> newTerminalList = featureTerminalInfo.Value.ToList();
                int currentFeature = 0;
                int featureCount = features.Count();
                foreach (var feature in features)
                {
                    feature.FeatureTerminalInfo = featureTerminalInfo.Value;

                    if (featureCount == 1)
                    {
                        feature.TerminalInfo = newTerminalList;
                        break;
                    }

                    foreach (var terminal in selectedTerminals)
                    {
                        // Find returns null for a name not in the list, and Remove(null) then
                        // removes nothing.
                        newTerminalList.Remove(newTerminalList.Find(a => a.name == terminal));
                    }

                    // Only the last row, or a row with no terminal entries yet, receives the
                    // leftovers, and only when some remain.
                    if (!feature.TerminalsList.Any() || currentFeature == featureCount - 1)
                    {
                        if (newTerminalList.Any())
                        {
                            feature.TerminalInfo = newTerminalList.ToList();
                        }
                    }

                    if (!selectedTerminals.Contains(feature.TerminalsList[feature.SelectedTerminalIndex]))
                    {
                        selectedTerminals.Add(feature.TerminalsList[feature.SelectedTerminalIndex]);
                    }

                    // The preceding row is reduced to a one-item list holding its selected
                    // terminal, so it keeps that choice but offers no others.
                    if (currentFeature > 0)
                    {
                        var previousFeature =
                            features.ElementAt(currentFeature - 1);

                        var previousTerminalInfo =
                            previousFeature.TerminalInfo.Find(
                                p =>
                                p.name ==
                                previousFeature.TerminalsList[previousFeature.SelectedTerminalIndex]);

                        List<ServiceContracts.TerminalInfo> lstTerminalInfo = new List<ServiceContracts.TerminalInfo>()
                                                                              {
                                                                                  previousTerminalInfo
                                                                              };


                        previousFeature.TerminalInfo = lstTerminalInfo;
                    }

                    currentFeature++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the per-feature terminal map from the lists stored on the rows (the first row
        /// of each GlobalID wins) and redistributes them, so a terminal freed by removing a row
        /// becomes available again.
        /// </summary>
        private void ResetAvailableValidTerminalInfo()
        {
            Dictionary<Guid, List<ServiceContracts.TerminalInfo>> featureTerminals =
                new Dictionary<Guid, List<ServiceContracts.TerminalInfo>>();

            foreach (SelectedChildViewModel feature in _selectedToConnectionList)
            {
                if (!featureTerminals.ContainsKey(feature.GlobalID))
                {
                    featureTerminals[feature.GlobalID] = feature.FeatureTerminalInfo;
                }
            }

            SetAvailableValidTerminalInfo(featureTerminals);
        }

        /// <summary>
        /// Asks the module for the valid to-terminals of each distinct child feature against the
        /// current parent, then distributes them. It does nothing without children or without a
        /// chosen parent.
        /// </summary>
        private async System.Threading.Tasks.Task SetValidTerminalInfo()
        {
            if (_selectedToConnectionList == null || !_selectedToConnectionList.Any())
            {
                return;
            }

            ServiceContracts.AssociatedMapFeature parent = GetActiveParent();

            if (parent.globalID == Guid.Empty)
            {
                return;
            }

            try
            {
                Dictionary<Guid, List<ServiceContracts.TerminalInfo>> featureTerminals =
                    new Dictionary<Guid, List<ServiceContracts.TerminalInfo>>();

                foreach (SelectedChildViewModel feature in _selectedToConnectionList)
                {
                    // One request per GlobalID; later rows of the same feature share the first
                    // result.
                    if (!featureTerminals.ContainsKey(feature.GlobalID))
                    {
                        var list =
                            await
                            NetworkAnalysisFacilityModule.Singleton.GetToTerminalInfoAsync(parent, feature.Association());

                        // Features with no returned terminals are left out of the map, so their
                        // rows keep their current terminal info.
                        if (list != null && list.Any())
                        {
                            featureTerminals[feature.GlobalID] = list;
                        }
                    }
                }

                SetAvailableValidTerminalInfo(featureTerminals);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears all three banners, then refreshes HasEdits, CanCancel and EditingContextOK, which
        /// read the state just cleared.
        /// </summary>
        private void ResetMessageBars()
        {
            HasCompleted = false;
            HasWarning = false;
            HasInfo = false;
            FlagHasEdits();
        }

        /// <summary>
        /// Takes the parent pick from a select tool (pairs of layer and features), makes it the
        /// parent list of the current mode, selects its first row and loads its children. An empty
        /// pick leaves _editingMapURI empty and raises a warning.
        /// </summary>
        internal async System.Threading.Tasks.Task FillParentSelection(
            List<Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>> selection)
        {
            _editingMapURI = string.Empty;

            try
            {
                ResetMessageBars();

                // Every picked feature becomes a row; justOne is not passed, so a multi-feature
                // pick yields several parent rows.
                var selectedItemsList = SelectedItems(selection);

                if (selectedItemsList.Count == 0)
                {
                    FlagHasWarning();
                    return;
                }

                // Binds editing to the map that made the selection; EditingContextOK is computed
                // from these URIs.
                _editingMapURI = _activeMapURI;

                // The index fields are written directly, so the container index setter's prompt
                // and child reload do not run here; FillExistingChildren loads the children once
                // below.
                if (CanShowContainmentPane)
                {
                    _selectedContainerList = selectedItemsList;
                    NotifyPropertyChanged(() => SelectedContainerList);
                    _selectedContainerIndex = 0;
                    NotifyPropertyChanged(() => SelectedContainerIndex);
                }
                else if (CanShowAttachmentsPane)
                {
                    _selectedStructureList = selectedItemsList;
                    NotifyPropertyChanged(() => SelectedStructureList);
                    _selectedStructureIndex = 0;
                    NotifyPropertyChanged(() => SelectedStructureIndex);
                }
                else if (CanShowConnectivityPane)
                {
                    _selectedFromConnectionList = selectedItemsList;
                    NotifyPropertyChanged(() => SelectedFromConnectionList);
                    // Terminal info is loaded before the junction index is published, so the first
                    // row already has its terminals when bindings read it.
                    await SetTerminalInfo();
                    _selectedJunctionIndex = 0;
                    NotifyPropertyChanged(() => SelectedJunctionIndex);
                }

                await FillExistingChildren(true);

                NotifyPropertyChanged(() => SelectionText);
                NotifyPropertyChanged(() => ChildSelectionText);

                // The info banner is shown only when no warning is active.
                if (!_hasWarning)
                {
                    FlagHasInfo();
                }

                FlagHasEdits();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Same steps as FillParentSelection but for an already built row list, as PromoteSelection
        /// supplies. The empty check runs before ResetMessageBars, so an empty list leaves the
        /// previous banners and adds a warning.
        /// </summary>
        internal async System.Threading.Tasks.Task SetParentSelection(
            System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> selectedItemsList)
        {
            _editingMapURI = string.Empty;

            if (selectedItemsList.Count() == 0)
            {
                FlagHasWarning();
                return;
            }

            try
            {
                ResetMessageBars();

                _editingMapURI = _activeMapURI;

                if (CanShowContainmentPane)
                {
                    _selectedContainerList = selectedItemsList;
                    NotifyPropertyChanged(() => SelectedContainerList);
                    _selectedContainerIndex = 0;
                    NotifyPropertyChanged(() => SelectedContainerIndex);
                }
                else if (CanShowAttachmentsPane)
                {
                    _selectedStructureList = selectedItemsList;
                    NotifyPropertyChanged(() => SelectedStructureList);
                    _selectedStructureIndex = 0;
                    NotifyPropertyChanged(() => SelectedStructureIndex);
                }
                else if (CanShowConnectivityPane)
                {
                    _selectedFromConnectionList = selectedItemsList;
                    NotifyPropertyChanged(() => SelectedFromConnectionList);
                    await SetTerminalInfo();
                    _selectedJunctionIndex = 0;
                    NotifyPropertyChanged(() => SelectedJunctionIndex);
                }

                await FillExistingChildren(true);

                NotifyPropertyChanged(() => SelectionText);
                NotifyPropertyChanged(() => ChildSelectionText);

                if (!_hasWarning)
                {
                    FlagHasInfo();
                }

                FlagHasEdits();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the parent and child lists of the current mode, the apply snapshot and the
        /// editing map, refreshes texts and banners, and optionally reactivates the parent select
        /// tool.
        /// </summary>
        internal async System.Threading.Tasks.Task Reset(bool resetTool = true)
        {
            _editingMapURI = string.Empty;
            NotifyPropertyChanged(() => EditingContextOK);
            // Dropping the snapshot stops a later reload from restoring layers or names from
            // before the reset.
            _previousChildAssociations = null;

            if (CanShowContainmentPane)
            {
                ClearContainers();
                ClearContent();
            }

            if (CanShowConnectivityPane)
            {
                ClearToConnections();
                ClearFromConnections();
            }

            if (CanShowAttachmentsPane)
            {
                ClearAttachments();
                ClearStructures();
            }

            NotifyPropertyChanged(() => SelectionText);
            NotifyPropertyChanged(() => ChildSelectionText);
            ResetMessageBars();

            if (resetTool)
            {
                await ResetTool(true);
            }

            HasCompleted = false;
        }

        /// <summary>
        /// Clear runs under the list's lock; notifications follow outside it. The parent clear
        /// helpers also reset their index to -1 without using the setter.
        /// </summary>
        private void ClearContainers()
        {
            lock (_containerLock)
            {
                _selectedContainerList.Clear();
            }
            NotifyPropertyChanged(() => SelectedContainerList);
            _selectedContainerIndex = -1;
            NotifyPropertyChanged(() => SelectedContainerIndex);
        }

        private void ClearContent()
        {
            lock (_contentLock)
            {
                _selectedContentList.Clear();
            }
            NotifyPropertyChanged(() => SelectedContentList);
        }

        private void ClearStructures()
        {
            lock (_structuresLock)
            {
                _selectedStructureList.Clear();
            }
            NotifyPropertyChanged(() => SelectedStructureList);
            _selectedStructureIndex = -1;
            NotifyPropertyChanged(() => SelectedStructureIndex);
        }

        private void ClearAttachments()
        {
            lock (_attachmentsLock)
            {
                _selectedAttachmentList.Clear();
            }
            NotifyPropertyChanged(() => SelectedAttachmentList);
        }

        private void ClearFromConnections()
        {
            lock (_fromConnectionsLock)
            {
                _selectedFromConnectionList.Clear();
            }
            NotifyPropertyChanged(() => SelectedFromConnectionList);
            _selectedJunctionIndex = -1;
            NotifyPropertyChanged(() => SelectedJunctionIndex);
        }

        private void ClearToConnections()
        {
            lock (_toConnectionsLock)
            {
                _selectedToConnectionList.Clear();
            }
            NotifyPropertyChanged(() => SelectedToConnectionList);
        }

        /// <summary>
        /// Reloads the children of the current parent. With pending edits it asks Yes/No/Cancel,
        /// with Yes as the default: Yes applies them, No discards them by reloading, Cancel keeps
        /// everything as is.
        /// </summary>
        internal async System.Threading.Tasks.Task ResetChildSelection()
        {
            bool applyChanges = false;

            if (HasEdits)
            {
                var apply = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                    ModifyAssociationsRes.ApplyEditsMessage,
                    ModifyAssociationsRes.Modify,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question,
                    MessageBoxResult.Yes);

                if (apply == MessageBoxResult.No)
                {
                    applyChanges = false;
                }

                if (apply == MessageBoxResult.Cancel)
                {
                    return;
                }

                if (apply == MessageBoxResult.Yes)
                {
                    applyChanges = true;
                }
            }

            // ApplyEdits reloads children itself, so the reload branch only runs when edits are
            // not applied.
            if (applyChanges)
            {
                await ApplyEdits();
            }
            else
            {
                await FillExistingChildren(true);
                NotifyPropertyChanged(() => ChildSelectionText);
                FlagHasEdits();
                HasCompleted = false;
            }
        }

        /// <summary>
        /// Merges a child pick into the current mode's child list. isNew marks rows as added in
        /// this pane; with isNew false the rows count as saved associations.
        /// </summary>
        internal async System.Threading.Tasks.Task AddChildSelection(
            List<Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>> selection, bool isNew = true)
        {
            try
            {
                ResetMessageBars();

                var selectedChildItemsList = SelectedChildItems(selection, isNew, CanShowContainmentPane);
                // A new pick that adds nothing (only the parent or rows already listed) shows an
                // info message and leaves the list as it was.
                if ((selectedChildItemsList == null || selectedChildItemsList.Count() == 0) && isNew)
                {
                    FlagNoChangeChildSelection();
                    HasCompleted = false;
                    FlagHasEdits();
                    return;
                }

                // SelectedChildItems already placed the existing children first, so replacing the
                // list keeps them and appends the new rows.
                if (CanShowContainmentPane)
                {
                    _selectedContentList = selectedChildItemsList;
                    NotifyPropertyChanged(() => SelectedContentList);
                    _contentBindingHelper = new CollectionBindingHelper();
                }

                if (CanShowAttachmentsPane)
                {
                    _selectedAttachmentList = selectedChildItemsList;
                    NotifyPropertyChanged(() => SelectedAttachmentList);
                    _attachmentsBindingHelper = new CollectionBindingHelper();
                }

                if (CanShowConnectivityPane)
                {
                    _selectedToConnectionList = selectedChildItemsList;
                    NotifyPropertyChanged(() => SelectedToConnectionList);
                    _toConnectionsBindingHelper = new CollectionBindingHelper();
                    // New to-connection rows need terminal choices computed against the parent and
                    // the rows already listed.
                    await SetValidTerminalInfo();
                }

                // Warnings and edit state are re-evaluated only for user picks.
                if (isNew)
                {
                    FlagHasWarning();
                    HasCompleted = false;
                    FlagHasEdits();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Flattens layer/feature pairs into parent rows, taking each row's display name from its
        /// feature. With justOne, only the first feature of the first pair is used.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> SelectedItems(
            List<Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>> parentSelection, bool justOne = false)
        {
            var selectedItemsList =
                new System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel>();
            foreach (var selection in parentSelection)
            {
                foreach (var feature in selection.Item2)
                {
                    selectedItemsList.Add(new SelectedItemViewModel(this, selection.Item1, feature));
                    selectedItemsList[selectedItemsList.Count() - 1].DisplayName = feature.displayName;
                    if (justOne)
                        break;
                }

                if (justOne)
                    break;
            }

            return selectedItemsList;
        }

        /// <summary>
        /// True when a feature with this GlobalID is already a child. In connectivity mode the
        /// terminal must match too, and terminalID -1 means the whole feature: it counts as present
        /// only if every terminal in its FeatureTerminalInfo has its own row. Example: terminals 1
        /// and 2 with only a terminal-1 row gives false for -1.
        /// </summary>
        private bool FeatureExistsInChildList(Guid globalID, int terminalID)
        {
            foreach (var feature in GetActiveChildren())
            {
                if (feature.GlobalID == globalID)
                {
                    if (CanShowConnectivityPane)
                    {
                        if (terminalID == -1)
                        {
                            foreach (ServiceContracts.TerminalInfo terminal in feature.FeatureTerminalInfo)
                            {
                                if (!FeatureExistsInChildList(globalID, terminal.id))
                                {
                                    return false;
                                }
                            }

                            return true;
                        }

                        // A row of the same feature on a different terminal does not count; the
                        // search moves on to later rows.
                        if (feature.TerminalID == terminalID)
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Guards against the same feature and terminal appearing twice within one pick.
        /// </summary>
        private bool FeatureAlreadyAdded(
            System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> newlist, Guid globalID, int terminalID)
        {
            foreach (var feature in newlist)
            {
                if (feature.GlobalID == globalID &&
                    feature.TerminalID == terminalID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the merged child list for a pick. It skips the parent itself, features already
        /// listed as children and duplicates within the pick. It marks new rows' names with "*".
        /// When something was added, it puts the existing children in front. Example: children [X,
        /// Y] plus pick Z gives [X, Y, Z*]; a pick of only X gives an empty list.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> SelectedChildItems(
            List<Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>> childSelection, bool isNewSelection,
            bool isContentType = false)
        {
            var selectedChildItemsList =
                new System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel>();
            ServiceContracts.AssociatedMapFeature parent = GetActiveParent();

            foreach (var selection in childSelection)
            {
                FeatureLayer layer = selection.Item1;
                List<ServiceContracts.AssociatedMapFeature> features = selection.Item2;
                int count = features.Count();
                for (int i = 0; i < count; i++)
                {
                    ServiceContracts.AssociatedMapFeature feature = features[i];
                    // Comparing with the active parent's GlobalID stops a feature from being
                    // associated with itself.
                    if (feature.globalID.CompareTo(parent.globalID) != 0)
                    {
                        if (!FeatureExistsInChildList(features[i].globalID, features[i].terminalID))
                        {
                            if (!FeatureAlreadyAdded(selectedChildItemsList, features[i].globalID,
                                features[i].terminalID))
                            {
                                selectedChildItemsList.Add(
                                    new SelectedChildViewModel(this, layer, features[i], isNewSelection,
                                        isContentType));
                                // The unmarked name is kept apart so it can be stored in the apply
                                // snapshot and restored later without the "*".
                                selectedChildItemsList[selectedChildItemsList.Count() - 1]._originalDisplayName =
                                    features[i].displayName;

                                var displayName = features[i].displayName;

                                if (isNewSelection)
                                {
                                    displayName += "*";
                                }

                                selectedChildItemsList[selectedChildItemsList.Count() - 1].DisplayName =
                                    displayName;
                            }
                        }
                    }
                }
            }

            // An empty result tells AddChildSelection that nothing new was picked.
            if (selectedChildItemsList.Count() == 0)
            {
                return selectedChildItemsList;
            }

            int index = 0;
            foreach (var item in GetActiveChildren())
            {
                selectedChildItemsList.Insert(index++, item);
            }

            return selectedChildItemsList;
        }

        /// <summary>
        /// Reads the tool's checked state directly from the framework wrapper.
        /// </summary>
        private bool IsSelectToolActive(string name)
        {
            return FrameworkApplication.GetPlugInWrapper(name, true).Checked;
        }

        /// <summary>
        /// Skips activation when the tool is already current and returns a completed task.
        /// </summary>
        internal static System.Threading.Tasks.Task SetCurrentTool(string toolID)
        {
            if (FrameworkApplication.CurrentTool == toolID)
                return System.Threading.Tasks.Task.CompletedTask;
            return NetworkAnalysisFacilityModule.Singleton.SetCurrentToolAsync(toolID);
        }

        /// <summary>
        /// Rows added in this pane are dropped outright; saved rows stay visible but are marked so
        /// ApplyEdits sends them as deletions.
        /// </summary>
        private void RemoveContent(SelectedChildViewModel item)
        {
            lock (_contentLock)
            {
                if (item.IsNew)
                {
                    _selectedContentList.Remove(item);
                }
                else
                {
                    item.IsMarkedForDelete = true;
                }
            }
        }

        private void RemoveConnection(SelectedChildViewModel item)
        {
            lock (_toConnectionsLock)
            {
                if (item.IsNew)
                {
                    _selectedToConnectionList.Remove(item);
                }
                else
                {
                    item.IsMarkedForDelete = true;
                }
            }

            // Only removing a new row frees a terminal, so only then are terminal choices
            // redistributed.
            if (item.IsNew)
            {
                ResetAvailableValidTerminalInfo();
            }
        }

        private void RemoveAttachment(SelectedChildViewModel item)
        {
            lock (_attachmentsLock)
            {
                if (item.IsNew)
                {
                    _selectedAttachmentList.Remove(item);
                }
                else
                {
                    item.IsMarkedForDelete = true;
                }
            }
        }

        /// <summary>
        /// Raises the properties derived from edit state so Apply/Cancel enablement follows.
        /// </summary>
        public void FlagHasEdits()
        {
            NotifyPropertyChanged(() => HasEdits);
            NotifyPropertyChanged(() => CanCancel);
            NotifyPropertyChanged(() => EditingContextOK);
        }

        /// <summary>
        /// Picks the info prompt from the state: with no parent, a selection prompt only while a
        /// parent tool is active; with a parent, a prompt to pick children when none exist,
        /// otherwise an update prompt for the mode. HasInfo is raised only when its value changes.
        /// </summary>
        public void FlagHasInfo()
        {
            bool hasInfo = false;
            var selectedParent = GetSelectedParent();
            if (selectedParent == null)
            {
                if (IsContainerToolActive || IsStructureToolActive || IsFromConnectionToolActive)
                {
                    ModifyMessage = GenericRes.MakeSelection;
                    hasInfo = true;
                }
            }

            if (selectedParent != null)
            {
                var children = GetActiveChildren();

                if (children == null || children.Count() == 0)
                {
                    if (CanShowContainmentPane)
                    {
                        ModifyMessage = ModifyAssociationsRes.MakeContentSelection;
                    }
                    else if (CanShowAttachmentsPane)
                    {
                        ModifyMessage = ModifyAssociationsRes.MakeAttachmentSelection;
                    }
                    else
                    {
                        ModifyMessage = ModifyAssociationsRes.MakeConnectionSelection;
                    }

                    hasInfo = true;
                }
                else
                {
                    if (CanShowContainmentPane)
                    {
                        ModifyMessage = ModifyAssociationsRes.UpdateContents;
                    }
                    else if (CanShowAttachmentsPane)
                    {
                        ModifyMessage = ModifyAssociationsRes.UpdateAttachments;
                    }
                    else
                    {
                        ModifyMessage = ModifyAssociationsRes.UpdateConnections;
                    }

                    hasInfo = true;
                }
            }

            if (hasInfo != _hasInfo)
            {
                _hasInfo = hasInfo;
                NotifyPropertyChanged(() => HasInfo);
            }
        }

        /// <summary>
        /// Checks in priority order and stops at the first that holds: unsupported map type, then
        /// editing context changed, then no parent while a parent tool is active, then a child tool
        /// active with no new children. The first two set HasWarning through the property and clear
        /// HasCompleted.
        /// </summary>
        public void FlagHasWarning()
        {
            bool hasWarning = false;
            ErrorMessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;

            if (EnablePane == false)
            {
                ModifyErrorMessage = ModifyAssociationsRes.MapTypeNotSupported;
                HasWarning = true;
                HasCompleted = false;
                return;
            }

            if (EditingContextOK == false)
            {
                ModifyErrorMessage = ModifyAssociationsRes.ContextChangeWarning;
                HasWarning = true;
                HasCompleted = false;
                return;
            }


            // The parent and child checks compute the flag locally and store it at the end, so a
            // state that no longer warns clears an earlier warning.
            var selectedParent = GetSelectedParent();
            if (selectedParent == null)
            {
                if (IsContainerToolActive || IsStructureToolActive || IsFromConnectionToolActive)
                {
                    ModifyErrorMessage = ModifyAssociationsRes.SelectionError;
                    hasWarning = true;
                }
            }

            if (selectedParent != null && !hasWarning)
            {
                if (IsContentToolActive || IsAttachmentsToolActive || IsToConnectionToolActive)
                {
                    // Only new rows count, so saved children alone still trigger the child
                    // selection warning.
                    var addedChildren = GetActiveChildren().Where(item => item.IsNew);

                    if (addedChildren == null || addedChildren.Count() == 0)
                    {
                        if (IsContentToolActive)
                        {
                            ModifyErrorMessage = ModifyAssociationsRes.ContentSelectionError;
                        }
                        else if (IsAttachmentsToolActive)
                        {
                            ModifyErrorMessage = ModifyAssociationsRes.AttachmentSelectionError;
                        }
                        else
                        {
                            ModifyErrorMessage = ModifyAssociationsRes.ToJunctionSelectionError;
                        }

                        hasWarning = true;
                    }
                }
            }

            // HasWarning is raised only on a change; ModifyErrorMessage may already have been
            // updated above.
            if (hasWarning != _hasWarning)
            {
                _hasWarning = hasWarning;
                NotifyPropertyChanged(() => HasWarning);
            }
        }

        /// <summary>
        /// Reuses the child selection error texts as an info message when a pick added no children;
        /// nothing is shown unless a child tool is active.
        /// </summary>
        private void FlagNoChangeChildSelection()
        {
            if (IsContentToolActive || IsAttachmentsToolActive || IsToConnectionToolActive)
            {
                if (IsContentToolActive)
                {
                    ModifyMessage = ModifyAssociationsRes.ContentSelectionError;
                }
                else if (IsAttachmentsToolActive)
                {
                    ModifyMessage = ModifyAssociationsRes.AttachmentSelectionError;
                }
                else
                {
                    ModifyMessage = ModifyAssociationsRes.ToJunctionSelectionError;
                }

                HasInfo = true;
            }
        }

        public void FlagHasError(System.Exception e)
        {
            FlagHasError(e.Message);
        }

        /// <summary>
        /// Shows the message as an error rather than a warning; setting _hasWarning also makes
        /// HasEdits false until the banners are reset.
        /// </summary>
        public void FlagHasError(string msg)
        {
            ModifyErrorMessage = msg;
            ErrorMessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error;
            _hasWarning = true;
            NotifyPropertyChanged(() => HasWarning);
        }

        /// <summary>
        /// Clears only the child list of the current mode; exceptions are swallowed.
        /// </summary>
        private void RemoveChildren()
        {
            try
            {
                if (CanShowContainmentPane)
                {
                    ClearContent();
                }

                if (CanShowAttachmentsPane)
                {
                    ClearAttachments();
                }

                if (CanShowConnectivityPane)
                {
                    ClearToConnections();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Association type sent with edits; containment is the fallback when neither attachment
        /// nor connectivity is shown.
        /// </summary>
        private ServiceContracts.esriUtilityNetworkAssociationType GetActiveAssociationType()
        {
            if (CanShowAttachmentsPane)
            {
                return ServiceContracts.esriUtilityNetworkAssociationType.esriUNATAttachment;
            }

            if (CanShowConnectivityPane)
            {
                return ServiceContracts.esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity;
            }

            return ServiceContracts.esriUtilityNetworkAssociationType.esriUNATContainment;
        }

        /// <summary>
        /// Maps service associations back to map layers using the snapshot from the last apply. A
        /// GlobalID found in the snapshot whose layer is still in the map is grouped under that
        /// layer with its saved display name. Any other association gets its own entry with a null
        /// layer, so two unmatched features give two separate null-layer entries.
        /// </summary>
        private List<Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>> SetLayerAndDisplayNameBasedOnPreviousList(
            Map map, List<Tuple<string, List<ServiceContracts.AssociatedMapFeature>>> associations)
        {
            var retVal = new List<Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>>();
            var layerList = map.GetLayersAsFlattenedList().OfType<FeatureLayer>();

            foreach (var layer in associations)
            {
                foreach (var association in layer.Item2)
                {
                    Tuple<FeatureLayer, string> layerDisplay = null;

                    if (_previousChildAssociations != null && _previousChildAssociations.Count() != 0)
                    {
                        if (_previousChildAssociations.ContainsKey(association.globalID) &&
                            layerList.Contains(_previousChildAssociations[association.globalID].Item1))
                        {
                            layerDisplay = new Tuple<FeatureLayer, string>(
                                _previousChildAssociations[association.globalID].Item1,
                                _previousChildAssociations[association.globalID].Item2);
                        }
                    }

                    if (layerDisplay != null)
                    {
                        // Groups by layer instance so several children on one layer share one
                        // entry.
                        var lyrs = retVal.Find(member => member.Item1 == layerDisplay.Item1);
                        if (lyrs == null)
                        {
                            lyrs = new Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>(
                                layerDisplay.Item1,
                                new List<ServiceContracts.AssociatedMapFeature>());
                            retVal.Add(lyrs);
                        }

                        var assoc = association;
                        assoc.displayName = layerDisplay.Item2;
                        lyrs.Item2.Add(assoc);
                    }
                    else
                    {
                        Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>> layerItem =
                            new Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>(null,
                                new List<ServiceContracts.AssociatedMapFeature>());
                        retVal.Add(layerItem);
                        layerItem.Item2.Add(association);
                    }
                }
            }

            return retVal;
        }

        internal async System.Threading.Tasks.Task
            FillExistingChildren(bool resolveLayers = false)
        {
        }

        /// <summary>
        /// Resolves one child's layer by layer name, GlobalID and subtype; when a map member is
        /// found it sets the layer and both display names.
        /// </summary>
        private async void ResolveLayer(SelectedChildViewModel item)
        {
            var mapMemberAndName = await NetworkAnalysisFacilityModule.Singleton.ResolveLayerAsync(item.LayerName,
                            item.GlobalID, item.Subtype);
            ArcGIS.Desktop.Mapping.FeatureLayer feautreLayer = mapMemberAndName.Item1 as ArcGIS.Desktop.Mapping.FeatureLayer;
            if (mapMemberAndName.Item1 != null)
            {
                item.SetLayer(feautreLayer);
                if (mapMemberAndName.Item1 != null)
                {
                    item.DisplayName = mapMemberAndName.Item2;
                    item._originalDisplayName = mapMemberAndName.Item2;
                }
            }
        }

        /// <summary>
        /// Containment uses the chosen container index; attachment and connectivity use the first
        /// row. With no parent row it returns an empty feature, and callers check its globalID
        /// against Guid.Empty.
        /// </summary>
        public ServiceContracts.AssociatedMapFeature GetActiveParent()
        {
            if (CanShowContainmentPane && _selectedContainerList != null && _selectedContainerList.Count > 0)
            {
                return _selectedContainerList[SelectedContainerIndex].Association();
            }

            if (CanShowAttachmentsPane && _selectedStructureList != null && _selectedStructureList.Count > 0)
            {
                return _selectedStructureList.First().Association();
            }

            if (CanShowConnectivityPane && _selectedFromConnectionList != null &&
                _selectedFromConnectionList.Count > 0)
            {
                return _selectedFromConnectionList.First().Association();
            }

            return new ServiceContracts.AssociatedMapFeature();
        }

        /// <summary>
        /// Row counterpart of GetActiveParent, returning null instead of an empty feature when
        /// nothing is chosen.
        /// </summary>
        public SelectedItemViewModel GetSelectedParent()
        {
            if (CanShowContainmentPane && _selectedContainerList != null && _selectedContainerList.Count > 0)
            {
                return _selectedContainerList[SelectedContainerIndex];
            }

            if (CanShowAttachmentsPane && _selectedStructureList != null && _selectedStructureList.Count > 0)
            {
                return _selectedStructureList.First();
            }

            if (CanShowConnectivityPane && _selectedFromConnectionList != null &&
                _selectedFromConnectionList.Count > 0)
            {
                return _selectedFromConnectionList.First();
            }

            return null;
        }


        /// <summary>
        /// Child list of the current mode, or a new empty collection, so callers can always
        /// enumerate; changes to that empty collection are not kept.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel> GetActiveChildren()
        {
            if (CanShowContainmentPane && _selectedContentList != null)
            {
                return _selectedContentList;
            }

            if (CanShowAttachmentsPane && _selectedAttachmentList != null)
            {
                return _selectedAttachmentList;
            }

            if (CanShowConnectivityPane && _selectedToConnectionList != null)
            {
                return _selectedToConnectionList;
            }

            return new System.Collections.ObjectModel.ObservableCollection<SelectedChildViewModel>();
        }

        /// <summary>
        /// New rows to send as added associations. A type that does not match the pane mode yields
        /// an empty list.
        /// </summary>
        private List<ServiceContracts.AssociatedMapFeature> GetAddedAssociations(
            ServiceContracts.esriUtilityNetworkAssociationType type)
        {
            var list = new List<ServiceContracts.AssociatedMapFeature>();

            if (type == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATContainment &&
                !CanShowContainmentPane ||
                type == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATAttachment &&
                !CanShowAttachmentsPane ||
                type == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity &&
                !CanShowConnectivityPane)
            {
                return list;
            }

            foreach (var item in GetActiveChildren())
            {
                if (item.IsNew)
                {
                    list.Add(item.Association());
                }
            }

            return list;
        }

        /// <summary>
        /// Rows marked for delete, filtered by mode in the same way as GetAddedAssociations.
        /// </summary>
        private List<ServiceContracts.AssociatedMapFeature> GetDeletedAssociations(
            ServiceContracts.esriUtilityNetworkAssociationType type)
        {
            var list = new List<ServiceContracts.AssociatedMapFeature>();

            if (type == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATContainment &&
                !CanShowContainmentPane ||
                type == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATAttachment &&
                !CanShowAttachmentsPane ||
                type == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity &&
                !CanShowConnectivityPane)
            {
                return list;
            }

            foreach (var item in GetActiveChildren())
            {
                if (item.IsMarkedForDelete)
                {
                    list.Add(item.Association());
                }
            }

            return list;
        }


        /// <summary>
        /// Only containment children carry an editable visibility flag, so other types always
        /// return an empty list.
        /// </summary>
        private List<ServiceContracts.AssociatedMapFeature> GetUpdatedAssociations(
            ServiceContracts.esriUtilityNetworkAssociationType type)
        {
            var list = new List<ServiceContracts.AssociatedMapFeature>();

            if (type != ServiceContracts.esriUtilityNetworkAssociationType.esriUNATContainment)
            {
                // only containemnt visibility is updated.
                return list;
            }

            if (!CanShowContainmentPane)
            {
                return list;
            }

            foreach (var item in GetActiveChildren())
            {
                if (item.VisibilityUpdated())
                {
                    list.Add(item.Association());
                }
            }

            return list;
        }

        /// <summary>
        /// Records each child's layer and unmarked name by GlobalID before the reload after an
        /// apply; the first row of a GlobalID wins.
        /// </summary>
        private void SetPreviousChildAssociations()
        {
            _previousChildAssociations = new Dictionary<Guid, Tuple<FeatureLayer, string>>();

            foreach (var item in GetActiveChildren())
            {
                if (!_previousChildAssociations.ContainsKey(item.GlobalID))
                {
                    _previousChildAssociations[item.GlobalID] =
                        new Tuple<FeatureLayer, string>(item.Layer, item._originalDisplayName);
                }
            }
        }

        /// <summary>
        /// Association edits need a feature service or file geodatabase workspace; otherwise it
        /// shows an error and disables Apply.
        /// </summary>
        private bool CheckModifyAssociationsRequirements()
        {
            bool wFeatureService = NetworkAnalysisFacilityModule.Singleton.CheckWorkspaceType(WorkspaceFactory.FeatureService);
            bool wFGDB = NetworkAnalysisFacilityModule.Singleton.CheckWorkspaceType(WorkspaceFactory.FileGDB);
            if (!(wFeatureService || wFGDB))
            {
                ModifyErrorMessage = ModifyTerminalConnectionsRes.InputWorkspaceMustBeFeatureServiceOrFileGeodatabase;
                FlagHasError(ModifyErrorMessage);
                CanApply = false;
                NotifyPropertyChanged(() => CanApply);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Groups children without a layer by layer name and resolves each group with one service
        /// call, then assigns the returned layers and any non-empty display names.
        /// </summary>
        private async System.Threading.Tasks.Task ResolveLayersChildren()
        {
            var layerList = new Dictionary<string, List<ServiceContracts.AssociatedMapFeature>>();
            // The query is lazy; a child that receives a layer drops out of it on the next
            // evaluation.
            var existingChildren = GetActiveChildren().Where(item => item.Layer == null);
            foreach (var child in existingChildren)
            {
                var layerName = child.LayerName;
                if (!layerList.ContainsKey(layerName))
                {
                    layerList[layerName] = new List<ServiceContracts.AssociatedMapFeature>();
                }

                layerList[layerName].Add(child.Association());
            }

            foreach (var layerName in layerList)
            {
                // A failure for one layer name is swallowed so the remaining groups are still
                // resolved.
                try
                {
                    var associations = await NetworkAnalysisFacilityModule.Singleton.ResolveLayersAsync(layerName.Key, layerName.Value);
                    foreach (var association in associations)
                    {
                        foreach (var feature in association.Item2)
                        {
                            SelectedChildViewModel child = existingChildren.First(c => c.GlobalID == feature.globalID);
                            if (child != null)
                            {
                                child.SetLayer(association.Item1);
                                if (!string.IsNullOrEmpty(feature.displayName))
                                {
                                    child.DisplayName = feature.displayName;
                                    child._originalDisplayName = feature.displayName;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Sends pending child edits for the current parent, then snapshots the children and
        /// reloads them. Association errors appear in the error banner and success sets
        /// HasCompleted. It stops early with no edits, an unsupported workspace, no parent or
        /// nothing to send.
        /// </summary>
        private async System.Threading.Tasks.Task ApplyEdits()
        {
            if (!HasEdits)
            {
                return;
            }

            // Clearing banners first also clears any warning that would make HasEdits false on a
            // later check.
            ResetMessageBars();
            if (!CheckModifyAssociationsRequirements())
            {
                return;
            }

            var type = GetActiveAssociationType();
            var parent = GetActiveParent();
            if (parent.globalID == Guid.Empty)
            {
                return;
            }

            var added = GetAddedAssociations(type);
            var deleted = GetDeletedAssociations(type);
            var updated = GetUpdatedAssociations(type);

            if (added.Count == 0 && deleted.Count == 0 && updated.Count == 0)
            {
                return;
            }

            string errorMessage = string.Empty;
            try
            {
                await
                    NetworkAnalysisFacilityModule.Singleton.ModifyAssociationsAsync(parent, added,
                                                                              deleted,
                                                                              updated);
            }
            catch (AssociationErrorException e)
            {
                errorMessage = e.Message;
            }
            catch(Exception)
            {

            }

            // The snapshot must be taken before the reload replaces the rows whose layers and
            // names it records.
            SetPreviousChildAssociations();
            await FillExistingChildren();

            if (!string.IsNullOrEmpty(errorMessage))
            {
                FlagHasError(errorMessage);
            }
            else
            {
                HasCompleted = true;
            }

            FlagHasEdits();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Removes the row a list item was bound to; non-child data contexts are ignored.
        /// </summary>
        internal void RemoveFeature(object dataContext)
        {
            ResetMessageBars();
            SelectedChildViewModel item = dataContext as SelectedChildViewModel;
            if (item == null)
            {
                return;
            }

            if (CanShowContainmentPane)
            {
                RemoveContent(item);
            }

            if (CanShowConnectivityPane)
            {
                RemoveConnection(item);
            }

            if (CanShowAttachmentsPane)
            {
                RemoveAttachment(item);
            }

            FlagHasEdits();
        }

        /// <summary>
        /// A true parameter targets the parent, which cannot be removed, so the command does
        /// nothing. Otherwise it removes or marks every selected child not already marked.
        /// </summary>
        internal void RemoveSelectedItems(object parameter)
        {
            if (Convert.ToBoolean(parameter) == true) return;
            ResetMessageBars();

            var selectedChildren = GetActiveChildren().Where(item => (item.IsSelected == true && item.IsMarkedForDelete == false));

            if (selectedChildren == null)
            {
                return;
            }

            // ToList copies the rows first, because removing new rows changes the collection being
            // enumerated.
            foreach (var item in selectedChildren.ToList())
            {
                if (CanShowAttachmentsPane)
                {
                    RemoveAttachment(item);
                }
                if (CanShowConnectivityPane)
                {
                    RemoveConnection(item);
                }

                if (CanShowContainmentPane)
                {
                    RemoveContent(item);
                }
            }
            FlagHasEdits();
        }

        /// <summary>
        /// With false, flashes each selected child; with true, flashes the active parent.
        /// FlashFeature skips features with an empty GlobalID.
        /// </summary>
        internal void FlashSelectedItem(object parameter)
        {
            if (!Convert.ToBoolean(parameter))
            {
                var selectedChildren = GetActiveChildren().Where(item => item.IsSelected == true);
                if (selectedChildren == null)
                {
                    return;
                }

                foreach (var item in selectedChildren)
                {
                        FlashFeature(item.Association());
                }
                return;
            }

            var parent = GetActiveParent();
            FlashFeature(parent);
        }

        /// <summary>
        /// Uses the first selected child, or the parent row for true; rows without a resolved layer
        /// are ignored.
        /// </summary>
        internal void PanToSelectedItem(object parameter, bool zoom)
        {
            SelectedItemViewModel item;
            if (!Convert.ToBoolean(parameter))
            {
                item = GetActiveChildren().Where(itm => itm.IsSelected == true).First();
            }
            else
            {
                item = GetSelectedParent();
            }

            if (item == null || item.Layer == null)
            {
                return;
            }

            System.Collections.Generic.List<long> lst = new System.Collections.Generic.List<long>();
            lst.Add(item.OID);

            var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;

            if(mapView != null)
            {
                if (zoom)
                {
                      mapView.ZoomToFeature(item.Layer, lst.ToArray());
                }
                else
                {
                    mapView.PanToFeature(item.Layer, lst.ToArray());
                }
            }
        }

        /// <summary>
        /// Builds a layer-to-OID map of the selected children (skipping unresolved layers) or of
        /// the parent, then shows the pop-up on the UI thread.
        /// </summary>
        internal void PopUpSelectedItems(object parameter)
        {
            bool children = Convert.ToBoolean(parameter);
            var selection =
                    new System.Collections.Generic.Dictionary<ArcGIS.Desktop.Mapping.MapMember, System.Collections.Generic.List<long>>(
                    );

            if (!children)
            {
                var selectedChildren = GetActiveChildren().Where(item => item.IsSelected == true);
                if (selectedChildren == null)
                {
                    return;
                }

                foreach (var item in selectedChildren)
                {
                    if (item.Layer != null)
                    {
                        if (selection.ContainsKey(item.Layer) == false)
                        {
                            selection[item.Layer] = new System.Collections.Generic.List<long>();
                        }

                        selection[item.Layer].Add(item.OID);
                    }

                }
            }
            else
            {
                var item = GetSelectedParent();

                if (item == null || item.Layer == null)
                {
                    return;
                }

                selection[item.Layer] = new System.Collections.Generic.List<long>();
                selection[item.Layer].Add(item.OID);
            }

            NAFacilityUtil.ExecuteUIThread(
              () =>
              {
                  var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
                  if(mapView != null)
                  {
                      mapView.ShowPopup(selection);
                  }
              });
        }

        /// <summary>
        /// Builds the same layer-to-OID map as the pop-up command and applies it to the active
        /// map's selection on the framework's worker queue.
        /// </summary>
        internal async void MapSelectSelectedItems(object parameter, bool select)
        {
            bool children = Convert.ToBoolean(parameter);
            var selection =
                    new System.Collections.Generic.Dictionary<ArcGIS.Desktop.Mapping.MapMember, System.Collections.Generic.List<long>>(
                    );

            if (!children)
            {
                var selectedChildren = GetActiveChildren().Where(item => item.IsSelected == true);
                if (selectedChildren == null)
                {
                    return;
                }

                foreach (var item in selectedChildren)
                {
                    if (item.Layer != null)
                    {
                        if (selection.ContainsKey(item.Layer) == false)
                        {
                            selection[item.Layer] = new System.Collections.Generic.List<long>();
                        }

                        selection[item.Layer].Add(item.OID);
                    }

                }
            }
            else
            {
                var item = GetSelectedParent();

                if (item == null || item.Layer == null)
                {
                    return;
                }

                selection[item.Layer] = new System.Collections.Generic.List<long>();
                selection[item.Layer].Add(item.OID);
            }
            var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
            if(mapView != null)
            {
                await QueuedTask.Run(() =>
                {
                    ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationType;
                    // New replaces the map selection with these rows; Subtract removes them from
                    // it.
                    if (select)
                    {
                        combinationType = ArcGIS.Desktop.Mapping.SelectionCombinationMethod.New;
                    }
                    else
                    {
                        combinationType = ArcGIS.Desktop.Mapping.SelectionCombinationMethod.Subtract;
                    }

                    mapView.Map.SetSelection(SelectionSet.FromDictionary(selection), combinationType);
                }, System.Threading.Tasks.TaskCreationOptions.None);
            }
        }

        /// <summary>
        /// Opens the attribute table of the row's layer with all records, when the table manager
        /// allows it.
        /// </summary>
        internal void OpenTableSelectedItem(object parameter)
        {
            SelectedItemViewModel item;
            if (!Convert.ToBoolean(parameter))
            {
                item = GetActiveChildren().Where(itm => itm.IsSelected == true).First();
            }
            else
            {
                item = GetSelectedParent();
            }

            if (item == null || item.Layer == null)
            {
                return;
            }

            if (TableManager.CanOpenTablePane(item.Layer))
            {
                TableManager.OpenTablePane(item.Layer, TableViewMode.eAllRecords);
            }
        }

        /// <summary>
        /// With false, resolves layers for every child lacking one. With true, re-resolves the
        /// parent's layer and display names, but only for a parent that already has a layer.
        /// Exceptions are swallowed.
        /// </summary>
        internal async System.Threading.Tasks.Task ResolveLayerSelectedItems(object parameter)
        {
            try
            {
                bool children = Convert.ToBoolean(parameter);
                var selection =
                        new System.Collections.Generic.Dictionary<ArcGIS.Desktop.Mapping.MapMember, System.Collections.Generic.List<long>>(
                        );

                if (!children)
                {
                    await ResolveLayersChildren();
                    return;
                }

                var parent = GetSelectedParent();
                if (parent == null || parent.Layer == null)
                {
                    return;
                }

                var mapMemberAndName = await NetworkAnalysisFacilityModule.Singleton.ResolveLayerAsync(parent.LayerName,
                                parent.GlobalID, parent.Subtype);
                ArcGIS.Desktop.Mapping.FeatureLayer feautreLayer = mapMemberAndName.Item1 as ArcGIS.Desktop.Mapping.FeatureLayer;

                parent.SetLayer(feautreLayer);
                parent.DisplayName = mapMemberAndName.Item2;
                parent._originalDisplayName = mapMemberAndName.Item2;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the first selected child into a parent row and makes it the new parent. Example:
        /// in containment mode, promoting a selected content row makes it the container and loads
        /// its own contents.
        /// </summary>
        internal System.Threading.Tasks.Task PromoteSelection()
        {
            var child =
                new SelectedItemViewModel(GetActiveChildren().Where(item => item.IsSelected == true).First());
            System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel> selection =
                new System.Collections.ObjectModel.ObservableCollection<SelectedItemViewModel>();
            selection.Add(child);
            return SetParentSelection(selection);
        }

        /// <summary>
        /// Flashes by layer id and OID; nothing happens without an active view or when the
        /// feature's GlobalID is empty.
        /// </summary>
        internal void FlashFeature(ServiceContracts.AssociatedMapFeature feature)
        {
            var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
            if (mapView != null && feature.globalID != Guid.Empty)
            {
                mapView.FlashFeature(feature.layerID, feature.OID);
            }
        }

        #endregion
    }
}
