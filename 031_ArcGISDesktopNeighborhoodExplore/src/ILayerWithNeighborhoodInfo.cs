using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>
    /// A layer explored in the dock pane with its neighborhood settings (ParametersViewModel is the one kind):
    /// the dock pane caches one per layer URI and reads the layer, its state and the chosen neighbor through it.
    /// </summary>
    internal interface ILayerWithNeighborhoodInfo
    {
        /// <summary>The explored layer.</summary>
        FeatureLayer Layer { get; }

        /// <summary>The name of the layer's object id field.</summary>
        string OIDFieldName { get; }

        /// <summary>The barriers the neighborhood is built with.</summary>
        ObservableCollection<BarrierInfo> Barriers { get; }

        void RemoveBarrier(BarrierInfo barrier);

        /// <summary>The focal feature chosen on the map or in the grid.</summary>
        Neighbor SelectedNeighbor { get; }

        /// <summary>Whether the neighborhood has been calculated for the layer.</summary>
        bool IsApplied { get; set; }

        /// <summary>Whether the layer was editable when exploring began; it is given back that state.</summary>
        bool IsEditableFirstState { get; }

        /// <summary>Whether the dock pane may drop the layer from its cache.</summary>
        bool CanCleanCache { get; set; }

        /// <summary>Whether the pane shows that the neighborhood is being worked out.</summary>
        bool ProcessingIcon { get; set; }

        /// <summary>The value of the named setting with which the neighborhood was calculated.</summary>
        bool GetPropertyUsed(string propertyName, out string value);

        /// <summary>Whether the pane's Apply is enabled for the layer.</summary>
        bool EnabledApply_Layer { get; set; }

        /// <summary>The field that identifies the features to the neighborhood.</summary>
        string FieldName { get; set; }

        /// <summary>The URI of the auxiliary layer in the explorer's group layer.</summary>
        string URIinGroup { get; }

        void Update(string fieldName, ArcGIS.Core.CIM.mitaDorType shapeType);

        void StopProcessing(string layerURI);

        void ClearEditingViewModel();

        /// <summary>Takes the id field's name again after a join changed the layer's fields.</summary>
        void UpdateFieldNameFromJoin();
    }
}
