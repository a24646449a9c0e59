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
  /// <summary>A point cloud splat algorithm defines the approximate renderable size of a point.</summary>
  /// <remarks><para><c>|CLSID|</c> <c>{4e656434-0dec-4438-8fcc-848020ca3664}</c></para><para><b>Instantiable Since:</b> ArcGIS Pro 3.0.0</para></remarks>
  public class CIMPointCloudSplatAlgorithm : CIMPointCloudAlgorithm
  {
    #region Class Constants
    private const string _xml_element_ScaleFactor = @"ScaleFactor";
    private const string _xml_element_MinSize = @"MinSize";

    // Serialization Constants
    private const string _json_property_scaleFactor = @"scaleFactor";
    private const string _json_property_minSize = @"minSize";

    internal static Guid CLSID { get; } = new Guid("4e656434-0dec-4438-8fcc-848020ca3664");
    #endregion

    #region Class Fields
    /// <summary>
    /// The initial values 1 and 4 are repeated as the defaults passed in the JSON Serialize below.
    /// Change both places together, so an object left at its defaults writes and reads back the
    /// same values.
    /// </summary>
    private double _scaleFactor = 1;
    private double _minSize = 4;
    #endregion

    #region CIM Property Methods

    /// <summary>Gets or sets a scale factor for the splat primitives.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 3.0.0</para></remarks>
    /// <value>A double value representing the multiplicative factor used to adjust the size of the splat graphics.</value>
    public double ScaleFactor
    {
      get
      {
        return _scaleFactor;
      }
      set
      {
        _scaleFactor = value;
        // The change notification uses the XML element constant, which is spelled the same as the
        // property name. Keep the two identical when renaming either one.
        RaisePropertyChanged(_xml_element_ScaleFactor);
      }
    }

    /// <summary>Gets or sets a minimum size for the splat primitives.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 3.0.0</para></remarks>
    /// <value>A double value representing the smallest permissable splat size. Splats with smaller calculated sizes will be clamped to the minimum size.</value>
    public double MinSize
    {
      get
      {
        return _minSize;
      }
      set
      {
        // There is no range check. Zero, negative or NaN sizes are stored exactly as given.
        _minSize = value;
        RaisePropertyChanged(_xml_element_MinSize);
      }
    }
    #endregion

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        { return true; }

      if (reader.Name == _xml_element_ScaleFactor)
      {
                // Reads assign the field directly, so loading from XML raises no PropertyChanged
                // notification.
                _scaleFactor = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;

      }
      if (reader.Name == _xml_element_MinSize)
      {
                _minSize = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;

      }
      // An element that neither this class nor its base recognises returns false, leaving its
      // handling to the caller.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ScaleFactor, _scaleFactor, false);
      XmlWriterExtensions.WriteElement<double>(writer, _xml_element_MinSize, _minSize, false);

    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_scaleFactor, _scaleFactor, 1, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_minSize, _minSize, 4, settings);

    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_scaleFactor, ref _scaleFactor);
      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_minSize, ref _minSize);

    }
  
    #endregion

    #region FromJson - Static CIM Initializer
    /// <summary>Factory method that initializes an instance of the class from JSON</summary>
    /// <param name="json">JSON specification used to initialize an instance of the object</param>
    /// <param name="settings">Used for settings and configuration values used during JSON deserialization</param>
    /// <returns>Returns a new instance of CIMPointCloudSplatAlgorithm class that is initialized from JSON</returns>
    public static CIMPointCloudSplatAlgorithm FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPointCloudSplatAlgorithm>(json, settings);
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
    public new CIMPointCloudSplatAlgorithm Clone()
    {
      // This method is declared new, not override. A call made through a base-typed reference does
      // not reach it and will not return this type.
      return ProJsonUtils.Clone<CIMPointCloudSplatAlgorithm>(this);
    }
    #endregion
  
    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary form carries no names, only order. These reads must mirror the writes in
      // Serialize exactly: ScaleFactor first, then MinSize.
      _scaleFactor = reader.ReadDouble();
      _minSize = reader.ReadDouble();
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the CLSID. The base is always told not to, so exactly one
      // GUID precedes the base and class fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      writer.Write(_scaleFactor);
      writer.Write(_minSize);
    }
    #endregion
  }
}
