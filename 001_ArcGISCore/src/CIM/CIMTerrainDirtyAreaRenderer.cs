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
  /// <summary>The TIN dirty area renderer supports rendering data from a TIN point layer's dirty area. This will allow a TIN to display tiles in a 3D view under quick edit to the background elevation.</summary>
  /// <remarks><para><c>|CLSID|</c> <c>{0645d4fe-a1ba-41dc-8ca9-bed45594b2b3}</c></para><para><b>Instantiable Since:</b> ArcGIS Pro 2.3.0</para></remarks>
  public class CIMTerrainDirtyAreaRenderer : CIMTinSimpleRenderer
  {
    #region Class Constants
    /// <summary>
    /// This class has no fields of its own. In the binary form, its CLSID is the only thing it adds
    /// to the base renderer's data.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("0645d4fe-a1ba-41dc-8ca9-bed45594b2b3");
    #endregion

    #region CIM Property Methods

    #endregion

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        { return true; }

      // There are no elements of its own, so anything the base does not claim returns false.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);
    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The JSON content is exactly the base renderer's. Overriding only keeps the call chain in
      // place for this type.
      base.Serialize(jObject, settings);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
  
    #endregion

    #region FromJson - Static CIM Initializer
    /// <summary>Factory method that initializes an instance of the class from JSON</summary>
    /// <param name="json">JSON specification used to initialize an instance of the object</param>
    /// <param name="settings">Used for settings and configuration values used during JSON deserialization</param>
    /// <returns>Returns a new instance of CIMTerrainDirtyAreaRenderer class that is initialized from JSON</returns>
    public static new CIMTerrainDirtyAreaRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTerrainDirtyAreaRenderer>(json, settings);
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
    public new CIMTerrainDirtyAreaRenderer Clone()
    {
      return ProJsonUtils.Clone<CIMTerrainDirtyAreaRenderer>(this);
    }
    #endregion
  
    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      // After the GUID, the binary layout is the base's unchanged, so reading simply hands off to
      // the base.
      base.Deserialize(reader);
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // This class's GUID is written here, before the base runs. The base is passed false, so this
      // GUID is the only one written.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

    }
    #endregion
  }
}
