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
  /// <summary>The unique value renderer allows you to color and symbolize the points in a point cloud based on their distinct values, for example, you could color points with the Classification value using the unique value renderer. The CIMColorUniqueValue <a href="#Classes">Classes</a> property marks the entry in the renderer table for which each value corresponds.</summary>
  /// <remarks><para><c>|CLSID|</c> <c>{657e6f86-9b10-4048-80b4-af9f73f991f5}</c></para><para><b>Instantiable Since:</b> ArcGIS Pro 4.0.0</para></remarks>
  public class CIMPointCloudUniqueValueRenderer : CIMPointCloudRenderer
  {
    #region Class Constants
    private const string _xml_element_Classes = @"Classes";

    // Serialization Constants
    private const string _json_property_classes = @"classes";

    internal static Guid CLSID { get; } = new Guid("657e6f86-9b10-4048-80b4-af9f73f991f5");
    #endregion

    #region Class Fields
    /// <summary>
    /// This field is null until it is set or read, so code using Classes must allow for a null
    /// array.
    /// </summary>
    private CIMColorUniqueValue[] _classes;
    #endregion

    #region CIM Property Methods

    /// <summary>Gets or sets the unique value classes.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 4.0.0</para></remarks>
    /// <value>An array of <see cref="ArcGIS.Core.CIM.CIMColorUniqueValue">CIMColorUniqueValue</see> containing the color symbol and value to use for each renderer class.</value>
    public CIMColorUniqueValue[] Classes
    {
      get
      {
        return _classes;
      }
      set
      {
        // The setter keeps the caller's array itself. Later changes to its elements raise no
        // notification. No check is made for duplicate or overlapping values among the classes.
        _classes = value;
        RaisePropertyChanged(_xml_element_Classes);
      }
    }
    #endregion

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        { return true; }

      if (reader.Name == _xml_element_Classes)
      {
        // The field is assigned directly while reading, so loading raises no PropertyChanged.
        _classes = XmlReaderExtensions.ReadCIMArrayElement<CIMColorUniqueValue>(reader);
        return true;

      }
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteArrayElement<CIMColorUniqueValue>(writer, _xml_element_Classes, _classes, false);

    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_classes, _classes, settings);

    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetCIMObjectArrayMember<CIMColorUniqueValue>(jObject, _json_property_classes, ref _classes, settings);

    }
  
    #endregion

    #region FromJson - Static CIM Initializer
    /// <summary>Factory method that initializes an instance of the class from JSON</summary>
    /// <param name="json">JSON specification used to initialize an instance of the object</param>
    /// <param name="settings">Used for settings and configuration values used during JSON deserialization</param>
    /// <returns>Returns a new instance of CIMPointCloudUniqueValueRenderer class that is initialized from JSON</returns>
    public static new CIMPointCloudUniqueValueRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPointCloudUniqueValueRenderer>(json, settings);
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
    public new CIMPointCloudUniqueValueRenderer Clone()
    {
      // This is declared new, not override. Through a base-typed reference the base Clone runs
      // instead.
      return ProJsonUtils.Clone<CIMPointCloudUniqueValueRenderer>(this);
    }
    #endregion
  
    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The array is the only data after the base fields. It is filled through ref, mirroring the
      // single WriteCIMObjectArray in Serialize.
      BinaryUtil.ReadCIMObjectArray(ref _classes, reader);
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. The base is passed false, so exactly one GUID
      // precedes the data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteCIMObjectArray(_classes, writer);
    }
    #endregion
  }
}
