/*
 * Holds the settings of a viewshed analysis: an observer point, heading, pitch, horizontal and
 * vertical angles, and the maximum and minimum distance. It converts them to and from XML, JSON
 * and a binary stream. Every format handles the base class members before the observer and the six
 * numbers. The binary form has no names, so the geometry is followed by six doubles whose
 * positions must match between reader and writer. The JSON writer passes each number's default,
 * which repeats the field initializers.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
 public class CIMViewshedEADefinition : CIMExploratoryAnalysisDefinition
 {
  #region Constructor  
  #endregion Constructor

  #region Private Constants
  private const string _xml_element_Observer = "Observer";
  private const string _xml_element_Heading = "Heading";
  private const string _xml_element_Pitch = "Pitch";
  private const string _xml_element_HorizontalAngle = "HorizontalAngle";
  private const string _xml_element_VerticalAngle = "VerticalAngle";
  private const string _xml_element_MaximumDistance = "MaximumDistance";
  private const string _xml_element_MinimumDistance = "MinimumDistance";
  private const string _json_property_observer = "observer";
  private const string _json_property_heading = "heading";
  private const string _json_property_pitch = "pitch";
  private const string _json_property_horizontalAngle = "horizontalAngle";
  private const string _json_property_verticalAngle = "verticalAngle";
  private const string _json_property_maximumDistance = "maximumDistance";
  private const string _json_property_minimumDistance = "minimumDistance";
  #endregion Private Constants

  #region Fields
  /// <summary>
  /// With no observer the instance stays null until one is set or read.
  /// </summary>
  private MapPoint _observer = null;
  /// <summary>
  /// The initializers are the defaults a new instance holds: heading 0, pitch 0, both angles 60,
  /// maximum distance 200 and minimum distance 3.
  /// </summary>
  private double _heading = 0.0;
  private double _pitch = 0.0;
        /// <summary>
        /// These same values appear again as the defaults passed to the JSON writer, so a new
        /// default has to be changed in both places.
        /// </summary>
        private double _horizontalAngle = 60.0;
        private double _verticalAngle = 60.0;
        private double _maximumDistance = 200.0;
        private double _minimumDistance = 3.0;
  #endregion Fields

  #region Public Properties
        internal new static Guid CLSID { get; } = new Guid(99907552, 43877, 17188, 135, 37, 58, 98, 34, 18, 250, 3);

        public MapPoint Observer
  {
   get
   {
    return this._observer;
   }

   set
   {
    this._observer = value;
    // The notice carries the XML element name, here "Observer".
    RaisePropertyChanged(_xml_element_Observer);
   }
  }
  public double Heading
  {
   get
   {
    return this._heading;
   }

   set
   {
    this._heading = value;
    RaisePropertyChanged(_xml_element_Heading);
   }
  }
  public double Pitch
  {
   get
   {
    return this._pitch;
   }

   set
   {
    this._pitch = value;
    RaisePropertyChanged(_xml_element_Pitch);
   }
  }
  public double HorizontalAngle
  {
   get
   {
    return this._horizontalAngle;
   }

   set
   {
    this._horizontalAngle = value;
    RaisePropertyChanged(_xml_element_HorizontalAngle);
   }
  }
  public double VerticalAngle
  {
   get
   {
    return this._verticalAngle;
   }

   set
   {
    this._verticalAngle = value;
    RaisePropertyChanged(_xml_element_VerticalAngle);
   }
  }
  public double MaximumDistance
  {
   get
   {
    return this._maximumDistance;
   }

   set
   {
    this._maximumDistance = value;
    RaisePropertyChanged(_xml_element_MaximumDistance);
   }
  }
  public double MinimumDistance
  {
   get
   {
    return this._minimumDistance;
   }

   set
   {
    this._minimumDistance = value;
    RaisePropertyChanged(_xml_element_MinimumDistance);
   }
  }
  #endregion Public Properties

  #region Protected Methods

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
   // Inherited elements go to the base first, and only unmatched names reach the checks below.
   if (base.ReadXmlElement(reader))
    return true;

   if (reader.Name == _xml_element_Observer)
   {
    // The observer is read with the geometry reader, so it comes back as a MapPoint rather than a
    // CIM object.
    this._observer = reader.ReadGeometryElement<MapPoint>();
    return true;
   }
   if (reader.Name == _xml_element_Heading)
   {
    this._heading = reader.ReadBasicElement<double>();
    return true;
   }
   if (reader.Name == _xml_element_Pitch)
   {
    this._pitch = reader.ReadBasicElement<double>();
    return true;
   }
   if (reader.Name == _xml_element_HorizontalAngle)
   {
    this._horizontalAngle = reader.ReadBasicElement<double>();
    return true;
   }
   if (reader.Name == _xml_element_VerticalAngle)
   {
    this._verticalAngle = reader.ReadBasicElement<double>();
    return true;
   }
   if (reader.Name == _xml_element_MaximumDistance)
   {
    this._maximumDistance = reader.ReadBasicElement<double>();
    return true;
   }
   if (reader.Name == _xml_element_MinimumDistance)
   {
    this._minimumDistance = reader.ReadBasicElement<double>();
    return true;
   }
   // False signals an element that neither level recognizes.
   return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
   base.WriteXmlElements(writer);
   // The observer is written through the geometry writer and then the six numbers follow in
   // declaration order.
   writer.WriteGeometryElement(_xml_element_Observer, this._observer);
   writer.WriteElement(_xml_element_Heading, this._heading);
   writer.WriteElement(_xml_element_Pitch, this._pitch);
   writer.WriteElement(_xml_element_HorizontalAngle, this._horizontalAngle);
   writer.WriteElement(_xml_element_VerticalAngle, this._verticalAngle);
   writer.WriteElement(_xml_element_MaximumDistance, this._maximumDistance);
   writer.WriteElement(_xml_element_MinimumDistance, this._minimumDistance);
  }
  #endregion Public Methods

  #region Constructors
  #endregion Constructors

  #region Internal members

  /// <summary>
  /// default constructor
  /// </summary>
  public CIMViewshedEADefinition() : base()
  {
  }

  //Serialize
  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
   base.Serialize(jObject, settings);

   // The observer is added as an external object because it is geometry, not a CIM type.
   jObject.AddExternalObjectProperty(_json_property_observer, _observer, settings);
   // The fourth argument is each field's initial value: 0.0 for heading and pitch, 60.0 for both
   // angles, 200.0 and 3.0 for the distances.
   jObject.AddValueProperty(_json_property_heading, _heading, 0.0, settings);
   jObject.AddValueProperty(_json_property_pitch, _pitch, 0.0, settings);
   jObject.AddValueProperty(_json_property_horizontalAngle, _horizontalAngle, 60.0, settings);
   jObject.AddValueProperty(_json_property_verticalAngle, _verticalAngle, 60.0, settings);
   jObject.AddValueProperty(_json_property_maximumDistance, _maximumDistance, 200.0, settings);
   jObject.AddValueProperty(_json_property_minimumDistance, _minimumDistance, 3.0, settings);

  }

  //Deserialize
  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
   base.Deserialize(jObject, settings);

   // The observer is read through a static helper call, with the field passed by reference for
   // assignment.
   ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_observer, ref _observer);
   // Each number is parsed straight into its field through a ref parameter.
   jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
   jObject.TrySetSimpleMember(_json_property_pitch, ref _pitch);
   jObject.TrySetSimpleMember(_json_property_horizontalAngle, ref _horizontalAngle);
   jObject.TrySetSimpleMember(_json_property_verticalAngle, ref _verticalAngle);
   jObject.TrySetSimpleMember(_json_property_maximumDistance, ref _maximumDistance);
   jObject.TrySetSimpleMember(_json_property_minimumDistance, ref _minimumDistance);

  }

  public static CIMViewshedEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
  {
   return JsonUtils.FromJson<CIMViewshedEADefinition>(json, settings);
  }

  public override string ToJson(JsonSerializationSettings settings = null)
  {
   return JsonUtils.ToJson(this, settings);
  }

  public CIMViewshedEADefinition Clone()
  {
   // The copy goes through JSON, so the observer and all six numbers are duplicated the way the
   // JSON methods handle them.
   return ProJsonUtils.Clone<CIMViewshedEADefinition>(this);
  }

  #region de/serialization
  internal override void Deserialize(BinaryReader reader)
  {
   base.Deserialize(reader);

   // The geometry comes first, and its length is decided by the geometry reader, so the doubles
   // start wherever it stops.
   BinaryUtil.ReadGeometry<MapPoint>(ref this._observer, reader);
   // BinaryWriter writes a double as 8 bytes, so after the observer the six values take 48 bytes,
   // for example heading at the first 8 and minimum distance at the last 8.
   this._heading = reader.ReadDouble();
   this._pitch = reader.ReadDouble();
   this._horizontalAngle = reader.ReadDouble();
   this._verticalAngle = reader.ReadDouble();
   this._maximumDistance = reader.ReadDouble();
   this._minimumDistance = reader.ReadDouble();
  }

  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
   // The CLSID comes first only when writeCLSID is true, which marks the outermost object.
   if (writeCLSID)
   {
    BinaryUtil.WriteGuid(CLSID, writer);
   }

   // The base is told not to write a GUID, so the stream carries only this class's marker.
   base.Serialize(writer, false);

   BinaryUtil.WriteGeometry(this._observer, writer);
   // These writes must stay in the same order as the reads above, because nothing in the stream
   // names each double.
   writer.Write(this._heading);
   writer.Write(this._pitch);
   writer.Write(this._horizontalAngle);
   writer.Write(this._verticalAngle);
   writer.Write(this._maximumDistance);
   writer.Write(this._minimumDistance);

  }
  #endregion de/serialization

  #endregion Internal members
 }
}
