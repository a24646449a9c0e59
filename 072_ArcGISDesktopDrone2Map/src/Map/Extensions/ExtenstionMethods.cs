using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Drone2Map.Map.Extensions {
    #region Eventing
    internal sealed class LayerCustomPropertyChangedEventArgs : EventArgs {
        public Layer Layer { get; }
        public LayerCustomPropertyEnum PropertyName { get; }
        public string Value { get; }
        public LayerCustomPropertyChangedEventArgs(Layer layer, LayerCustomPropertyEnum prop, string value) {
            this.Layer = layer;
            this.PropertyName = prop;
            this.Value = value;
        }
    }
    /// <summary>
    /// Layer custom property change notice carried on the framework event aggregator, so listeners
    /// need no reference to the layer's owner.
    /// </summary>
    internal sealed class LayerCustomPropertyChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<LayerCustomPropertyChangedEventArgs> {
        /// <summary>
        /// Subscribers are held weakly unless keepSubscriberAlive is true, so a lambda with no
        /// other reference can stop receiving events.
        /// </summary>
        public new static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<LayerCustomPropertyChangedEventArgs> action, bool keepSubscriberAlive = false) {
            return ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<LayerCustomPropertyChangedEvent>().Register(action, keepSubscriberAlive);
        }
        public new static void Unsubscribe(Action<LayerCustomPropertyChangedEventArgs> action) {
            ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<LayerCustomPropertyChangedEvent>().Unregister(action);
        }
        public new static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token) {
            ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<LayerCustomPropertyChangedEvent>().Unregister(token);
        }
        /// <summary>
        /// A null layer broadcasts nothing, so subscribers can rely on Layer being set.
        /// </summary>
        public static void Publish(Layer layer, LayerCustomPropertyEnum prop, string value) {
            if(layer is not null) {
                Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<LayerCustomPropertyChangedEvent>().Broadcast(new LayerCustomPropertyChangedEventArgs(layer, prop, value));
            }
        }
    }
    #endregion Eventing

    public static class StandaloneTableExtensions {
        //note: StandaloneTable.IsEditable is a read-only property. Use this extension method to avoid runtime error.
        public static void SetEditableInternal(this StandaloneTable table, bool value) {
            // Calls SetEditable only when the state differs, so repeated calls with the same value
            // do nothing.
            if(table is not null && table.IsEditable != value) {
                table.SetEditable(value);
            }
        }
        //note: StandaloneTable.IsSelectable is a read-only property. Use this extension method to avoid runtime error.
        public static void SetSelectableInternal(this StandaloneTable table, bool value) {
            if(table is not null && table.IsSelectable != value) {
                table.SetSelectable(value);
            }
        }
    }
    public static class LayerExtensions {
        /// <summary>
        /// A null layer counts as removed. Otherwise this is true only for layers marked by
        /// RemoveLayerInternal, which tags the container state before removal.
        /// </summary>
        public static bool WasRemovedInternal(this Layer layer) {
            if(layer == null) {
                return true;
            }
            var property = layer.GetProperty(LayerProperty.ContainerState);
            return property is string text && text.Equals("layer_removed_internal");
        }

        //note: IsVisible is a read-only property. Use this extension method to avoid runtime error.
        public static void SetVisibilityInternal(this Layer layer, bool value) {
            if(layer is not null && layer.IsVisible != value) {
                layer.SetVisibility(value);
            }
        }
        //note: IsExpanded is a read-only property. Use this extension method to avoid runtime error.
        public static void SetExpandedInternal(this Layer layer, bool value) {
            if(layer is not null && layer.IsExpanded != value) {
                layer.SetExpanded(value);
            }
        }
        //note: IsEditable is a read-only property. Use this extension method to avoid runtime error.
        public static void SetEditableInternal(this BasicFeatureLayer layer, bool value) {
            if(layer is not null && layer.IsEditable != value) {
                layer.SetEditable(value);
            }
        }
        //note: IsLabelVisible is a read-only property. Use this extension method to avoid runtime error.
        public static void SetLabelVisibilityInternal(this FeatureLayer layer, bool value) {
            if(layer is not null && layer.IsLabelVisible != value) {
                layer.SetLabelVisibility(value);
            }
        }
        //note: IsSelectable is a read-only property. Use this extension method to avoid runtime error.
        public static void SetSelectableInternal(this FeatureLayer layer, bool value) {
            if(layer is not null && layer.IsSelectable != value) {
                layer.SetSelectable(value);
            }
        }
        //note: ShowPopups is a read-only property. Use this extension method to avoid runtime error.
        public static void SetShowPopupsEx(this FeatureLayer layer, bool value) {
            if(layer is not null && layer.ShowPopups != value) {
                layer.SetShowPopups(value);
            }
        }
        //note: CustomProperties is a read-only property. 
        //      Use this extension method to read/write to CIMStringMap[] CustomProperties.
        public static void SetCustomProperty(
            this Layer layer,
            LayerCustomPropertyEnum property,
            string value) {
            // Null, empty or whitespace values are never stored, so a property cannot be cleared
            // through this method.
            if(layer is null || string.IsNullOrWhiteSpace(value)) {
                return;
            }
            try {
                // Write-once: an existing key is left as it is and no event is published, so a
                // changed value is ignored.
                if(layer.HasCustomProperty(property)) {
                    return;
                }
                CIMBaseLayer definition = null;
                // Null when the layer is no longer found in its map, and then nothing is written
                // or published.
                if((definition = layer.GetLayerDefinition()) is not null) {
                    var properties = definition.CustomProperties?.ToList() ?? new List<CIMStringMap>();
                    properties.Add(new CIMStringMap { Key = property.ToString(), Value = value });
                    // CustomProperties is replaced as a whole array and the definition is set
                    // again, because only SetDefinition applies the change to the layer.
                    definition.CustomProperties = properties.ToArray();
                    layer.SetDefinition(definition);

                    // Published only after SetDefinition has run, so subscribers read the new
                    // value.
                    LayerCustomPropertyChangedEvent.Publish(layer, property, value);
                }
            }
            catch {
                //squelsh
            }
        }

        //note: CustomProperties is a read-only property. Use this extension method to read/write 
        //      to CIMStringMap[] CustomProperties.
        public static string GetCustomProperty(
            this Layer layer,
            LayerCustomPropertyEnum property) {
            if(layer is null) {
                return string.Empty;
            }
            try {
                //2. Read from CIMLayerDefinition
                if(layer.GetLayerDefinition() is CIMBaseLayer definition) {
                    var propAsString = property.ToString();
                    // Returns null, not string.Empty, when the key is absent or there are no
                    // custom properties. Callers should check for both.
                    return definition.CustomProperties?.FirstOrDefault(kvp => kvp.Key == propAsString)?.Value;
                }
            }
            catch {
                //squelsh
            }
            return string.Empty;
        }
        //note: CustomProperties is a read-only property. Use this extension method to read/write 
        //      to CIMStringMap[] CustomProperties.
        public static bool TryGetCustomProperty(
            this Layer layer,
            LayerCustomPropertyEnum property,
            out string value) {
            try {
                if(layer is Layer) {
                    //2. Read from CIMLayerDefinition
                    if(layer.GetLayerDefinition() is CIMBaseLayer definition) {
                        var propAsString = property.ToString();
                        var prop = definition.CustomProperties?.FirstOrDefault(kvp => kvp.Key == propAsString);
                        // An entry whose value is whitespace is reported as missing, unlike
                        // HasCustomProperty, which counts any entry with the key.
                        if(!string.IsNullOrWhiteSpace(prop?.Value)) {
                            value = prop.Value;
                            return true;
                        }
                    }
                }
            }
            catch {
                //squelsh
            }
            value = null;
            return false;
        }
        //note: CustomProperties is a read-only property. Use this extension method to read/write 
        //      to CIMStringMap[] CustomProperties.
        public static bool HasCustomProperty(this Layer layer,
            LayerCustomPropertyEnum property) {
            if(layer == null) {
                return false;
            }
            try {
                //2. Read from CIMLayerDefinition
                if(layer.GetLayerDefinition() is CIMBaseLayer definition) {
                    var propAsString = property.ToString();
                    // Presence of the key alone decides the result; the stored value may be null
                    // or empty.
                    object prop = definition.CustomProperties?.FirstOrDefault(kvp => kvp.Key == propAsString);
                    return prop is not null;
                }
            }
            catch {
                //squelsh
            }
            return false;
        }
        //note: Get the layer definition, I need the CIM here for further check if layer with the given layer still exist in view's active cim definition.
        private static CIMBaseLayer GetLayerDefinition(this Layer layer) {
            if(string.IsNullOrWhiteSpace(layer?.URI) || layer.Map is null) {
                return null;
            }
            var match = layer.Map.FindLayerInternal(layer.URI);
            if(match is not null) {
                return layer.GetDefinition();
            }
            return null;
        }

        public static async Task ApplyTimeAsync(
            this CatalogLayer layer,
            double[] uniqueValues) {
            if(layer is null) {
                return;
            }
            // A null or empty list of unique times leaves the layer's time settings unchanged.
            if(uniqueValues == null || uniqueValues.Length == 0) {
                return;
            }

            // Must run on the worker thread, because reading and applying CIM definitions requires
            // it.
            Drone2MapModule.EnsureWorkerThread();

            try {
                TimeExtent extent = layer.GetDataTimeExtent("cd_date");
                CIMTimeDataDefinition timeDataDefinition = new();
                CIMTimeDisplayDefinition timeDisplayDefinition = new();
                CIMTimeTableDefinition timeTableDefinition = new();
                CIMTimeDimensionDefinition timeDimensionDefinition = new();
                TimeExtent extentInLayer = new();
                if(extent is not null) {
                    // A one-sided data extent is made closed by copying the known end. For
                    // example, start only at T gives the range T to T.
                    if(extent.StartTimeSpecified || extent.EndTimeSpecified) {
                        extentInLayer.StartTime = extent.StartTimeSpecified ? extent.StartTime : extent.EndTime;
                        extentInLayer.StartTimeSpecified = true;
                        extentInLayer.EndTime = extent.EndTimeSpecified ? extent.EndTime : extent.StartTime;
                        extentInLayer.EndTimeSpecified = true;
                        extentInLayer.TimeReference = null;
                    }
                }

                timeDataDefinition.TimeReference = null;
                timeDataDefinition.CustomTimeExtent = extentInLayer;
                timeDataDefinition.UseTime = true;
                timeDataDefinition.HasLiveData = false;
                timeDataDefinition.TimeExtentCanChange = false;

                // Time comes from the cd_date field, the same field used for the data extent
                // above.
                timeTableDefinition.TimeValueFormat = "";
                timeTableDefinition.StartTimeField = "cd_date";

                timeDisplayDefinition.TimeOffset = 0;
                timeDisplayDefinition.TimeOffsetUnits = esriTimeUnits.esriTimeUnitsDays;
                // The steps are the given unique times with no offset. Interval units are left
                // unknown.
                timeDisplayDefinition.UniqueTimes = uniqueValues;
                timeDisplayDefinition.TimeInterval = 10;
                timeDisplayDefinition.TimeIntervalUnits = esriTimeUnits.esriTimeUnitsUnknown;

                CIMBaseLayer bf_layerDef = layer.GetDefinition();
                // Only layers whose definition has a feature table get time settings; for other
                // layers nothing is applied.
                if(bf_layerDef is ICIMBasicFeatureLayer bflayer) {
                    var ft = bflayer.FeatureTable;
                    if(ft is not null) {
                        ft.TimeDefinition = timeDataDefinition;
                        ft.TimeDisplayDefinition = timeDisplayDefinition;
                        ft.TimeFields = timeTableDefinition;
                        ft.TimeDimensionFields = timeDimensionDefinition;
                    }
                    if(bf_layerDef is not null) {
                        CIMBaseLayer baseLayer = bf_layerDef;
                        // Visibility time extent is turned off so the layer's visibility depends
                        // only on the time slider.
                        baseLayer.UseVisibilityTimeExtent = false;
                        baseLayer.VisibilityTimeExtent = null;
                    }
                    await layer.ApplyCIMDefinitionAsync(bf_layerDef);
                }
            }
            catch {
                //squelsh
            }
        }
    }

    public static class MapExtensions {
        //note: return the first matched layer from the map (search by layer URI, including nested layers).
        internal static Layer FindLayerInternal(this ArcGIS.Desktop.Mapping.Map map, string uri) {
            if(map is null || string.IsNullOrWhiteSpace(uri)) {
                return null;
            }
            // Searches nested layers too, and returns the first match.
            Layer match = map.FindLayer(uri, true);
            if(match is null) {
                //note: try to convert to old URI format, where Unique Values renderers are identified by URI path ending in L[RID]
                //      new versions are identified by URI path ending in N[ID]
                uri = LayerUtils.Instance.ToggleCIMUriFormat(uri);
                match = map.FindLayer(uri, true);
            }
            return match;
        }
        internal static void RemoveLayerInternal(this ArcGIS.Desktop.Mapping.Map map, Layer layer) {
            // The tag must be set before removal so that WasRemovedInternal can tell an internal
            // removal apart from one by the user.
            layer.SetProperty(LayerProperty.ContainerState, "layer_removed_internal");
            map.RemoveLayer(layer);
        }
    }
}
