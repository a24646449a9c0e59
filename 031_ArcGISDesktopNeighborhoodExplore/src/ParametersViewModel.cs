using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>
    /// The neighborhood settings and exploring state of one layer in the dock pane: its barriers, the focal
    /// neighbor and its listed neighbors, the grid's state, the message banner and the edit session. Written
    /// from the calls of the dock pane, the tools and the commands of this part.
    /// </summary>
    internal class ParametersViewModel : PropertyChangedBase, ILayerWithNeighborhoodInfo
    {
        private readonly Dictionary<string, string> _propertiesUsed = new Dictionary<string, string>();
        private FeatureLayer _layer;
        private ObservableCollection<Neighbor> _selectionData = new ObservableCollection<Neighbor>();
        private Neighbor _selectedNeighbor;
        private Neighbor _highlightedNeighbor;
        private int _selectedTabIndex;
        private bool _processingIcon;
        private bool _enabledApplyLayer = true;
        private bool _showMessage;
        private string _messageText;
        private MessageType _messageType;

        public FeatureLayer Layer
        {
            get => _layer;
            set
            {
                SetProperty(ref _layer, value, () => Layer);
                if (value != null) IsEditableFirstState = value.IsEditable;
            }
        }

        public mitaDorType GeometryType { get; set; }

        public string OIDFieldName { get; private set; } = "OBJECTID";

        public ObservableCollection<BarrierInfo> Barriers { get; } = new ObservableCollection<BarrierInfo>();

        public void RemoveBarrier(BarrierInfo barrier) => Barriers.Remove(barrier);

        public Neighbor SelectedNeighbor
        {
            get => _selectedNeighbor;
            set => SetProperty(ref _selectedNeighbor, value, () => SelectedNeighbor);
        }

        public Neighbor HighlightedNeighbor
        {
            get => _highlightedNeighbor;
            set => SetProperty(ref _highlightedNeighbor, value, () => HighlightedNeighbor);
        }

        public ObservableCollection<Neighbor> SelectionData
        {
            get => _selectionData;
            set
            {
                if (value != null) ApplyIndex(value);
                SetProperty(ref _selectionData, value, () => SelectionData);
            }
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set => SetProperty(ref _selectedTabIndex, value, () => SelectedTabIndex);
        }

        /// <summary>The grid cell last clicked, as "&lt;uniqueId&gt;_&lt;column&gt;".</summary>
        public string NeighborhoodGridSelectedCell { get; set; }

        public EditingViewModel EditingViewModel { get; private set; } = new EditingViewModel();

        public bool IsApplied { get; set; }

        public bool IsEditableFirstState { get; set; }

        public bool CanCleanCache { get; set; } = true;

        public bool ProcessingIcon
        {
            get => _processingIcon;
            set => SetProperty(ref _processingIcon, value, () => ProcessingIcon);
        }

        public bool EnabledApply_Layer
        {
            get => _enabledApplyLayer;
            set => SetProperty(ref _enabledApplyLayer, value, () => EnabledApply_Layer);
        }

        public bool ShowMessage
        {
            get => _showMessage;
            set => SetProperty(ref _showMessage, value, () => ShowMessage);
        }

        public string MessageText
        {
            get => _messageText;
            set => SetProperty(ref _messageText, value, () => MessageText);
        }

        public MessageType MessageType
        {
            get => _messageType;
            set => SetProperty(ref _messageType, value, () => MessageType);
        }

        /// <summary>The statistics text the service gave for the last calculation.</summary>
        public string Statistics { get; private set; }

        private INeighborhoodExplorerService Service =>
            NeighborhoodExplorerModule.Current?.Service?.GetNEService(0, Layer?.URI);

        public bool GetPropertyUsed(string propertyName, out string value) =>
            _propertiesUsed.TryGetValue(propertyName, out value);

        public void UpdateFieldNameFromJoin()
        {
            if (Layer == null) return;
            QueuedTask.Run(() =>
            {
                var oidField = Layer.GetFieldDescriptions().FirstOrDefault(f => f.Type == ArcGIS.Core.Data.FieldType.OID);
                if (oidField != null) OIDFieldName = oidField.Name;
            });
        }

        public void InitializeList()
        {
            Barriers.Clear();
            SelectionData = new ObservableCollection<Neighbor>();
            SelectedNeighbor = null;
            HighlightedNeighbor = null;
            UpdateFieldNameFromJoin();
        }

        /// <summary>Records the layer's distance unit as a setting the neighborhood is calculated with.</summary>
        public void InitializeLayerUnits()
        {
            if (Layer == null) return;
            QueuedTask.Run(() =>
            {
                var sr = Layer.GetSpatialReference();
                _propertiesUsed["Units"] = sr?.Unit?.Name ?? string.Empty;
            });
        }

        public void SelectCurrentLayer()
        {
            if (Layer == null || MapView.Active == null) return;
            MapView.Active.SelectLayers(new List<Layer> { Layer });
        }

        public void StopProcessing(string layerURI)
        {
            ProcessingIcon = false;
            EnabledApply_Layer = true;
        }

        /// <summary>Removes the explorer's group layer of this layer from its map.</summary>
        public void RemoveGroupLayer()
        {
            var groupLayer = NEUtilities.GetGroupLayer(this, Layer?.Map);
            if (groupLayer == null) return;
            QueuedTask.Run(() => Layer.Map.RemoveLayer(groupLayer));
        }

        public void SetStatus(int status) => Service?.SetStatus(Layer?.URI, status);

        public Task<string> GetStatus() => QueuedTask.Run(() => Service?.GetStatus(Layer?.URI));

        public Task GetStatistics() => QueuedTask.Run(() => { Statistics = Service?.GetStatistics(Layer?.URI); });

        /// <summary>The neighborhood id of a feature and its centroid; id -1 when the feature has no entry.</summary>
        public async Task<(long, double[])> GetMasterIdAndCentroid(long oid)
        {
            var values = await QueuedTask.Run(() => Service?.GetMasterID(Layer?.URI, oid, 0));
            if (values == null || values.Length < 3) return (-1, new double[] { 0, 0 });
            return ((long)values[0], new[] { values[1], values[2] });
        }

        /// <summary>The listed neighbors of a focal id; the service gives id, oid, x, y and weight for each.</summary>
        public async Task<ObservableCollection<Neighbor>> GetNeighborsAsync(long id)
        {
            var values = await QueuedTask.Run(() => Service?.GetNeighborhoodInformation(Layer?.URI, id));
            var neighbors = new ObservableCollection<Neighbor>();
            if (values == null) return neighbors;
            for (int i = 0; i + 4 < values.Length; i += 5)
                neighbors.Add(new Neighbor((long)values[i], (long)values[i + 1], new Coordinate2D(values[i + 2], values[i + 3]), values[i + 4]));
            ApplyIndex(neighbors);
            return neighbors;
        }

        /// <summary>The field that identifies the features to the neighborhood.</summary>
        public string FieldName { get; set; }

        /// <summary>The URI of the auxiliary layer in the explorer's group layer, or null while there is none.</summary>
        public string URIinGroup => NEUtilities.GetAuxiliarLayerInNEGroupLayer(this)?.URI;

        /// <summary>Takes a new id field and shape type; the neighborhood has to be calculated again.</summary>
        public void Update(string fieldName, mitaDorType shapeType)
        {
            FieldName = fieldName;
            GeometryType = shapeType;
            IsApplied = false;
        }

        /// <summary>Gives a neighbor about to be added the service's default weight between it and the focal feature.</summary>
        public async Task SetDefaultWeight(Neighbor neighbor)
        {
            if (neighbor == null || SelectedNeighbor == null) return;
            var values = await QueuedTask.Run(() => Service?.GetDefaultWeightForConceptualization(Layer?.URI, SelectedNeighbor.UniqueID, neighbor.UniqueID));
            if (values != null && values.Length > 0) neighbor.Weight = values[0];
        }

        public Task<bool> DiscardAllEdits() => EditingViewModel.DiscardAllEdits(Service, Layer);

        public void StartEditingNeighborhood()
        {
            EditingViewModel.SetUpLayerInfo(Layer, URIinGroup);
            EditingViewModel.StartEditingNeighborhood(SelectedNeighbor, SelectionData);
        }

        public void ClearEditingViewModel()
        {
            EditingViewModel?.ClearLayerInfo();
            EditingViewModel = new EditingViewModel();
            NotifyPropertyChanged(nameof(EditingViewModel));
        }

        public Task<bool> ResolveEditingChanges(string operation, bool? saveChanges = null, bool clearHighlighting = false) =>
            EditingViewModel.EndEditingNeighborhood(Service, operation, saveChanges, clearHighlighting);

        public void SetSelectionDataSorting(string property, bool asc)
        {
            var neighbors = SelectionData;
            SortNeighbors(ref neighbors, property, asc);
            SelectionData = neighbors;
            EditingViewModel?.SortNeighbors(property, asc);
        }

        /// <summary>Numbers the neighbors by their place in the list.</summary>
        public static void ApplyIndex(ObservableCollection<Neighbor> neighbors)
        {
            for (int i = 0; i < neighbors.Count; i++) neighbors[i].Index = i;
        }

        /// <summary>Sorts the neighbors by the named property (OID, UniqueID or Weight).</summary>
        public static void SortNeighbors(ref ObservableCollection<Neighbor> neighbors, string property, bool asc)
        {
            Func<Neighbor, double> key = property switch
            {
                nameof(Neighbor.OID) => n => n.OID,
                nameof(Neighbor.UniqueID) => n => n.UniqueID,
                _ => n => n.Weight,
            };
            var sorted = asc ? neighbors.OrderBy(key) : neighbors.OrderByDescending(key);
            neighbors = new ObservableCollection<Neighbor>(sorted);
            ApplyIndex(neighbors);
        }
    }
}
