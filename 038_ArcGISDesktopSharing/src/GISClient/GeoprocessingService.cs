using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GISClient
{
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class TraceConfiguration
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool IncludeContainers { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool IncludeContent { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool IncludeStructures { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool IncludeBarriers { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool ValidateConsistency { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string DomainNetworkName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string TierName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string TargetTierName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SubnetworkName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string DiagramTemplateName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string ShortestPathNetworkAttributeName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string FilterBitsetNetworkAttributeName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraversabilityScope TraversabilityScope { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Condition[] ConditionBarriers { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.FunctionBarrier[] FunctionBarriers { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string ArcadeExpressionBarrier { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Condition[] FilterBarriers { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.FunctionBarrier[] FilterFunctionBarriers { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraversabilityScope FilterScope { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Function[] Functions { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public GISClient.NearestNeighbor NearestNeighbor { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.OutputFilter[] OutputFilters { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Condition[] OutputConditions { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Propagator[] Propagators { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class Condition
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Name { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriConditionType Type { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraceOperator Operator { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public object Value { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool CombineUsingOr { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool IsSpecificValue { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class FunctionBarrier
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraceFunctionType TraceFunctionType { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string NetworkAttributeName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraceOperator Operator { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public object Value { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool UseLocalValues { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class Function
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraceFunctionType TraceFunctionType { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string NetworkAttributeName { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Condition[] Conditions { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SummaryAttributeName { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class NearestNeighbor
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int Count { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string CostNetworkAttributeName { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("String", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] NearestCategories { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.Asset[] NearestAssets { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class Asset
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int NetworkSourceID { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int AssetGroupCode { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int AssetTypeCode { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class OutputFilter
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int NetworkSourceID { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int AssetGroupCode { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int AssetTypeCode { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class Propagator
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string NetworkAttributeName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SubstitutionAttributeName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTracePropagatorFunctionType TracePropagatorFunctionType { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriTraceOperator Operator { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public object Value { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string PropagatedAttributeName { get; set; }
    }

    [Serializable]
    [XmlInclude(typeof(EdgeSource))]
    [XmlInclude(typeof(JunctionSource))]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class UtilityNetworkSource
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int NetworkSourceID { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int ObjectClassID { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string NetworkSourceName { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool UsesGeometry { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public mitaDorType ShapeType { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriUtilityNetworkFeatureClassUsageType UtilityNetworkFeatureClassUsageType { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string AssetTypeFieldName { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.SupportedProperty[] SupportedProperties { get; set; }
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public GISClient.AssetGroup[] AssetGroups { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class SupportedProperty
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public esriNetworkSourceSupportedProperty Value { get; set; }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class EdgeSource : UtilityNetworkSource
    {
    }

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class JunctionSource : UtilityNetworkSource
    {
    }
}
