using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

// WARNING - DO NOT MODIFY !!!
// This file is auto-generated from the ArcGIS.Core API documentation and should not be modified.
// If you modify this file, your change will likely be overwritten !

namespace ArcGIS.Core.CIM
{
  /// <summary>A stretch renderer allows you to specify a range of the Z (height) dimension and a color ramp to linearly color the points between the specified range, the range of values that exceed the range are colored with the end colors of the color ramp.</summary>
  /// <remarks><para><c>|CLSID|</c> <c>{2d1c9665-9a1f-412f-8850-51496ced9428}</c></para><para><b>Instantiable Since:</b> ArcGIS Pro 4.0.0</para></remarks>
  public class CIMPointCloudStretchRenderer : CIMPointCloudRenderer
  {
    #region Class Constants
    private const string _xml_element_RangeMin = @"RangeMin";
    private const string _xml_element_RangeMax = @"RangeMax";
    private const string _xml_element_ColorRamp = @"ColorRamp";

    // Serialization Constants
    private const string _json_property_rangeMin = @"rangeMin";
    private const string _json_property_rangeMax = @"rangeMax";
    private const string _json_property_colorRamp = @"colorRamp";

    internal static Guid CLSID { get; } = new Guid("2d1c9665-9a1f-412f-8850-51496ced9428");
    #endregion

    #region Class Fields
    /// <summary>
    /// RangeMax starts at 500 and RangeMin at the double default of 0. The same two literals are
    /// given as JSON defaults below, so keep them matched.
    /// </summary>
    private double _rangeMax = 500;
    private double _rangeMin;
    private CIMColorRamp _colorRamp;
    #endregion

    #region CIM Property Methods

    /// <summary>Gets or sets the minimum value for the stretch range.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 4.0.0</para></remarks>
    /// <value>A double value representing the lowest o position in the range, all values will be clamped to the specified value.</value>
    public double RangeMin
    {
      get
      {
        return _rangeMin;
      }
      set
      {
        // RangeMin is never compared with RangeMax. An equal or inverted range is stored as given.
        _rangeMin = value;
        RaisePropertyChanged(_xml_element_RangeMin);
      }
    }

    /// <summary>Gets or sets the maximum value for the stretch range.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 4.0.0</para></remarks>
    /// <value>A double value representing the highest o position in the range, all values will be clamped to the specified value.</value>
    public double RangeMax
    {
      get
      {
        return _rangeMax;
      }
      set
      {
        _rangeMax = value;
        RaisePropertyChanged(_xml_element_RangeMax);
      }
    }

    /// <summary>Gets or sets the color ramp to use when creating the renderer color pallet.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 4.0.0</para></remarks>
    /// <value>An instance of <see cref="ArcGIS.Core.CIM.CIMColorRamp">CIMColorRamp</see> that represents the colors to use to stretch between the specified range min and max values.</value>
    public CIMColorRamp ColorRamp
    {
      get
      {
        // This field has no initializer, so it is null until it is set or read from stored data.
        return _colorRamp;
      }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }
    #endregion

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base gets the first chance at each element, so a base element with the same name would
      // take precedence over the ones below.
      if (base.ReadXmlElement(reader))
        { return true; }

      if (reader.Name == _xml_element_RangeMin)
      {
                _rangeMin = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;

      }
      if (reader.Name == _xml_element_RangeMax)
      {
                _rangeMax = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;

      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = XmlReaderExtensions.ReadCIMElement<CIMColorRamp>(reader);
        return true;

      }
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_RangeMin, _rangeMin, false);
      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_RangeMax, _rangeMax, false);
      XmlWriterExtensions.WriteElement<CIMColorRamp>(writer, _xml_element_ColorRamp, _colorRamp, false);

    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_rangeMin, _rangeMin, 0, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_rangeMax, _rangeMax, 500, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_colorRamp, _colorRamp, settings);

    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_rangeMin, ref _rangeMin);
      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_rangeMax, ref _rangeMax);
      JsonUtils.TrySetCIMObjectMember<CIMColorRamp>(jObject, _json_property_colorRamp, ref _colorRamp, settings);

    }
  
    #endregion

    #region FromJson - Static CIM Initializer
    /// <summary>Factory method that initializes an instance of the class from JSON</summary>
    /// <param name="json">JSON specification used to initialize an instance of the object</param>
    /// <param name="settings">Used for settings and configuration values used during JSON deserialization</param>
    /// <returns>Returns a new instance of CIMPointCloudStretchRenderer class that is initialized from JSON</returns>
    public static new CIMPointCloudStretchRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // This factory is static new: it hides the base FromJson instead of overriding it. Calling
      // FromJson through the base class builds a base instance, not this type.
      return JsonUtils.FromJson<CIMPointCloudStretchRenderer>(json, settings);
    }
    #endregion
  
    #region ToJson - Instance method for CIM object
    /// <summary>Converts a CIM object instant to JSON</summary>
    /// <param name="settings">Used for settings and configuration values used during JSON serialization</param>
    /// <returns>Returns a JSON based representation of a CIM data object</returns>
    [DisableGuardedDispose]
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone - Creates a deep copy of the current instance
    /// <summary>Creates a deep copy of the current instance.</summary>
    /// <returns>Returns a deep copy of the current instance.</returns>
    [CIMProperty(false, false)]
    [DisableGuardedDispose]
    public new CIMPointCloudStretchRenderer Clone()
    {
      // This is declared new, not override, so a base-typed reference calls the base Clone
      // instead.
      return ProJsonUtils.Clone<CIMPointCloudStretchRenderer>(this);
    }
    #endregion
  
    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary reads must follow the exact order of Serialize: RangeMin, RangeMax, then the
      // ramp.
      _rangeMin = reader.ReadDouble();
      _rangeMax = reader.ReadDouble();
      // Using as yields null rather than throwing when the stored object is not a CIMColorRamp.
      // Such an entry therefore loads as no ramp at all.
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only by the outermost call. The base is passed false, so the stream
      // carries a single GUID, which is this class's CLSID.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      writer.Write(_rangeMin);
      writer.Write(_rangeMax);
      // The ramp follows the two doubles. Deserialize reads it last, and that order must stay in
      // step with this one.
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
    }
    #endregion
  }
}
