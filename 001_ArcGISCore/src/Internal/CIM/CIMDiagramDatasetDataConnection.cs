/*
 * Holds the settings that locate a diagram dataset and round-trips them through XML and JSON: a
 * workspace connection string, a workspace factory choice, a custom factory class ID, a dataset
 * path and type, a feature dataset name and a diagram dataset name. Each property setter stores
 * its value and then raises a change notification keyed by the matching XML element name.
 * ReadXmlElement is called once per element and lets the base class claim the element first, while
 * WriteXmlElements writes the base elements and then these seven in a fixed order. Serialize and
 * Deserialize mirror this for JSON, with the two enums stored as their names.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMDiagramDatasetDataConnection : CIMDataConnection
   {
   #region ReadXmlElement

   /// <summary>
   /// These element names also serve as the names passed to RaisePropertyChanged, so renaming one
   /// changes both the XML element and the change-notification name.
   /// </summary>
   private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
   private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
   private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
   private const string _xml_element_Dataset = "Dataset";
   private const string _xml_element_DatasetType = "DatasetType";
   private const string _xml_element_FeatureDataset = "FeatureDataset";
   private const string _xml_element_DiagramDataset = "DiagramDataset";

   /// <summary>
   /// The XML and JSON readers assign these fields directly rather than through the setters, so
   /// loading an object raises no property-change notifications.
   /// </summary>
   private string _workspaceConnectionString;
   private WorkspaceFactory _workspaceFactory;
   private string _customWorkspaceFactoryCLSID;
   private string _dataset;
   /// <summary>
   /// Like the other enum field, this starts at the enum's zero value until a setter or reader
   /// assigns it.
   /// </summary>
   private esriDatasetType _datasetType;
   private string _featureDataset;
   private string _diagramDataset;
   
   /// <summary>Connection specific workspace string.</summary>
   public string WorkspaceConnectionString
   {
     get
     {
       return _workspaceConnectionString;
     }
     set
     {
       _workspaceConnectionString = value;
       // The notification comes after the assignment, so a handler that reads the property sees
       // the new value; every setter in this class follows that order.
       RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
     }
   }

   ///<summary>The factory to use for the specific type of workspace.</summary>
   public WorkspaceFactory WorkspaceFactory
   {
     get
     {
       return _workspaceFactory;
     }
     set
     {
       _workspaceFactory = value;
       RaisePropertyChanged(_xml_element_WorkspaceFactory);
     }
   }

   ///<summary>CLSID of the workspace factory to use when WorkspaceFactory is 'Custom'.</summary>
   public string CustomWorkspaceFactoryCLSID
   {
     get
     {
       return _customWorkspaceFactoryCLSID;
     }
     set
     {
       _customWorkspaceFactoryCLSID = value;
       RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
     }
   }

   ///<summary>The path containing the diagram feature dataset.</summary>
   public string Dataset
   {
     get
     {
       return _dataset;
     }
     set
     {
       _dataset = value;
       RaisePropertyChanged(_xml_element_Dataset);
     }
   }

   ///<summary>The type of dataset.</summary>
   public esriDatasetType DatasetType
   {
     get
     {
       return _datasetType;
     }
     set
     {
       _datasetType = value;
       RaisePropertyChanged(_xml_element_DatasetType);
     }
   }

   ///<summary>The name of the diagram feature dataset.</summary>
   public string FeatureDataset
   {
     get
     {
       return _featureDataset;
     }
     set
     {
       _featureDataset = value;
       RaisePropertyChanged(_xml_element_FeatureDataset);
     }
   }

   ///<summary>The name of the diagram dataset.</summary>
   public string DiagramDataset
   {
     get
     {
       return _diagramDataset;
     }
     set
     {
       _diagramDataset = value;
       RaisePropertyChanged(_xml_element_DiagramDataset);
     }
   }
   /// <summary>Inheriting classes should override ReadXmlElements and return true if the Xml element name is handled
   /// and false if it isn't</summary>
   protected override bool ReadXmlElement(XmlReader reader)
   {
     // The base class gets the first chance at each element. If it claims a name, the checks below
     // never see it, so a name handled there cannot be handled here.
     if (base.ReadXmlElement(reader))
       return true;
 
     // The checks use exact, case-sensitive string comparison, so an element named for example
     // "dataset" in lower case is not matched and the method falls through to return false.
     if (reader.Name == _xml_element_WorkspaceConnectionString)
     {
       _workspaceConnectionString = reader.ReadBasicElement<string>();
       return true;
     }
     if (reader.Name == _xml_element_WorkspaceFactory)
     {
       _workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
       return true;
     }
     if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
     {
       _customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>();
       return true;
     }
     if (reader.Name == _xml_element_Dataset)
     {
       _dataset = reader.ReadBasicElement<string>();
       return true;
     }
     if (reader.Name == _xml_element_DatasetType)
     {
       _datasetType = reader.ReadBasicElement<esriDatasetType>();
       return true;
     }
     if (reader.Name == _xml_element_FeatureDataset)
     {
       _featureDataset = reader.ReadBasicElement<string>();
       return true;
     }
     if (reader.Name == _xml_element_DiagramDataset)
     {
       _diagramDataset = reader.ReadBasicElement<string>();
       return true;
     }

     // Returning false tells the caller that neither this class nor its base recognized the
     // current element name.
     return false;
   }

   #endregion

   #region WriteXmlElements

   /// <summary>Inheriting classes should override WriteXmlElements and call reader.WriteElement
   /// for the non default elements in the inheriting class</summary>
   protected override void WriteXmlElements(XmlWriter writer)
   {
     // Base elements are written before this class's elements, so the XML order is the base
     // content followed by these seven lines in the order shown.
     base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
      writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
      writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      writer.WriteElement(_xml_element_Dataset, _dataset);
      writer.WriteElement(_xml_element_DatasetType, _datasetType);
      writer.WriteElement(_xml_element_FeatureDataset, _featureDataset);
      writer.WriteElement(_xml_element_DiagramDataset, _diagramDataset);
   }

#endregion

   /// <summary>
   /// a convenience method to create a CIMDiagramDatasetDataConnection object from an XmlReader object.
   /// </summary>
   public static CIMDiagramDatasetDataConnection FromXml(string xml)
   {
     // Parsing is delegated to the shared generic helper, which builds the instance and feeds it
     // elements through ReadXmlElement.
     return XmlReaderExtensions.FromXml<CIMDiagramDatasetDataConnection>(xml);
   }

   /// <summary>
   /// convert a CIMDiagramDatasetDataConnection object to an a valid XML string.
   /// </summary>
   public override string ToXml()
   {
     // Delegates to the shared generic writer, which drives WriteXmlElements on this instance.
     return XmlWriterExtensions.ToXml<CIMDiagramDatasetDataConnection>(this);
   }
   #region JSON

   /// <summary>
   /// The JSON names are the camel-case forms of the XML element names, and Serialize and
   /// Deserialize must use the same constant for each member so values round-trip.
   /// </summary>
   private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
   private const string _json_property_workspaceFactory = "workspaceFactory";
   private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
   private const string _json_property_dataset = "dataset";
   private const string _json_property_datasetType = "datasetType";
   private const string _json_property_featureDataset = "featureDataset";
   private const string _json_property_diagramDataset = "diagramDataset";


   /// <summary>Serialize this to a JSON object.</summary>
   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
   {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);
      // The enum is written as its ToString text and assigned unconditionally, unlike the string
      // members, which go through AddValueProperty. A value that is not a named member comes out
      // as its number in text form.
      jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
      jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
      jObject.AddValueProperty(_json_property_dataset, _dataset, true);
      jObject[_json_property_datasetType] = _datasetType.ToString();
      jObject.AddValueProperty(_json_property_featureDataset, _featureDataset, true);
      jObject.AddValueProperty(_json_property_diagramDataset, _diagramDataset, true);
   }

   /// <summary>Set this instance's properties to the properties in JSON object.</summary>
   internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
   {
      base.Deserialize(jObject, settings);
      // Each field is passed by ref so the helper can assign it in place, and a field the helper
      // does not assign keeps whatever value it held before the call.
      jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
      // The enum is read back with TrySetEnumMember, which pairs with the name text written by
      // ToString in Serialize.
      jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
      jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
      jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
      jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
      jObject.TrySetSimpleMember(_json_property_featureDataset, ref _featureDataset);
      jObject.TrySetSimpleMember(_json_property_diagramDataset, ref _diagramDataset);
   }

   /// <summary>
   /// a convenience method to create a CIMDiagramDatasetDataConnection object from an a valid JSON string.
   /// </summary>
   public static CIMDiagramDatasetDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
   {
     // The settings argument defaults to null and is passed through to JsonUtils unchanged.
     return JsonUtils.FromJson<CIMDiagramDatasetDataConnection>(json, settings);
   }

   /// <summary>
   /// convert a CIMDiagramDatasetDataConnection object to an a valid JSON string.
   /// </summary>
   public override string ToJson(JsonSerializationSettings settings = null)
   {
     // Passes this instance and the optional settings to JsonUtils, which in turn relies on the
     // Serialize override above.
     return JsonUtils.ToJson(this, settings);
   }
   #endregion
   }
}
