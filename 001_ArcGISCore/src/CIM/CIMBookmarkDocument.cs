/*
 * Defines a CIM version object that groups an array of CIMBookmark entries under one
 * SpatialReference. Both members can be written and read as XML, JSON and binary. The spatial
 * reference is a geometry-library type rather than a CIMObject, so each format handles it with
 * geometry or external-object helpers, while the bookmarks use the CIM array helpers. In every
 * format the base CIMVersion data comes first, followed by the spatial reference and then the
 * bookmarks.
 */
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM bookmark
  /// </summary>
  public class CIMBookmarkDocument : CIMVersion
  {
    /// <summary>
    /// Backing fields. The read paths assign these directly, so loading raises no change notices.
    /// The array is stored and returned as given, with no copy made by this class.
    /// </summary>
    private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
    private CIMBookmark[] _bookmarks;

    public CIMBookmarkDocument()
    {
    }

    internal static Guid CLSID { get; } = new Guid("4bb8afd1-ffba-4f44-a6ff-00f60a61c9ea");

    public ArcGIS.Core.Geometry.SpatialReference SpatialReference
    {
      get { return _spatialReference; }
      set
      {
        _spatialReference = value;
        RaisePropertyChanged(_xml_element_SpatialReference);
      }
    }

    public CIMBookmark[] Bookmarks
    {
      get { return _bookmarks; }
      set
      {
        _bookmarks = value;
        RaisePropertyChanged(_xml_element_Bookmarks);
      }
    }

    #region Xml Support

    #region Member Names

    private const string _xml_element_SpatialReference = @"SpatialReference";
    private const string _xml_element_Bookmarks = @"Bookmarks";

    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class is tried first. False is returned only for elements that are neither base
      // members nor SpatialReference or Bookmarks.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SpatialReference)
      {
        // SpatialReference goes through the geometry element reader because it is not a CIMObject.
        // Bookmarks below goes through the CIM array reader.
        this._spatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
        return true;
      }
      if (reader.Name == _xml_element_Bookmarks)
      {
        this._bookmarks = reader.ReadCIMArrayElement<CIMBookmark>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The spatial reference is written before the bookmarks, matching the order used by the JSON
      // and binary writers.
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(_xml_element_SpatialReference, this._spatialReference, false);
      writer.WriteArrayElement<CIMBookmark>(_xml_element_Bookmarks, this._bookmarks, false);
    }

    #endregion

    #region Json Support

    #region Member Names

    private const string _json_property_spatialReference = @"spatialReference";
    private const string _json_property_bookmarks = @"bookmarks";

    #endregion

    internal override void Serialize(JObject jsonObject, JsonSerializationSettings settings)
    {
      base.Serialize(jsonObject, settings);

      // The spatial reference is added as an external object, since it falls outside the CIM
      // hierarchy, and the bookmarks are added as a CIM object array.
      jsonObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
      jsonObject.AddCIMObjectArrayProperty(_json_property_bookmarks, _bookmarks, settings);
    }

    internal override void Deserialize(JObject jsonObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jsonObject, settings);

      jsonObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.SpatialReference>(_json_property_spatialReference, ref _spatialReference);
      jsonObject.TrySetCIMObjectArrayMember<CIMBookmark>(_json_property_bookmarks, ref _bookmarks, settings);
    }

    /// <summary>
    /// Deserialize a JSON string into a new instance of CIMBookmarkDocument
    /// </summary>
    /// <param name="json">JSON string representation of the target object</param>
    /// <param name="settings">Optional <see cref="JsonDeserializationSettings"/> to control deserialization</param>
    public static new CIMBookmarkDocument FromJson([NotNull] string json, [AllowNull] JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBookmarkDocument>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMBookmarkDocument to a JSON representation
    /// </summary>
    /// <param name="settings">Optional <see cref="JsonSerializationSettings"/> to control serialization</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of this CIMBookmarkDocument
    /// </summary>
    public new CIMBookmarkDocument Clone()
    {
      // This hides the base Clone through new. Calling it through a CIMVersion or CIMObject
      // reference gets the base copy instead of this typed one.
      return ProJsonUtils.Clone<CIMBookmarkDocument>(this);
    }
    #endregion

    #region Povider Support


    internal override void Deserialize(BinaryReader reader)
    {
      // The field order must mirror Serialize: base data, spatial reference, bookmark array.
      // Reading the two in the other order would misread the stream. The CLSID is expected to have
      // been consumed by the caller.
      base.Deserialize(reader);
      _spatialReference = reader.ReadSpatialReference();
      BinaryUtil.ReadCIMObjectArray(ref _bookmarks, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)//CIMBookmarkDocument
    {
      // The GUID is written only by the outermost call. The base is called with false so that only
      // this type's CLSID precedes the data.
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteSpatialReference(_spatialReference, writer);
      BinaryUtil.WriteCIMObjectArray(_bookmarks, writer);
    }

    #endregion

  }
}
