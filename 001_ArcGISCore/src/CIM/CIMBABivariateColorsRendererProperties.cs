/*
 * Holds settings for a bivariate color renderer: a grid size, a legend orientation, a
 * classification method, a color ramp object and an array of classification field names. It
 * converts these to and from XML, JSON and binary. Each format handles the base-class data first
 * and then these five members in a fixed order. Setters raise a change notification keyed by the
 * XML element name, while all readers assign the backing fields directly and raise none. The ramp
 * is a nested CIM object and the fields form a string array, so both use object and array helpers
 * instead of the simple-value ones.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMBABivariateColorsRendererProperties : CIMBARendererProperties
  {
    #region Constants

    /// <summary>
    /// These names serve as XML element names and as the property-changed names passed by the
    /// setters.
    /// </summary>
    private const string _xml_element_GridSize = "GridSize";
    private const string _xml_element_OrientationType = "OrientationType";
    private const string _xml_element_ClassificationMethod = "ClassificationMethod";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_ClassificationFields = "ClassificationFields";

    private const string _json_property_gridSize = "gridSize";
    private const string _json_property_orientationType = "orientationType";
    private const string _json_property_classificationMethod = "classificationMethod";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_classificationFields = "classificationFields";
    #endregion

    #region CIM NotifyPropertyChanged

    /// <summary>
    /// A new instance starts with a three-by-three grid, and XML without a GridSize element keeps
    /// that default.
    /// </summary>
    private BivariateGridSizeOption _gridSize = BivariateGridSizeOption.ThreeByThree;
    public BivariateGridSizeOption GridSize
    {
      get
      {
        return _gridSize;
      }
      set
      {
        _gridSize = value;
        RaisePropertyChanged(_xml_element_GridSize);
      }
    }

    /// <summary>
    /// With no initializer, this starts at the enum's zero value.
    /// </summary>
    private BivariateGridLegendOrientationType _orientationType;
    public BivariateGridLegendOrientationType OrientationType
    {
      get
      {
        return _orientationType;
      }
      set
      {
        _orientationType = value;
        RaisePropertyChanged(_xml_element_OrientationType);
      }
    }

    /// <summary>
    /// A new instance starts as NaturalBreaks until a setter or one of the readers replaces it.
    /// </summary>
    private ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;
    public ClassificationMethod ClassificationMethod
    {
      get
      {
        return _classificationMethod;
      }
      set
      {
        _classificationMethod = value;
        RaisePropertyChanged(_xml_element_ClassificationMethod);
      }
    }

    /// <summary>
    /// The setter keeps the given ramp instance itself, so later changes made to that instance
    /// through another reference show up here without any notification.
    /// </summary>
    private CIMColorRamp _colorRamp;
    public CIMColorRamp ColorRamp
    {
      get
      {
        return _colorRamp;
      }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }

    /// <summary>
    /// Only replacing the whole array raises a notification; changing an element of the stored
    /// array does not.
    /// </summary>
    private string[] _classificationFields;
    public string[] ClassificationFields
    {
      get
      {
        return _classificationFields;
      }
      set
      {
        _classificationFields = value;
        RaisePropertyChanged(_xml_element_ClassificationFields);
      }
    }


    #endregion

    #region XML Methods

    /// <summary>
    /// Gives the base class the first chance at each element, then matches this class's names. It
    /// returns false for any name neither class recognizes, so the caller can treat that element as
    /// unknown.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }


      if (reader.Name == _xml_element_GridSize)
      {
        _gridSize = reader.ReadBasicElement<BivariateGridSizeOption>();
        return true;
      }

      if (reader.Name == _xml_element_OrientationType)
      {
        _orientationType = reader.ReadBasicElement<BivariateGridLegendOrientationType>();
        return true;
      }

      if (reader.Name == _xml_element_ClassificationMethod)
      {
        _classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
        return true;
      }

      if (reader.Name == _xml_element_ColorRamp)
      {
        // The color ramp is read as a nested CIM element, not as a basic value.
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }

      if (reader.Name == _xml_element_ClassificationFields)
      {
        // The classification fields are read from the XML as a simple array of strings.
        _classificationFields = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_GridSize, _gridSize);
      writer.WriteElement(_xml_element_OrientationType, _orientationType);
      writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
      writer.WriteArrayElement(_xml_element_ClassificationFields, _classificationFields);
    }

    #endregion

    #region JSON Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // All three enums are written as their names, for example ThreeByThree becomes
      // "ThreeByThree", which is the form TrySetEnumMember reads back.
      jObject[_json_property_gridSize] = _gridSize.ToString();
      jObject[_json_property_orientationType] = _orientationType.ToString();
      jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
      // The ramp is written as a nested JSON object and receives the settings, unlike the simple
      // values.
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      jObject.AddSimpleArrayProperty(_json_property_classificationFields, _classificationFields);
    }

    /// <summary>
    /// Fills the backing fields by ref, so loading JSON raises no property notifications.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetEnumMember(jObject, _json_property_gridSize, ref _gridSize);
      JsonUtils.TrySetEnumMember(jObject, _json_property_orientationType, ref _orientationType);
      JsonUtils.TrySetEnumMember(jObject, _json_property_classificationMethod, ref _classificationMethod);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_colorRamp, ref _colorRamp, settings);
      JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_classificationFields, ref _classificationFields);
    }

    public static CIMBABivariateColorsRendererProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBABivariateColorsRendererProperties>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a clone of the current CIM object.
    /// </summary>
    /// <returns>Returns a cloned CIM object.</returns>
    public CIMBABivariateColorsRendererProperties Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary Methods

    internal static Guid CLSID { get; } = new Guid("cd32027f-df75-4a98-a572-539f096b5d0d");

    /// <summary>
    /// Reads in the same order Serialize writes: three enums stored as Int32, then the ramp, then
    /// the string array. Any change to one side's order misaligns every later value.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _gridSize = (BivariateGridSizeOption) reader.ReadInt32();
      _orientationType = (BivariateGridLegendOrientationType) reader.ReadInt32();
      _classificationMethod = (ClassificationMethod) reader.ReadInt32();
      // The as cast yields null instead of throwing when the object read is not a CIMColorRamp.
      _colorRamp = reader.ReadCIMObject() as CIMColorRamp;
      _classificationFields = reader.ReadStringArray();
    }

    /// <summary>
    /// Writes the GUID only on request and passes false to the base, so just one identifier
    /// precedes the data.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        CLSID.WriteGuid(writer);
      }

      base.Serialize(writer, false);
      writer.Write(Convert.ToInt32(_gridSize));
      writer.Write(Convert.ToInt32(_orientationType));
      writer.Write(Convert.ToInt32(_classificationMethod));
      _colorRamp.WriteCIMObject(writer);
      _classificationFields.WriteSimpleArray(writer);
    }

    #endregion
  }
}
