/*
 * Holds the emission and stack parameters of a plume source in a simulation and moves them through
 * XML, JSON and a binary stream. The five doubles are emission rate, exit temperature, exit
 * velocity, stack height and stack diameter, and each is paired with a display unit. Every format
 * handler first delegates to the CIMSimulationObject base and then handles this class's ten
 * fields, so a derived type such as the point source runs this layer before adding its own
 * members. Loading writes the backing fields directly rather than through the setters, so no
 * change notification fires while an object is read.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMSimulationPlumeSourceObject : CIMSimulationObject
  {
    /// <summary>
    /// These XML element names double as the property-change names passed by the setters, which
    /// works because each string equals its property's name, e.g. "StackHeight".
    /// </summary>
    private const string _xml_element_EmissionRate = @"EmissionRate";
    private const string _xml_element_EmissionRateDisplayUnits = @"EmissionRateDisplayUnits";
    private const string _xml_element_ExitTemperature = @"ExitTemperature";
    private const string _xml_element_ExitTemperatureDisplayUnits = @"ExitTemperatureDisplayUnits";
    private const string _xml_element_ExitVelocity = @"ExitVelocity";
    private const string _xml_element_ExitVelocityDisplayUnits = @"ExitVelocityDisplayUnits";
    private const string _xml_element_StackHeight = @"StackHeight";
    private const string _xml_element_StackHeightDisplayUnits = @"StackHeightDisplayUnits";
    private const string _xml_element_StackDiameter = @"StackDiameter";
    private const string _xml_element_StackDiameterDisplayUnits = @"StackDiameterDisplayUnits";

    /// <summary>
    /// JSON names are the camel-case forms of the XML names; if one changes, JSON holding the old
    /// key is no longer read back into its field.
    /// </summary>
    private const string _json_property_emissionRate = @"emissionRate";
    private const string _json_property_emissionRateDisplayUnits = @"emissionRateDisplayUnits";
    private const string _json_property_exitTemperature = @"exitTemperature";
    private const string _json_property_exitTemperatureDisplayUnits = @"exitTemperatureDisplayUnits";
    private const string _json_property_exitVelocity = @"exitVelocity";
    private const string _json_property_exitVelocityDisplayUnits = @"exitVelocityDisplayUnits";
    private const string _json_property_stackHeight = @"stackHeight";
    private const string _json_property_stackHeightDisplayUnits = @"stackHeightDisplayUnits";
    private const string _json_property_stackDiameter = @"stackDiameter";
    private const string _json_property_stackDiameterDisplayUnits = @"stackDiameterDisplayUnits";

    /// <summary>
    /// Protected because the type is abstract; concrete sources such as
    /// CIMSimulationPlumeSourcePoint construct it.
    /// </summary>
    protected CIMSimulationPlumeSourceObject()
    {
    }

    /// <summary>
    /// Stored as a bare double with no link to its display-unit field, so changing the unit
    /// converts nothing.
    /// </summary>
    double _emissionRate;

    public double EmissionRate
    {
      get { return _emissionRate; }
      // The setter raises the change event on every assignment, including when the new value
      // equals the old one.
      set
      {
        _emissionRate = value;
        RaisePropertyChanged(_xml_element_EmissionRate);
      }
    }

    /// <summary>
    /// Enum unit: written as its member name in JSON and as an Int32 in the binary stream.
    /// </summary>
    EmissionRateUnit _emissionRateDisplayUnits;

    public EmissionRateUnit EmissionRateDisplayUnits
    {
      get { return _emissionRateDisplayUnits; }
      set
      {
        _emissionRateDisplayUnits = value;
        RaisePropertyChanged(_xml_element_EmissionRateDisplayUnits);
      }
    }

    double _exitTemperature;

    public double ExitTemperature
    {
      get { return _exitTemperature; }
      set
      {
        _exitTemperature = value;
        RaisePropertyChanged(_xml_element_ExitTemperature);
      }
    }

    TemperatureUnit _exitTemperatureDisplayUnits;

    public TemperatureUnit ExitTemperatureDisplayUnits
    {
      get { return _exitTemperatureDisplayUnits; }
      set
      {
        _exitTemperatureDisplayUnits = value;
        RaisePropertyChanged(_xml_element_ExitTemperatureDisplayUnits);
      }
    }

    double _exitVelocity;

    public double ExitVelocity
    {
      get { return _exitVelocity; }
      set
      {
        _exitVelocity = value;
        RaisePropertyChanged(_xml_element_ExitVelocity);
      }
    }

    /// <summary>
    /// Unlike the two enum units, the three LinearUnit fields go through geometry-element helpers
    /// in XML, external-object helpers in JSON and BinaryUtil unit helpers in binary.
    /// </summary>
    ArcGIS.Core.Geometry.LinearUnit _exitVelocityDisplayUnits;

    public ArcGIS.Core.Geometry.LinearUnit ExitVelocityDisplayUnits
    {
      get { return _exitVelocityDisplayUnits; }
      set
      {
        _exitVelocityDisplayUnits = value;
        RaisePropertyChanged(_xml_element_ExitVelocityDisplayUnits);
      }
    }

    double _stackHeight;

    public double StackHeight
    {
      get { return _stackHeight; }
      set
      {
        _stackHeight = value;
        RaisePropertyChanged(_xml_element_StackHeight);
      }
    }

    ArcGIS.Core.Geometry.LinearUnit _stackHeightDisplayUnits;

    public ArcGIS.Core.Geometry.LinearUnit StackHeightDisplayUnits
    {
      get { return _stackHeightDisplayUnits; }
      set
      {
        _stackHeightDisplayUnits = value;
        RaisePropertyChanged(_xml_element_StackHeightDisplayUnits);
      }
    }

    double _stackDiameter;

    public double StackDiameter
    {
      get { return _stackDiameter; }
      set
      {
        _stackDiameter = value;
        RaisePropertyChanged(_xml_element_StackDiameter);
      }
    }

    ArcGIS.Core.Geometry.LinearUnit _stackDiameterDisplayUnits;

    public ArcGIS.Core.Geometry.LinearUnit StackDiameterDisplayUnits
    {
      get { return _stackDiameterDisplayUnits; }
      set
      {
        _stackDiameterDisplayUnits = value;
        RaisePropertyChanged(_xml_element_StackDiameterDisplayUnits);
      }
    }

    /// <summary>
    /// Returns true when the current element belongs to this class or a base, otherwise false so
    /// the caller can deal with it. The base is asked first, so a base element with one of these
    /// names would be taken by the base instead.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_EmissionRate)
      {
        _emissionRate = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_EmissionRateDisplayUnits)
      {
        _emissionRateDisplayUnits = reader.ReadBasicElement<EmissionRateUnit>();
        return true;
      }
      if (reader.Name == _xml_element_ExitTemperature)
      {
        _exitTemperature = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ExitTemperatureDisplayUnits)
      {
        _exitTemperatureDisplayUnits = reader.ReadBasicElement<TemperatureUnit>();
        return true;
      }
      if (reader.Name == _xml_element_ExitVelocity)
      {
        _exitVelocity = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ExitVelocityDisplayUnits)
      {
        // LinearUnit is read as a geometry element, matching WriteGeometryElement in
        // WriteXmlElements.
        _exitVelocityDisplayUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_StackHeight)
      {
        _stackHeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_StackHeightDisplayUnits)
      {
        _stackHeightDisplayUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_StackDiameter)
      {
        _stackDiameter = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_StackDiameterDisplayUnits)
      {
        _stackDiameterDisplayUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the base elements, then these ten in a fixed order. ReadXmlElement matches by name,
    /// so it does not depend on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_EmissionRate, _emissionRate);
      writer.WriteElement(_xml_element_EmissionRateDisplayUnits, _emissionRateDisplayUnits);
      writer.WriteElement(_xml_element_ExitTemperature, _exitTemperature);
      writer.WriteElement(_xml_element_ExitTemperatureDisplayUnits, _exitTemperatureDisplayUnits);
      writer.WriteElement(_xml_element_ExitVelocity, _exitVelocity);
      writer.WriteGeometryElement(_xml_element_ExitVelocityDisplayUnits, _exitVelocityDisplayUnits);
      writer.WriteElement(_xml_element_StackHeight, _stackHeight);
      writer.WriteGeometryElement(_xml_element_StackHeightDisplayUnits, _stackHeightDisplayUnits);
      writer.WriteElement(_xml_element_StackDiameter, _stackDiameter);
      writer.WriteGeometryElement(_xml_element_StackDiameterDisplayUnits, _stackDiameterDisplayUnits);
    }

    /// <summary>
    /// The doubles go through AddValueProperty with 0 and the settings, while the enum units are
    /// stored as strings and the linear units as external objects.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_emissionRate, _emissionRate, 0, settings);
      // Written as the enum member name rather than its number, and read back by TrySetEnumMember
      // in Deserialize.
      jObject[_json_property_emissionRateDisplayUnits] = _emissionRateDisplayUnits.ToString();
      jObject.AddValueProperty(_json_property_exitTemperature, _exitTemperature, 0, settings);
      jObject[_json_property_exitTemperatureDisplayUnits] = _exitTemperatureDisplayUnits.ToString();
      jObject.AddValueProperty(_json_property_exitVelocity, _exitVelocity, 0, settings);
      jObject.AddExternalObjectProperty(_json_property_exitVelocityDisplayUnits, _exitVelocityDisplayUnits, settings);
      jObject.AddValueProperty(_json_property_stackHeight, _stackHeight, 0, settings);
      jObject.AddExternalObjectProperty(_json_property_stackHeightDisplayUnits, _stackHeightDisplayUnits, settings);
      jObject.AddValueProperty(_json_property_stackDiameter, _stackDiameter, 0, settings);
      jObject.AddExternalObjectProperty(_json_property_stackDiameterDisplayUnits, _stackDiameterDisplayUnits,
        settings);
    }

    /// <summary>
    /// Each field is passed by reference to a TrySet helper, which assigns it in place instead of
    /// going through the property setter.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_emissionRate, ref _emissionRate);
      jObject.TrySetEnumMember(_json_property_emissionRateDisplayUnits, ref _emissionRateDisplayUnits);
      jObject.TrySetSimpleMember(_json_property_exitTemperature, ref _exitTemperature);
      jObject.TrySetEnumMember(_json_property_exitTemperatureDisplayUnits, ref _exitTemperatureDisplayUnits);
      jObject.TrySetSimpleMember(_json_property_exitVelocity, ref _exitVelocity);
      jObject.TrySetExternalObjectMember(_json_property_exitVelocityDisplayUnits, ref _exitVelocityDisplayUnits);
      jObject.TrySetSimpleMember(_json_property_stackHeight, ref _stackHeight);
      jObject.TrySetExternalObjectMember(_json_property_stackHeightDisplayUnits, ref _stackHeightDisplayUnits);
      jObject.TrySetSimpleMember(_json_property_stackDiameter, ref _stackDiameter);
      jObject.TrySetExternalObjectMember(_json_property_stackDiameterDisplayUnits, ref _stackDiameterDisplayUnits);
    }

    /// <summary>
    /// Reads in exactly the order Serialize(BinaryWriter) writes: base data, then value and unit
    /// for emission rate, exit temperature, exit velocity, stack height and stack diameter. A
    /// change to the order or types in one method must be mirrored in the other, or every later
    /// field is misread.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _emissionRate = reader.ReadDouble();
      // The enum arrives as the Int32 produced by System.Convert.ToInt32 in Serialize and is cast
      // back to EmissionRateUnit.
      _emissionRateDisplayUnits = (EmissionRateUnit)reader.ReadInt32();
      _exitTemperature = reader.ReadDouble();
      _exitTemperatureDisplayUnits = (TemperatureUnit)reader.ReadInt32();
      _exitVelocity = reader.ReadDouble();
      // BinaryUtil.ReadUnit fills the field by reference; it is the counterpart of
      // BinaryUtil.WriteUnit.
      BinaryUtil.ReadUnit(ref _exitVelocityDisplayUnits, reader);
      _stackHeight = reader.ReadDouble();
      BinaryUtil.ReadUnit(ref _stackHeightDisplayUnits, reader);
      _stackDiameter = reader.ReadDouble();
      BinaryUtil.ReadUnit(ref _stackDiameterDisplayUnits, reader);
    }

    /// <summary>
    /// The writeCLSID argument is not consulted, and the base always receives false, so this layer
    /// writes no type GUID. A concrete subclass such as CIMSimulationPlumeSourcePoint writes its
    /// own CLSID before calling this method.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
      writer.Write(_emissionRate);
      // Convert.ToInt32 writes the enum's underlying number, which Deserialize casts back.
      writer.Write(System.Convert.ToInt32(_emissionRateDisplayUnits));
      writer.Write(_exitTemperature);
      writer.Write(System.Convert.ToInt32(_exitTemperatureDisplayUnits));
      writer.Write(_exitVelocity);
      BinaryUtil.WriteUnit(_exitVelocityDisplayUnits, writer);
      writer.Write(_stackHeight);
      BinaryUtil.WriteUnit(_stackHeightDisplayUnits, writer);
      writer.Write(_stackDiameter);
      BinaryUtil.WriteUnit(_stackDiameterDisplayUnits, writer);
    }
  }
}
