/*
 * Holds a voxel volume's integer ID with arrays of section planes, slice planes and variable
 * profiles, and converts them to and from XML elements, JSON properties and a binary stream. Every
 * reader and writer first calls the base class for the inherited state and then handles the local
 * fields in the order ID, Sections, Slices, VariableProfiles. In the binary form the fields carry
 * no names and are read back by position alone, so the binary reader and writer must change
 * together. Property setters replace the backing field and raise a change notification named after
 * the matching XML element.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;//JsonSerializationSettings,JsonDeserializationSettings
using ArcGIS.Core.Internal.CIM;//JsonContainer

namespace ArcGIS.Core.CIM
{
  public class CIMVoxelVolume : ArcGIS.Core.CIM.CIMObject
  {
    #region Constructor
    public CIMVoxelVolume() : base()
    {
    }
    #endregion
    /// <summary>
    /// Starts at -1, which is also the default value handed to the JSON writer for the iD property.
    /// </summary>
    private int _iD = -1;

    #region ReadWriteObject
    private const string _xml_element_ID = "ID";
    private const string _xml_element_Sections = "Sections";
    private const string _xml_element_Slices = "Slices";
    private const string _xml_element_VariableProfiles = "VariableProfiles";
    /// <summary>
    /// The base class sees each element first, so inherited element names are consumed there.
    /// Returns true once the element has been read into a field here, and false when its name
    /// matches none of the four local names.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) // loop up the inheritance chain
        return true;

      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Sections)
      {
        // The array read here replaces the field outright rather than being appended to it, so if
        // Sections appears twice only the last one read is kept.
        _sections = reader.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMVoxelPlane>();
        return true;
      }
      if (reader.Name == _xml_element_Slices)
      {
        _slices = reader.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMVoxelPlane>();
        return true;
      }
      if (reader.Name == _xml_element_VariableProfiles)
      {
        _variableProfiles = reader.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMVoxelVariableProfile>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); 

      // These element names are the same constants ReadXmlElement matches on, so an XML write
      // followed by a read restores the same four fields.
      writer.WriteElement(_xml_element_ID, _iD, false);
      writer.WriteArrayElement(_xml_element_Sections, _sections, false);
      writer.WriteArrayElement(_xml_element_Slices, _slices, false);
      writer.WriteArrayElement(_xml_element_VariableProfiles, _variableProfiles, false);
    }
    #endregion

    #region ReadWriteJson
    const string _json_property_iD = "iD";
    const string _json_property_sections = "sections";
    const string _json_property_slices = "slices";
    const string _json_property_variableProfiles = "variableProfiles";


    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Only ID is given an explicit default, -1, matching the field's initial value. The array
      // properties take no default argument.
      jObject.AddValueProperty(_json_property_iD, _iD, -1, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_sections, _sections, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_slices, _slices, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_variableProfiles, _variableProfiles, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
      jObject.TrySetCIMObjectArrayMember(_json_property_sections, ref _sections, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_slices, ref _slices, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_variableProfiles, ref _variableProfiles, settings);
    }

    /// <summary>
		/// Create an instance of this class from a JSON string and optionally specify deserialization settings
		/// </summary>
		/// <returns> A <see cref="CIMVoxelVolume"/></returns>
    static public CIMVoxelVolume FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelVolume>(json, settings);
    }

    /// <summary>
		/// Convert this object to a JSON string and optionally specify serialization settings
		/// </summary>
		/// <returns> JSON representation of this <see cref="CIMVoxelVolume"/> </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
		/// Deep clone operation for this object
		/// </summary>

		/// <returns> A deep copy of this <see cref="CIMVoxelVolume"/> </returns>
    public CIMVoxelVolume Clone()
    {
      return ProJsonUtils.Clone<CIMVoxelVolume>(this);
    }
    #endregion

    #region ReadWriteBinary
    internal static Guid CLSID { get; } = new Guid(1686565717u, 47247, 18498, 184, 254, 100, 200, 136, 36, 60, 153);

    /// <summary>
    /// Reads in the exact order Serialize writes: base fields, a 4-byte ID, then the three arrays.
    /// Reordering one side alone makes every later field read from the wrong position.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _iD = reader.ReadInt32();
      BinaryUtil.ReadCIMObjectArray<CIMVoxelPlane>(ref _sections, reader);
      BinaryUtil.ReadCIMObjectArray<CIMVoxelPlane>(ref _slices, reader);
      BinaryUtil.ReadCIMObjectArray<CIMVoxelVariableProfile>(ref _variableProfiles, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID goes out only when this call is the outermost one. The base call passes false, so
      // exactly one GUID precedes the combined base and local fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      writer.Write(_iD);
      BinaryUtil.WriteCIMObjectArray<CIMVoxelPlane>(_sections, writer);
      BinaryUtil.WriteCIMObjectArray<CIMVoxelPlane>(_slices, writer);
      BinaryUtil.WriteCIMObjectArray<CIMVoxelVariableProfile>(_variableProfiles, writer);
    }
    #endregion

    #region Properties
    public int ID
    {
      get => _iD;
      // The notification name is the XML element constant "ID", which equals the property name.
      set { _iD = value; RaisePropertyChanged(_xml_element_ID); }
    }
    private ArcGIS.Core.CIM.CIMVoxelPlane[] _sections;

    /// <summary>
    /// The setter keeps the caller's array reference and does not copy it. Later edits to that
    /// array's elements therefore change this object without raising a notification.
    /// </summary>
    public ArcGIS.Core.CIM.CIMVoxelPlane[] Sections
    {
      get => _sections;
      set { _sections = value; RaisePropertyChanged(_xml_element_Sections); }
    }
    private ArcGIS.Core.CIM.CIMVoxelPlane[] _slices;

    public ArcGIS.Core.CIM.CIMVoxelPlane[] Slices
    {
      get => _slices;
      set { _slices = value; RaisePropertyChanged(_xml_element_Slices); }
    }
    private ArcGIS.Core.CIM.CIMVoxelVariableProfile[] _variableProfiles;

    public ArcGIS.Core.CIM.CIMVoxelVariableProfile[] VariableProfiles
    {
      get => _variableProfiles;
      set { _variableProfiles = value; RaisePropertyChanged(_xml_element_VariableProfiles); }
    }
    #endregion
  }
}
