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
  /// <summary>The value filter allows you to filter a point cloud by a set of values. In the Add Data and creation dialogs, only points whose values match will be loaded into the layer. If you alter the value filter after the layer is loaded, you will need to initiate a refresh to see the result by calling the <see cref="ArcGIS.Core.CIM.CIMParametricRendererFilter.DoUpdate"/> method on the renderer.</summary>
  /// <remarks><para><c>|CLSID|</c> <c>{6a06a7a4-e60b-43fe-b95d-3ffb7fa76a05}</c></para><para><b>Instantiable Since:</b> ArcGIS Pro 3.0.0</para></remarks>
  public class CIMPointCloudValueFilter : CIMPointCloudFilter
  {
    #region Class Constants
    private const string _xml_element_Values = @"Values";
    private const string _xml_element_Mode = @"Mode";

    // Serialization Constants
    private const string _json_property_values = @"values";
    private const string _json_property_mode = @"mode";

    internal static Guid CLSID { get; } = new Guid("6a06a7a4-e60b-43fe-b95d-3ffb7fa76a05");
    #endregion

    #region Class Fields
    private double[] _values;
    /// <summary>
    /// Until it is set or read, the mode holds the enum member whose underlying value is 0.
    /// </summary>
    private PointCloudValueFilterMode _mode;
    #endregion

    #region CIM Property Methods

    /// <summary>Gets or sets an array of values to use for filtering the data.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 3.0.0</para></remarks>
    /// <value>An array of double values.</value>
    public double[] Values
    {
      get
      {
        return _values;
      }
      set
      {
        // The caller's array is stored as is. Duplicate values are kept, and later edits to the
        // elements raise no notification.
        _values = value;
        RaisePropertyChanged(_xml_element_Values);
      }
    }

    /// <summary>Gets or sets a mode that determines how the specified values are used as a boolean filter for the points.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 3.0.0</para></remarks>
    /// <value>Setting this value to inside, means any points with the specified values will display, setting his value to outside, means the points with the specified values will not display.</value>
    public PointCloudValueFilterMode Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        _mode = value;
        RaisePropertyChanged(_xml_element_Mode);
      }
    }
    #endregion

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        { return true; }

      if (reader.Name == _xml_element_Values)
      {
        _values = XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader);
        return true;

      }
      if (reader.Name == _xml_element_Mode)
      {
                // The XML form reads the mode through ReadBasicElement, while the binary form uses
                // the raw integer.
                _mode = XmlReaderExtensions.ReadBasicElement<PointCloudValueFilterMode>(reader);
        return true;

      }
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteArrayElement<double>(writer, _xml_element_Values, _values, false);
      XmlWriterExtensions.WriteElement<PointCloudValueFilterMode>(writer, _xml_element_Mode, _mode, false);

    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_values, _values);
      // Mode is always written, as the member name rather than the number. Renaming an enum member
      // changes what appears in the JSON.
      jObject[_json_property_mode] = _mode.ToString();

    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleArrayMember<double>(jObject, _json_property_values, ref _values);
      JsonUtils.TrySetEnumMember<PointCloudValueFilterMode>(jObject, _json_property_mode, ref _mode);

    }
  
    #endregion

    #region FromJson - Static CIM Initializer
    /// <summary>Factory method that initializes an instance of the class from JSON</summary>
    /// <param name="json">JSON specification used to initialize an instance of the object</param>
    /// <param name="settings">Used for settings and configuration values used during JSON deserialization</param>
    /// <returns>Returns a new instance of CIMPointCloudValueFilter class that is initialized from JSON</returns>
    public static CIMPointCloudValueFilter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPointCloudValueFilter>(json, settings);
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
    public new CIMPointCloudValueFilter Clone()
    {
      return ProJsonUtils.Clone<CIMPointCloudValueFilter>(this);
    }
    #endregion
  
    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // These reads mirror Serialize in order: the value array first, then the mode as an Int32.
      _values = BinaryUtil.ReadDoubleArray(reader);
      // Casting an Int32 to an enum is never checked. A number with no matching member loads as an
      // undefined enum value instead of raising an error.
      _mode = (PointCloudValueFilterMode)reader.ReadInt32();
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteSimpleArray(_values, writer);
      // The underlying number is stored, not the name. Renumbering enum members changes how
      // existing binary data reads back.
      writer.Write(Convert.ToInt32(_mode));
    }
    #endregion
  }
}
