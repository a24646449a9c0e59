using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using System.Xml.Schema;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A representation of a north arrow on a map drawn by a cartographer, with a prescribed orientation.
  /// </summary>
  public abstract class CIMNorthArrow : CIMMapSurround
  {
    #region Constructors
    /// <summary>
    /// CIMNorthArrow constructor
    /// </summary>
    protected CIMNorthArrow() {}

    #endregion
    #region XmlConstants
    private const string _xml_element_ReferenceLocation = "ReferenceLocation";
    private const string _xml_element_CalibrationAngle = "CalibrationAngle";
    #endregion
    #region JsonConstants
    private const string _json_property_referenceLocation = "referenceLocation";
    private const string _json_property_calibrationAngle = "calibrationAngle";
    #endregion
    /// <summary>
    /// The reference location starts null and the calibration angle starts at 0, which is also the
    /// JSON default for the angle.
    /// </summary>
    private ArcGIS.Core.Geometry.MapPoint _referenceLocation;
    private double _calibrationAngle;
    ///<summary>Provides access to get/set the ReferenceLocation property</summary>
    public ArcGIS.Core.Geometry.MapPoint ReferenceLocation
    {
      get { return _referenceLocation; }
      set
      {
        _referenceLocation = value;
        // Listeners receive the XML element name as the property name.
        RaisePropertyChanged(_xml_element_ReferenceLocation);
      }
    }
    ///<summary>Provides access to get/set the CalibrationAngle property</summary>
    public double CalibrationAngle
    {
      get { return _calibrationAngle; }
      set
      {
        _calibrationAngle = value;
        RaisePropertyChanged(_xml_element_CalibrationAngle);
      }
    }
    #region Xml Methods

    /// <summary>
    /// Read an Xml element.
    /// </summary>
    /// <param name="reader">An Xml reader from which to read the element.</param>
    /// <returns>true if the element is read successfully, false otherwise.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first; only names the base does not claim reach the two members of
      // this class.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_ReferenceLocation)
      {
        // The reference point is read as a geometry element, not a CIM object, so it goes through
        // the geometry reader.
        _referenceLocation = reader.ReadGeometryElement<ArcGIS.Core.Geometry.MapPoint>();
        return true;
      }
      if (reader.Name == _xml_element_CalibrationAngle)
      {
        _calibrationAngle = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Write all XML child elements.
    /// </summary>
    /// <param name="writer">The XML writer to which to write.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteGeometryElement<ArcGIS.Core.Geometry.MapPoint>(_xml_element_ReferenceLocation, _referenceLocation);
      writer.WriteElement<double>(_xml_element_CalibrationAngle, _calibrationAngle);
    }
    #endregion
    #region Json
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The map point is a geometry, not a CIM object, so it is written with the external-object
      // helper and read back with the matching ProJsonUtils call.
      jObject.AddExternalObjectProperty(_json_property_referenceLocation, this._referenceLocation, settings);
      // An angle of exactly 0 equals the default and is left out of the JSON; reading then keeps
      // the field's 0, so the value round-trips.
      jObject.AddValueProperty(_json_property_calibrationAngle, _calibrationAngle, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.MapPoint>(jObject, _json_property_referenceLocation, ref _referenceLocation);
      jObject.TrySetSimpleMember(_json_property_calibrationAngle, ref _calibrationAngle);
    }
    #endregion

    #region Binary Methods
    /// <summary>
    /// Reads binary data.
    /// </summary>
    /// <param name="reader">The binary reader from which to read.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The geometry reader fills the field through ref, and its position must match where
      // WriteGeometry puts the point.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.MapPoint>(ref _referenceLocation, reader);
      _calibrationAngle = reader.ReadDouble();
    }

    /// <summary>
    /// Write binary data.
    /// </summary>
    /// <param name="writer">The binary writer to which to write.</param>
    /// <param name="writeCLSID">Whether or not to write the CLSID. True by default.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // No class id is written here, so each concrete subclass has to write its own id before
      // calling this method.
      base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.MapPoint>(_referenceLocation, writer);
      writer.Write(_calibrationAngle);
    }
    #endregion
  }
}
