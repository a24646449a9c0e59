/*
 * Holds the settings of a raster mosaic rule and moves them between the object and three formats:
 * XML, JSON and a binary stream. The settings are sort direction, a list of feature IDs, a locked
 * raster ID, the mosaic method and operator, an order-by field and base value, a time value, a
 * viewpoint point and a where clause. Each property setter stores the value and raises a change
 * notification named after the matching XML element. Every reader writes straight to the backing
 * fields, so loading raises no notifications. Each format handler calls the base class first and
 * then handles this class's fields, and the binary writer and reader must keep the same field
 * order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMMosaicRule : CIMObject
  {
    /// <summary>
    /// The XML element names are also the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the name listeners receive.
    /// </summary>
    private const string _xml_element_Ascending = "Ascending";
    private const string _xml_element_FIDs = "FIDs";
    private const string _xml_element_LockRasterID = "LockRasterID";
    private const string _xml_element_MosaicMethod = "MosaicMethod";
    private const string _xml_element_MosaicOperatorType = "MosaicOperatorType";
    private const string _xml_element_OrderByBaseValue = "OrderByBaseValue";
    private const string _xml_element_OrderByFieldName = "OrderByFieldName";
    private const string _xml_element_TimeValue = "TimeValue";
    private const string _xml_element_Viewpoint = "Viewpoint";
    private const string _xml_element_WhereClause = "WhereClause";
    /// <summary>
    /// JSON names are the camel-cased forms of the XML names; changing one stops Deserialize from
    /// finding a member that uses the old name.
    /// </summary>
    private const string _json_property_ascending = "ascending";
    private const string _json_property_fIDs = "fIDs";
    private const string _json_property_lockRasterID = "lockRasterID";
    private const string _json_property_mosaicMethod = "mosaicMethod";
    private const string _json_property_mosaicOperatorType = "mosaicOperatorType";
    private const string _json_property_orderByBaseValue = "orderByBaseValue";
    private const string _json_property_orderByFieldName = "orderByFieldName";
    private const string _json_property_timeValue = "timeValue";
    private const string _json_property_viewpoint = "viewpoint";
    private const string _json_property_whereClause = "whereClause";

    /// <summary>
    /// Starts as true, so a new rule keeps ascending order, and so does XML input that omits the
    /// element, because ReadXmlElement only assigns fields whose element it meets; the other fields
    /// start at null or the enum's zero value.
    /// </summary>
    private bool _ascending = true;
    private long[] _fIDs;
    private string _lockRasterID;
    private RasterMosaicMethod _mosaicMethod;
    private RasterMosaicOperatorType _mosaicOperatorType;
    /// <summary>
    /// Typed as object so the base value can be of any type; every format sends it through its
    /// generic object or variant path rather than a typed one.
    /// </summary>
    private object _orderByBaseValue;
    private string _orderByFieldName;
    private TimeValue _timeValue;
    private MapPoint _viewpoint;
    private string _whereClause;

    public CIMMosaicRule() { }

    /// <summary>
    /// Every setter raises the notification on each assignment, even when the new value equals the
    /// old one.
    /// </summary>
    public bool Ascending
    {
      get { return _ascending; }
      set
      {
        _ascending = value;
        RaisePropertyChanged(_xml_element_Ascending);
      }
    }

    /// <summary>
    /// The array reference is stored as given, so later edits to its elements raise no
    /// notification; only assigning a new array does.
    /// </summary>
    public long[] FIDs
    {
      get { return _fIDs; }
      set
      {
        _fIDs = value;
        RaisePropertyChanged(_xml_element_FIDs);
      }
    }

    public string LockRasterID
    {
      get { return _lockRasterID; }
      set
      {
        _lockRasterID = value;
        RaisePropertyChanged(_xml_element_LockRasterID);
      }
    }

    public RasterMosaicMethod MosaicMethod
    {
      get { return _mosaicMethod; }
      set
      {
        _mosaicMethod = value;
        RaisePropertyChanged(_xml_element_MosaicMethod);
      }
    }

    public RasterMosaicOperatorType MosaicOperatorType
    {
      get { return _mosaicOperatorType; }
      set
      {
        _mosaicOperatorType = value;
        RaisePropertyChanged(_xml_element_MosaicOperatorType);
      }
    }

    public object OrderByBaseValue
    {
      get { return _orderByBaseValue; }
      set
      {
        _orderByBaseValue = value;
        RaisePropertyChanged(_xml_element_OrderByBaseValue);
      }
    }

    public string OrderByFieldName
    {
      get { return _orderByFieldName; }
      set
      {
        _orderByFieldName = value;
        RaisePropertyChanged(_xml_element_OrderByFieldName);
      }
    }

    public TimeValue TimeValue
    {
      get { return _timeValue; }
      set
      {
        _timeValue = value;
        RaisePropertyChanged(_xml_element_TimeValue);
      }
    }

    public MapPoint Viewpoint
    {
      get { return _viewpoint; }
      set
      {
        _viewpoint = value;
        RaisePropertyChanged(_xml_element_Viewpoint);
      }
    }

    public string WhereClause
    {
      get { return _whereClause; }
      set
      {
        _whereClause = value;
        RaisePropertyChanged(_xml_element_WhereClause);
      }
    }


    #region Object XML Serialization

    /// <summary>
    /// Returns true when the current element was consumed here or by a base class, and false so the
    /// caller can deal with an element it does not know. The base is asked first, so a base element
    /// with the same name would win. Names are compared with case-sensitive string equality, so
    /// "whereclause" would not match "WhereClause".
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
				return true;
      }

      if (reader.Name == _xml_element_Ascending)
      {
        // Assigns the field rather than the property, so no change notification fires while
        // loading.
        _ascending = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_FIDs)
      {
        _fIDs = reader.ReadCIMSimpleArrayElement<Int64>();
        return true;
      }

      if (reader.Name == _xml_element_LockRasterID)
      {
        _lockRasterID = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MosaicMethod)
      {
        _mosaicMethod = reader.ReadBasicElement<RasterMosaicMethod>();
        return true;
      }

      if (reader.Name == _xml_element_MosaicOperatorType)
      {
        _mosaicOperatorType = reader.ReadBasicElement<RasterMosaicOperatorType>();
        return true;
      }

      if (reader.Name == _xml_element_OrderByBaseValue)
      {
        _orderByBaseValue = reader.ReadBasicElement<object>();
        return true;
      }

      if (reader.Name == _xml_element_OrderByFieldName)
      {
        _orderByFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_TimeValue)
      {
        // TimeValue is read as an external element and Viewpoint through the geometry reader,
        // unlike the basic-element reads of the scalar fields.
        _timeValue = reader.ReadExternalElement<TimeValue>();
        return true;
      }

      if (reader.Name == _xml_element_Viewpoint)
      {
        _viewpoint = reader.ReadGeometryElement<MapPoint>();
        return true;
      }

      if (reader.Name == _xml_element_WhereClause)
      {
        _whereClause = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the base elements first and then this class's elements in a fixed order;
    /// ReadXmlElement matches by name, so reading does not depend on that order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Ascending, _ascending);
      writer.WriteArrayElement(_xml_element_FIDs, _fIDs);
      writer.WriteElement(_xml_element_LockRasterID, _lockRasterID);
      writer.WriteElement(_xml_element_MosaicMethod, _mosaicMethod);
      writer.WriteElement(_xml_element_MosaicOperatorType, _mosaicOperatorType);
      writer.WriteElement(_xml_element_OrderByBaseValue, _orderByBaseValue);
      writer.WriteElement(_xml_element_OrderByFieldName, _orderByFieldName);
      writer.WriteElement(_xml_element_TimeValue, _timeValue);
      writer.WriteGeometryElement(_xml_element_Viewpoint, _viewpoint);
      writer.WriteElement(_xml_element_WhereClause, _whereClause);
    }
    #endregion  Object XML Serialization

    #region Object JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_ascending, _ascending,
        true, settings);
      jObject.AddSimpleArrayProperty(_json_property_fIDs, _fIDs);
      jObject.AddValueProperty(_json_property_lockRasterID, _lockRasterID,
        true);
      // Both enums are written as their member names through ToString and read back by name with
      // TrySetEnumMember, while the binary format stores the same enums as Int32 numbers.
      jObject[_json_property_mosaicMethod] =
        _mosaicMethod.ToString();
      jObject[_json_property_mosaicOperatorType] =
        _mosaicOperatorType.ToString();
      jObject.AddObjectProperty(_json_property_orderByBaseValue,
        _orderByBaseValue);
      jObject.AddValueProperty(_json_property_orderByFieldName,
        _orderByFieldName, true);
      jObject.AddCIMObjectProperty(_json_property_timeValue, _timeValue,
        settings);
      jObject.AddExternalObjectProperty(_json_property_viewpoint,
        _viewpoint, settings);
      jObject.AddValueProperty(_json_property_whereClause, _whereClause,
        true);
    }

    /// <summary>
    /// Each member is looked up by its JSON name and written into the backing field, so no change
    /// notifications fire and the order of members in the input does not matter.
    /// </summary>
    internal override void Deserialize(JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_ascending, ref _ascending);
      jObject.TrySetSimpleArrayMember(_json_property_fIDs, ref _fIDs);
      jObject.TrySetSimpleMember(_json_property_lockRasterID,
        ref _lockRasterID);
      jObject.TrySetEnumMember(_json_property_mosaicMethod,
        ref _mosaicMethod);
      jObject.TrySetEnumMember(_json_property_mosaicOperatorType,
        ref _mosaicOperatorType);
      jObject.TrySetObjectMember(_json_property_orderByBaseValue,
        ref _orderByBaseValue);
      jObject.TrySetSimpleMember(_json_property_orderByFieldName,
        ref _orderByFieldName);
      jObject.TrySetCIMObjectMember(_json_property_timeValue, ref _timeValue, settings);
      jObject.TrySetExternalObjectMember(_json_property_viewpoint, ref _viewpoint);
      jObject.TrySetSimpleMember(_json_property_whereClause, ref _whereClause);
    }

    /// <summary>
    /// Parses a JSON string into a new rule through the shared JSON helper; settings may be left
    /// null.
    /// </summary>
    public static CIMMosaicRule FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMosaicRule>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMMosaicRule Clone()
    {
      return ProJsonUtils.Clone<CIMMosaicRule>(this);
    }

    #endregion  Object JSON Serialization

    #region Object Internal Binary Serialization

    /// <summary>
    /// Fixed identifier written ahead of the fields when Serialize is asked to include it; it is
    /// part of the stored data, so it has to stay the same for existing binary data to be
    /// recognised.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("19DABD25-B13D-4D79-9AE2-4493708DF2CB");

    /// <summary>
    /// Reads in exactly the order Serialize writes: ascending flag, IDs, lock raster ID, method,
    /// operator, base value, field name, time value, viewpoint, where clause. Reading begins with
    /// the base data, so any identifier written in front must already have been consumed by the
    /// caller.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _ascending = BinaryUtil.ReadVariantBool(reader, true);
      _fIDs = BinaryUtil.ReadLongArray(reader);
      _lockRasterID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The Int32 is cast without a range check, so a number that has no named enum member still
      // loads as that number.
      _mosaicMethod = (RasterMosaicMethod)reader.ReadInt32();
      _mosaicOperatorType = (RasterMosaicOperatorType)reader.ReadInt32();
      _orderByBaseValue = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
      _orderByFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast leaves the field null when the object read is not a TimeValue.
      _timeValue = BinaryUtil.ReadCIMObject(reader) as TimeValue;
      // The viewpoint is filled through a ref parameter rather than a return value.
      BinaryUtil.ReadGeometry(ref _viewpoint, reader);
      _whereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The CLSID is written only when writeCLSID is true, and the base is called with false, so at
    /// most one identifier appears, ahead of all base and class data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_ascending, writer);
      BinaryUtil.WriteSimpleArray(_fIDs, writer);
      BinaryUtil.WriteString(_lockRasterID, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 writes the enum's underlying number, the form the cast in Deserialize
      // expects.
      writer.Write(Convert.ToInt32(_mosaicMethod));
      writer.Write(Convert.ToInt32(_mosaicOperatorType));
      BinaryUtil.WriteVariant(_orderByBaseValue, writer, BinaryUtil.VariantFlags.Default);
      BinaryUtil.WriteString(_orderByFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_timeValue, writer);
      BinaryUtil.WriteGeometry(_viewpoint, writer);
      BinaryUtil.WriteString(_whereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion  Object Internal Binary Serialization

  }
}
