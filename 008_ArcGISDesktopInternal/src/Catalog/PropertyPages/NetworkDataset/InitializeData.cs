using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region InitializeData

    /// <summary>
    /// Schema state shared by all sub-pages; edits replace the arrays with new ones rather than
    /// changing them in place.
    /// </summary>
    public class InitializeData
    {
        // NetworkAttributeModels
        /// <summary>
        /// get the NetworkAttributeModels
        /// </summary>
        public NetworkAttribute[] NetworkAttributeModels { get; set; }

        // Hierarchy

        /// <summary>
        /// Name of the attribute used to compare the position of junctions in the 
        /// network hierarchy (e.g. pipe depth).
        /// </summary>
        public string HierarchyAttributeName { get; set; }

        /// <summary>
        /// Whether the HierarchyAttributeName is applicable and should be used to compare the 
        /// position of junctions in the network hierarchy (e.g. via Pipe Depth).
        /// </summary>
        public bool UseHierarchy { get; set; }

        // TimeZone

        /// <summary>
        /// Name of the network source table that holds the TimeZoneAttributeName for time zone settings.
        /// </summary>
        public string TimeZoneTableName { get; set; }

        /// <summary>
        /// Name of the attribute used as an offset from the Coordinated 
        /// Universal Time of elements in the network.
        /// </summary>
        public string TimeZoneAttributeName { get; set; }

        /// <summary>
        /// Whether the TimeZoneAttributeName is applicable and should be used as an offset from the 
        /// Coordinated Universal Time of elements in the network.
        /// </summary>
        public bool UseTimeZone { get; set; }

        // SupportedElementTypes

        /// <summary>
        /// Specifies which types of network elements are used.
        /// </summary>
        public esriNetworkElementType[] SupportedElementTypes { get; set; }

        // NetworkAssignmentModels

        /// <summary>
        /// get the NetworkAssignmentModels
        /// </summary>
        public NetworkAssignment[] NetworkAssignmentModels { get; set; }

        /// <summary>
        /// For each evaluated attribute, this is a dictionary of names of 
        /// its associated field evaluator assignments, and for each such 
        /// field evaluator assignment the list of its associated models.
        /// </summary>
        public Dictionary<NetworkAttribute, List<EvaluatorAssignmentAssociatedModels>> 
            NetworkAttributeToEvaluatorAssignmentAssociatedModels { get; set; }

        /// <summary>
        /// For Network Source Table name, the source model.
        /// </summary>
        public Dictionary<string, NetworkSource> SourceNameToModel { get; set; }

        // TravelModeModels

        /// <summary>
        /// get the TravelModeModels
        /// </summary>
        public NetworkTravelMode[] TravelModeModels { get; set; }

        /// <summary>
        /// get the NameOfDefaultTravelMode
        /// </summary>
        public string NameOfDefaultTravelMode { get; set; }

        /// <summary>
        /// Specifies whether the current user is allowed to edit the schema.
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// Specifies whether the current user is allowed to change the attribute collection.
        /// </summary>
        public bool CanChangeAttributeCollection { get; set; }

        /// <summary>
        /// Specify the message type associated with the MessageNotEditable message.
        /// </summary>
        public MessageType MessageType { get; set; }

        /// <summary>
        /// If CanEdit==false specify the reason why the schema cannot be edited.
        /// </summary>
        public string MessageNotEditable { get; set; }

        internal void AddItem(ViewModelBase vm)
        {
            if (vm is TravelModeViewModel tmvm)
            {
                var tm = tmvm.ModelTravelMode;
                var travelModes = TravelModeModels?.ToList() ?? new List<NetworkTravelMode>();
                travelModes.Add(tm);
                TravelModeModels = travelModes.ToArray();

                return;
            }

            if (vm is EvaluatedNetworkAttributeViewModel avm)
            {
                var attributeModel = avm.ModelAttribute;
                // Any existing attribute with the same name, ignoring case, is dropped first, so
                // adding replaces rather than duplicates.
                var attributes = (NetworkAttributeModels?.ToList() ?? new List<NetworkAttribute>())
                    .Where(a => !(avm.Name ?? string.Empty).Equals(a?.Name, StringComparison.OrdinalIgnoreCase))
                    .ToList();
                attributes.Add(attributeModel);
                NetworkAttributeModels = attributes.ToArray();

                var assignments = (NetworkAssignmentModels?.ToList() ?? new List<NetworkAssignment>());
                var models = new List<EvaluatorAssignmentAssociatedModels>();
                // Each evaluator assignment contributes both its assignment model and its
                // associated models, kept in the same order.
                foreach (var evaluatorAssignmentVm in avm.EvaluatorAssignments)
                {
                    assignments.Add(evaluatorAssignmentVm.AssignmentSubModel);
                    models.Add(evaluatorAssignmentVm.AssociatedModels);
                }

                NetworkAssignmentModels = assignments.ToArray();
                // Throws if the dictionary was never set.
                NetworkAttributeToEvaluatorAssignmentAssociatedModels[attributeModel] = models;
            }
        }

        internal void RemoveItem(ViewModelBase vm)
        {
            if (vm is TravelModeViewModel tmvm)
            {
                var tm = tmvm.ModelTravelMode;
                var travelModes = TravelModeModels?.ToList() ?? new List<NetworkTravelMode>();
                // Removes by the model reference held by the view model; if it is absent nothing
                // changes.
                travelModes.Remove(tm);
                TravelModeModels = travelModes.ToArray();

                return;
            }

            if (vm is EvaluatedNetworkAttributeViewModel avm)
            {
                var attributeModel = avm.ModelAttribute;
                // Removal matches by name, ignoring case, not by reference.
                NetworkAttributeModels = (NetworkAttributeModels?.ToList() ?? new List<NetworkAttribute>())
                    .Where(a => !(avm.Name ?? string.Empty).Equals(a?.Name, StringComparison.OrdinalIgnoreCase))
                    .ToList()
                    .ToArray();

                var assignments = (NetworkAssignmentModels?.ToList() ?? new List<NetworkAssignment>());
                foreach (var evaluatorAssignmentVm in avm.EvaluatorAssignments)
                {
                    assignments.Remove(evaluatorAssignmentVm.AssignmentSubModel);
                }
                NetworkAssignmentModels = assignments.ToArray();

                // Keyed by the attribute model reference, so the same instance that was added must
                // be passed here.
                NetworkAttributeToEvaluatorAssignmentAssociatedModels.Remove(attributeModel);
            }
        }

        /// <summary>
        /// Null attribute collections are ignored; each attribute's parameters must not be null.
        /// </summary>
        internal static void NormalizeNullParameterValues(IEnumerable<EvaluatedNetworkAttribute> attributes)
        {
            if (attributes == null)
            {
                return;
            }

            foreach (var attribute in attributes)
            {
                foreach (var parameter in attribute.AttributeParameters)
                {
                    object value = parameter.Value;
                    object defaultValue = parameter.DefaultValue;

                    // When there's no value, list and table keyword parameters have a value
                    // xml node that is a list or table comment. Clear these values (set them to null).
                    if (value is XmlNode[])
                        parameter.Value = null;
                    if (defaultValue is XmlNode[])
                        parameter.DefaultValue = null;
                }
            }
        }

        /// <summary>
        /// Example: true gives "+CollectionChanged", false gives "-CollectionChanged".
        /// </summary>
        internal static string CollectionChangedNotifyName(bool isAdd)
        {
            char addOrSubtract = isAdd ? '+' : '-';
            return $"{addOrSubtract}CollectionChanged";
        }
    }

    #endregion InitializeData
}
