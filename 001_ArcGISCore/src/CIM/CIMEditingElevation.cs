/*
 * Stores the elevation settings used while editing: a capture mode, a constant value with its
 * linear unit, and the URI of an elevation surface layer. The same four fields travel through
 * three formats (XML, JSON and a binary stream), with FromJson, ToJson and Clone wrapping shared
 * utilities. Each format first hands off to the CIMObject base and then handles these fields in
 * one fixed order. The binary reader must consume them in exactly the order the writer produced
 * them. Setters raise change notification, but every read path assigns the fields directly and
 * raises none.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM;

public class CIMEditingElevation : CIMObject
{
    /// <summary>
    /// Class identifier written at the head of the binary form when Serialize is asked for it;
    /// Deserialize does not read it back, so the caller must consume it before calling Deserialize.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(983547482, 38912, 17875, 165, 23, 213, 80, 118, 116, 42, 150);

    /// <summary>
    /// Element names double as the property names passed to RaisePropertyChanged, so renaming one
    /// changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_CaptureMode = "CaptureMode";
    private const string _xml_element_ConstantValue = "ConstantValue";
    private const string _xml_element_ConstantValueUnit = "ConstantValueUnit";
    private const string _xml_element_ElevationSurfaceLayerURI = "ElevationSurfaceLayerURI";

    /// <summary>
    /// JSON names are the camel-case forms of the XML names; since Deserialize looks members up by
    /// these strings, changing one stops JSON written earlier from loading into that field.
    /// </summary>
    private const string _json_property_captureMode = "captureMode";
    private const string _json_property_constantValue = "constantValue";
    private const string _json_property_constantValueUnit = "constantValueUnit";
    private const string _json_property_elevationSurfaceLayerURI = "elevationSurfaceLayerURI";

    private EditingElevationCaptureMode _captureMode;
    private double _constantValue;
    private LinearUnit _constantValueUnit;
    private string _elevationSurfaceLayerURI;

    public EditingElevationCaptureMode CaptureMode
    {
        get => _captureMode;
        set
        {
            _captureMode = value;
            RaisePropertyChanged(_xml_element_CaptureMode);
        }
    }

    public double ConstantValue
    {
        get => _constantValue;
        set
        {
            _constantValue = value;
            RaisePropertyChanged(_xml_element_ConstantValue);
        }
    }

    public LinearUnit ConstantValueUnit
    {
        get => _constantValueUnit;
        set
        {
            _constantValueUnit = value;
            RaisePropertyChanged(_xml_element_ConstantValueUnit);
        }
    }

    public string ElevationSurfaceLayerURI
    {
        get => _elevationSurfaceLayerURI;
        set
        {
            _elevationSurfaceLayerURI = value;
            RaisePropertyChanged(_xml_element_ElevationSurfaceLayerURI);
        }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
        // The base gets the first chance at each element; only when it declines are this class's
        // elements tried, and returning false leaves the element for the caller to deal with.
        if (base.ReadXmlElement(reader))
        {
            return true;
        }

        // Names are compared with ordinal, case-sensitive string equality, so an element named
        // captureMode would not match.
        if (reader.Name == _xml_element_CaptureMode)
        {
            _captureMode = reader.ReadBasicElement<EditingElevationCaptureMode>();
            return true;
        }

        if (reader.Name == _xml_element_ConstantValue)
        {
            _constantValue = reader.ReadBasicElement<double>();
            return true;
        }

        if (reader.Name == _xml_element_ConstantValueUnit)
        {
            // The unit is a geometry type, so it goes through the geometry reader rather than the
            // basic one, matching WriteGeometryElement below.
            _constantValueUnit = reader.ReadGeometryElement<LinearUnit>();
            return true;
        }

        if (reader.Name == _xml_element_ElevationSurfaceLayerURI)
        {
            _elevationSurfaceLayerURI = reader.ReadBasicElement<string>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        writer.WriteElement(_xml_element_CaptureMode, _captureMode);
        writer.WriteElement(_xml_element_ConstantValue, _constantValue);
        writer.WriteGeometryElement(_xml_element_ConstantValueUnit, _constantValueUnit);
        writer.WriteElement(_xml_element_ElevationSurfaceLayerURI, _elevationSurfaceLayerURI);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

        // The capture mode is stored as its enum member name, not its number, so renaming an enum
        // member changes the JSON written.
        jObject[_json_property_captureMode] = _captureMode.ToString();
        // 0.0 is passed as the default, matching the initial value of a double field.
        jObject.AddValueProperty(_json_property_constantValue, _constantValue, 0.0, settings);
        jObject.AddExternalObjectProperty(_json_property_constantValueUnit, _constantValueUnit, settings);
        jObject.AddValueProperty(_json_property_elevationSurfaceLayerURI, _elevationSurfaceLayerURI);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

        // Fields are passed by ref, so the helpers write them without going through the setters.
        jObject.TrySetEnumMember(_json_property_captureMode, ref _captureMode);
        jObject.TrySetSimpleMember(_json_property_constantValue, ref _constantValue);
        jObject.TrySetExternalObjectMember(_json_property_constantValueUnit, ref _constantValueUnit);
        jObject.TrySetSimpleMember(_json_property_elevationSurfaceLayerURI, ref _elevationSurfaceLayerURI);
    }

    public static CIMEditingElevation FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMEditingElevation>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    public CIMEditingElevation Clone()
    {
        return ProJsonUtils.Clone<CIMEditingElevation>(this);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        // The mode travels as a 32-bit integer: Serialize converts it with Convert.ToInt32 and
        // this cast restores it, so any integer read back becomes an enum value, even one with no
        // named member.
        _captureMode = (EditingElevationCaptureMode)reader.ReadInt32();
        _constantValue = reader.ReadDouble();
        BinaryUtil.ReadUnit(ref _constantValueUnit, reader);
        _elevationSurfaceLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }

        // Passing false tells the base not to write a class identifier, so only this class's
        // CLSID, if any, precedes the data.
        base.Serialize(writer, false);

        writer.Write(System.Convert.ToInt32(_captureMode));
        // The write order (mode, value, unit, URI) must mirror Deserialize above; swapping two
        // writes would misread every later field.
        writer.Write(_constantValue);
        BinaryUtil.WriteUnit(_constantValueUnit, writer);
        BinaryUtil.WriteString(_elevationSurfaceLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
}
