/*
 * Holds the settings of a data connection: feature dataset and dataset names, a workspace
 * connection string, a WorkspaceFactory enum, a custom workspace factory CLSID string, an
 * esriDatasetType enum and an array of CIMStringMap custom parameters. It extends
 * CIMDataConnection and persists through XML, JSON and binary, with each path handling the base
 * class first. The formats order members differently: XML and JSON follow the property order,
 * while the binary stream puts CustomParameters second, right after FeatureDataset, and
 * Deserialize must mirror Serialize exactly. The two enums are stored differently in binary:
 * WorkspaceFactory as a raw Int32, DatasetType through a managed-to-native value translation.
 */
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMFeatureDatasetDataConnection : 
    CIMDataConnection
  {
    private const string _xml_element_FeatureDataset = "FeatureDataset";
    private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
    private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
    /// <summary>
    /// This CLSID is an ordinary string property, separate from the static Guid CLSID that marks
    /// this type in binary streams.
    /// </summary>
    private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
    private const string _xml_element_Dataset = "Dataset";
    private const string _xml_element_DatasetType = "DatasetType";
    private const string _xml_element_CustomParameters = "CustomParameters";

    private const string _json_property_featureDataset = "featureDataset";
    private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
    private const string _json_property_workspaceFactory = "workspaceFactory";
    private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
    private const string _json_property_dataset = "dataset";
    private const string _json_property_datasetType = "datasetType";
    private const string _json_property_customParameters = "customParameters";

    #region Properties

    private string _featureDataset;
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

    private string _workspaceConnectionString;
    public string WorkspaceConnectionString
    {
      get
      {
        return _workspaceConnectionString;
      }
      set
      {
        _workspaceConnectionString = value;
        RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
      }
    }

    private WorkspaceFactory _workspaceFactory;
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

    private string _customWorkspaceFactoryCLSID;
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

    private string _dataset;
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

    private esriDatasetType _datasetType;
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

    /// <summary>
    /// The setter stores the caller's array reference without copying, so later edits to that
    /// array's elements are visible through this object without a change notification.
    /// </summary>
    private CIMStringMap[] _customParameters;
    public CIMStringMap[] CustomParameters
    {
      get
      {
        return _customParameters;
      }
      set
      {
        _customParameters = value;
        RaisePropertyChanged(_xml_element_CustomParameters);
      }
    }
    #endregion

    #region Xml
    /// <summary>
    /// Elements are matched by name, not position, so XML child order does not matter when reading;
    /// the first match assigns its field and returns true, and unknown names return false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_FeatureDataset)
      {
        _featureDataset = reader.ReadBasicElement<string>();
        return true;
      }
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
      if (reader.Name == _xml_element_CustomParameters)
      {
        // Custom parameters are read as an array of nested CIM objects rather than a basic value.
        _customParameters = reader.ReadCIMArrayElement<CIMStringMap>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FeatureDataset, _featureDataset);
      writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
      writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
      writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      writer.WriteElement(_xml_element_Dataset, _dataset);
      writer.WriteElement(_xml_element_DatasetType, _datasetType);
      // Written with the array writer, the counterpart of ReadCIMArrayElement above.
      writer.WriteArrayElement(_xml_element_CustomParameters, _customParameters);
    }
    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_featureDataset, _featureDataset);
      jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
      // The enum is stored as its ToString() member name, not its number, so renaming a
      // WorkspaceFactory member changes the JSON produced and accepted; TrySetEnumMember reads it
      // back.
      jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
      jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      jObject.AddValueProperty(_json_property_dataset, _dataset);
      jObject[_json_property_datasetType] = _datasetType.ToString();
      // The parameter array is written as an array of CIM objects using the same settings as the
      // rest of the object.
      jObject.AddCIMObjectArrayProperty(_json_property_customParameters, _customParameters, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_featureDataset, ref _featureDataset);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_workspaceConnectionString, ref _workspaceConnectionString);
      JsonUtils.TrySetEnumMember(jObject, _json_property_workspaceFactory, ref _workspaceFactory);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_dataset, ref _dataset);
      // Dataset type is read back from the member name written by Serialize.
      JsonUtils.TrySetEnumMember(jObject, _json_property_datasetType, ref _datasetType);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_customParameters, ref _customParameters, settings);
    }

    public static CIMFeatureDatasetDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureDatasetDataConnection>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMFeatureDatasetDataConnection Clone()
    {
      return ProJsonUtils.Clone<CIMFeatureDatasetDataConnection>(this);
    }
    #endregion

/// <summary>CLSID used to persist an instance of this class.</summary>
    internal static Guid CLSID { get; } = new Guid(new byte[16] { 25, 223, 42, 211, 13, 32, 133, 70, 184, 95, 73, 6, 157, 64, 14, 4 });

    #region Binary

    /// <summary>
    /// Binary order is FeatureDataset, CustomParameters, WorkspaceConnectionString,
    /// WorkspaceFactory, CustomWorkspaceFactoryCLSID, Dataset, DatasetType, which differs from the
    /// XML order and must match Serialize step for step. The custom parameters are filled through a
    /// ref helper, and the stored dataset-type integer is passed through TranslateNativeEnumValue
    /// before the cast, whereas the workspace factory integer is cast directly.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // 'FeatureDataset'
      _featureDataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'CustomParameters'
      BinaryUtil.ReadCIMObjectArray(ref _customParameters, reader);
      // 'WorkspaceConnectionString'
      _workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'WorkspaceFactory'
      _workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
      // 'CustomWorkspaceFactoryCLSID'
      _customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'Dataset'
      _dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'DatasetType'
      _datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
    }

    /// <summary>
    /// After the optional GUID and the base fields, values follow the same order Deserialize
    /// expects; DatasetType goes through TranslateManagedEnumValue, the reverse of the translation
    /// on read, while WorkspaceFactory is written as its plain Int32 value.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // 'FeatureDataset'
      BinaryUtil.WriteString(_featureDataset, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'CustomParameters'
      BinaryUtil.WriteCIMObjectArray(_customParameters, writer);
      // 'WorkspaceConnectionString'
      BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'WorkspaceFactory'
      writer.Write(Convert.ToInt32(_workspaceFactory));
      // 'CustomWorkspaceFactoryCLSID'
      BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'Dataset'
      BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'DatasetType'
      writer.Write(BinaryUtil.TranslateManagedEnumValue(System.Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
    }
    #endregion
  }
}
