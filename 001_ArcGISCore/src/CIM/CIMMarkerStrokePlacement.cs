using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM base class for marker placements that are stroke-based
  /// </summary>
  /// <seealso cref="CIMMarkerPlacement"/>
  ///This is an abstract class - do not construct. Derived classes can be constructed.
  public abstract class CIMMarkerStrokePlacement : CIMMarkerPlacement
  {
    
    private const string _xml_element_AngleToLine = "AngleToLine";
    private const string _xml_element_KeepUpright = "KeepUpright";
    private const string _xml_element_Offset = "Offset";
    
    private bool _angleToLine = true;
    private bool _keepUpright;
    private double _offset;
    /// <summary>
    /// If true, markers are rotated to be perpendicular to the line. Default value is true.
    /// </summary>
    public bool AngleToLine
    {
      get { return _angleToLine; }
      set
      {
        _angleToLine = value;
        // The notice carries the XML element name, which is the same as the property name. It is
        // raised on every set, even when the value does not change.
        RaisePropertyChanged(_xml_element_AngleToLine);
      }
    }

    /// <summary>
    /// If true, attempts are made to keep the markers upright during rotation. Default value is false.
    /// </summary>
    public bool KeepUpright
    {
      get { return _keepUpright; }
      set
      {
        _keepUpright = value;
        RaisePropertyChanged(_xml_element_KeepUpright);
      }
    }

    /// <summary>
    /// Offset from the centerline of the stroke. Default value is zero.
    /// </summary>
    public double Offset
    {
      get { return _offset; }
      set
      {
        _offset = value;
        RaisePropertyChanged(_xml_element_Offset);
      }
    }

    #region Xml Read/Write
    /// <summary>Reads CIM members for objects inheriting from CIMMarkerStrokePlacement.</summary>
    /// <param name="reader">See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader"/></param>
    /// <returns>True if the element was read, otherwise false if we don't recognize the xml element.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base members are tried first. False tells the caller that no level of the hierarchy
      // recognises this element.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_AngleToLine)
      {
        // Loading writes the backing fields directly, so no change notices fire while reading.
        _angleToLine = XmlReaderExtensions.ReadBasicElement<System.Boolean>(reader);
        return true;
      }
      if (reader.Name == _xml_element_KeepUpright)
      {
        _keepUpright = XmlReaderExtensions.ReadBasicElement<System.Boolean>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Offset)
      {
        _offset = XmlReaderExtensions.ReadBasicElement<System.Double>(reader);
        return true;
      }
      return false;
    }

    /// <summary>Write all the CIM members defined in CIMMarkerStrokePlacement to the XmlWriter.</summary>
    /// <param name="writer">
    /// See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter"/>"/>
    /// </param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_AngleToLine, _angleToLine);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_KeepUpright, _keepUpright);
      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Offset, _offset);
    }
    #endregion

    #region Json Read/Write
    private const string _json_property_angleToLine = "angleToLine";
    private const string _json_property_keepUpright = "keepUpright";
    private const string _json_property_offset = "offset";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument repeats each field's initial value. If a default above changes, change
      // it here too.
      jObject.AddValueProperty(_json_property_angleToLine, _angleToLine, true, settings);
      jObject.AddValueProperty(_json_property_keepUpright, _keepUpright, false, settings);
      jObject.AddValueProperty(_json_property_offset, _offset, 0d, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_angleToLine, ref _angleToLine);
      jObject.TrySetSimpleMember(_json_property_keepUpright, ref _keepUpright);
      jObject.TrySetSimpleMember(_json_property_offset, ref _offset);
    }
    #endregion

    #region Binary Read/Write

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The order must mirror the binary Serialize below exactly: AngleToLine, KeepUpright, then
      // Offset as an eight-byte double. Any mismatch shifts every later read.
      _angleToLine = BinaryUtil.ReadVariantBool(reader, true);
      _keepUpright = BinaryUtil.ReadVariantBool(reader, true);
      _offset = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Passing false keeps this abstract level from writing a type GUID. Only the concrete
      // derived class writes its own, before calling down.
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_angleToLine, writer);
      BinaryUtil.WriteVariantBool(_keepUpright, writer);
      writer.Write(_offset);
    }
    #endregion

  }
}
