using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM voxel static section 
  /// </summary>
  public class CIMVoxelStaticSection : CIMObject
  {
		#region fields
		/// <summary>
		/// This Guid tags the type in the binary stream. Changing it means data written earlier no
		/// longer matches this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("f459403c-c423-4c06-9f03-b251b7cc46db");
		/// <summary>
		/// The ID defaults to -1 rather than 0. JSON serialization leaves the ID out when it equals
		/// -1, so this default and that one must stay in step.
		/// </summary>
		private int _iD = -1;
		private string _name;
		/// <summary>
		/// Visible defaults to true. JSON omits it when it is true and writes it only when it is
		/// false.
		/// </summary>
		private bool _visible = true;
		private bool _expanded = false;
		private string _variable;
		private CIMVoxelPlane[] _slices;
		private CIMVoxelPlane _plane;
		private string _rasterURI;
		private CIMVoxelFormat _format;
		private int _height = 0;
		private int _width = 0;
		private int _timeIndex = 0;
		private const string _xml_element_ID = "ID";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_Variable = "Variable";
		private const string _xml_element_Slices = "Slices";
		private const string _xml_element_Plane = "Plane";
		private const string _xml_element_RasterURI = "RasterURI";
		private const string _xml_element_Format = "Format";
		private const string _xml_element_Height = "Height";
		private const string _xml_element_Width = "Width";
		private const string _xml_element_TimeIndex = "TimeIndex";
		private const string _json_property_iD = "iD";
		private const string _json_property_name = "name";
		private const string _json_property_visible = "visible";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_variable = "variable";
		private const string _json_property_slices = "slices";
		private const string _json_property_plane = "plane";
		private const string _json_property_rasterURI = "rasterURI";
		private const string _json_property_format = "format";
		private const string _json_property_height = "height";
		private const string _json_property_width = "width";
		private const string _json_property_timeIndex = "timeIndex";



		#endregion fields

		#region properties
		/// <summary>
		/// Gets or sets the ID for this section
		/// </summary>
		public int ID
    {
      get => _iD;
      set
      {
        _iD = value;
        // Change notifications use the XML element name as the property name. For every property
        // these constants equal the public property names.
        RaisePropertyChanged(_xml_element_ID);
      }
    }
    /// <summary>
    /// Gets or sets the name of the static section
    /// </summary>
    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    /// <summary>
    /// Gets or sets the visibility of the section
    /// </summary>
    public bool Visible
    {
      get => _visible;
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }
    /// <summary>
    /// Gets or sets the expanded state of the section
    /// </summary>
    public bool Expanded
    {
      get => _expanded;
      set
      {
        _expanded = value;
        RaisePropertyChanged(_xml_element_Expanded);
      }
    }
    /// <summary>
    /// Gets or sets the chosen variable for the section
    /// </summary>
    public string Variable
    {
      get => _variable;
      set
      {
        _variable = value;
        RaisePropertyChanged(_xml_element_Variable);
      }
    }
    /// <summary>
    /// Gets or sets the slices of the section
    /// </summary>
    public CIMVoxelPlane[] Slices
    {
      get => _slices;
      set
      {
        _slices = value;
        RaisePropertyChanged(_xml_element_Slices);
      }
    }
    /// <summary>
    /// Gets or sets the primary plane of the section
    /// </summary>
    public CIMVoxelPlane Plane
    {
      get => _plane;
      set
      {
        _plane = value;
        RaisePropertyChanged(_xml_element_Plane);
      }
    }
    /// <summary>
    /// Gets or sets the raster URI of the section
    /// </summary>
    public string RasterURI
    {
      get => _rasterURI;
      set
      {
        _rasterURI = value;
        RaisePropertyChanged(_xml_element_RasterURI);
      }
    }
    /// <summary>
    /// Gets or sets the format of the section
    /// </summary>
    public CIMVoxelFormat Format
    {
      get => _format;
      set
      {
        _format = value;
        RaisePropertyChanged(_xml_element_Format);
      }
    }
    /// <summary>
    /// Gets or sets the height of the section
    /// </summary>
    public int Height
    {
      get => _height;
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }
    /// <summary>
    /// Gets or sets the width of the section
    /// </summary>
    public int Width
    {
      get => _width;
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }
    /// <summary>
    /// Gets or sets the selected index of the section's time dimension
    /// </summary>
    public int TimeIndex
    {
      get => _timeIndex;
      set
      {
        _timeIndex = value;
        RaisePropertyChanged(_xml_element_TimeIndex);
      }
    }
		#endregion properties

		#region Methods
		#region Serialization
		/// <summary>
		/// First the base class gets a chance to claim the element. True means this element was
		/// consumed. False means the name is unknown here, and the caller decides what to do with
		/// it. Element order in the XML does not matter on read.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Expanded)
      {
        _expanded = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Variable)
      {
        _variable = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Slices)
      {
        _slices = reader.ReadCIMArrayElement<CIMVoxelPlane>();
        return true;
      }
      if (reader.Name == _xml_element_Plane)
      {
        _plane = reader.ReadCIMElement<CIMVoxelPlane>();
        return true;
      }
      if (reader.Name == _xml_element_RasterURI)
      {
        _rasterURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Format)
      {
        _format = reader.ReadCIMElement<CIMVoxelFormat>();
        return true;
      }
      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_TimeIndex)
      {
        _timeIndex = reader.ReadBasicElement<int>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Elements are written after the base elements, in declaration order. The reader matches them
    /// by name, so the order matters only to keep output consistent.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<int>(_xml_element_ID, _iD, false);
      writer.WriteElement<string>(_xml_element_Name, _name, false);
      writer.WriteElement<bool>(_xml_element_Visible, _visible, false);
      writer.WriteElement<bool>(_xml_element_Expanded, _expanded, false);
      writer.WriteElement<string>(_xml_element_Variable, _variable, false);
      writer.WriteArrayElement<CIMVoxelPlane>(_xml_element_Slices, _slices, false);
      writer.WriteElement<CIMVoxelPlane>(_xml_element_Plane, _plane, false);
      writer.WriteElement<string>(_xml_element_RasterURI, _rasterURI, false);
      writer.WriteElement<CIMVoxelFormat>(_xml_element_Format, _format, false);
      writer.WriteElement<int>(_xml_element_Height, _height, false);
      writer.WriteElement<int>(_xml_element_Width, _width, false);
      writer.WriteElement<int>(_xml_element_TimeIndex, _timeIndex, false);
    }
    /// <summary>
    /// Each value property carries the default that lets it be left out of the JSON. Those defaults
    /// match the field initializers (-1, true, false, 0), so a property that is absent reads back
    /// as its initial value. The trailing true passed for the string members relates to how null or
    /// empty strings are written.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_iD, _iD, -1, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
      jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
      jObject.AddValueProperty(_json_property_variable, _variable, true);
      jObject.AddCIMObjectArrayProperty(_json_property_slices, _slices, settings);
      jObject.AddCIMObjectProperty(_json_property_plane, _plane, settings);
      jObject.AddValueProperty(_json_property_rasterURI, _rasterURI, true);
      jObject.AddCIMObjectProperty(_json_property_format, _format, settings);
      jObject.AddValueProperty(_json_property_height, _height, 0, settings);
      jObject.AddValueProperty(_json_property_width, _width, 0, settings);
      jObject.AddValueProperty(_json_property_timeIndex, _timeIndex, 0, settings);
    }
    /// <summary>
    /// A member that is missing from the JSON leaves its field untouched, so it keeps the
    /// initializer value. The initializers therefore have to equal the defaults used in Serialize.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<int>(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
      jObject.TrySetSimpleMember<bool>(_json_property_visible, ref _visible);
      jObject.TrySetSimpleMember<bool>(_json_property_expanded, ref _expanded);
      jObject.TrySetSimpleMember<string>(_json_property_variable, ref _variable);
      jObject.TrySetCIMObjectArrayMember<CIMVoxelPlane>(_json_property_slices, ref _slices, settings);
      jObject.TrySetCIMObjectMember<CIMVoxelPlane>(_json_property_plane, ref _plane, settings);
      jObject.TrySetSimpleMember<string>(_json_property_rasterURI, ref _rasterURI);
      jObject.TrySetCIMObjectMember<CIMVoxelFormat>(_json_property_format, ref _format, settings);
      jObject.TrySetSimpleMember<int>(_json_property_height, ref _height);
      jObject.TrySetSimpleMember<int>(_json_property_width, ref _width);
      jObject.TrySetSimpleMember<int>(_json_property_timeIndex, ref _timeIndex);
    }
    /// <summary>
    /// Creates a new instance of a <see cref="CIMVoxelStaticSection" /> from a supplied JSON string. 
    /// </summary>
    /// <param name="json">The JSON representation of a <see cref="CIMVoxelStaticSection" /> that will be used to populate the properties</param>
    /// <param name="settings">The settings used when deserializing.  If null, <see cref="JsonDeserializationSettings.Default"/> will be applied. </param> 
    /// <returns>Returns a new instance of a <see cref="CIMVoxelStaticSection" /> with properties populated based on the supplied JSON</returns>
    /// <exception cref="ArgumentException">Thrown if the supplied JSON is null, an empty string, or not a valid CIM JSON representation.</exception>
    /// <exception cref="JsonDeserializationException">Thrown if the supplied JSON cannot be successfully deserialized.</exception>
    public static CIMVoxelStaticSection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelStaticSection>(json, settings);
    }
    /// <summary>
    /// Serializes the properties of the <see cref="CIMVoxelStaticSection" /> instance into a JSON string. 
    /// </summary>
    /// <param name="settings">Settings that control aspects of the serialization. By default serialization only writes out properties that differ from default values. </param>
    /// <returns>The JSON representation of the current <see cref="CIMVoxelStaticSection" />. </returns>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    /// <summary>
    /// Creates a deep copy (or 'clone') of the current <see cref="CIMVoxelStaticSection" /> instance. 
    /// </summary>
    /// <returns>A new <see cref="CIMVoxelStaticSection"/> instance that is a deep copy of the current instance.  Any child properties will also be a copies of the original. </returns>
    public CIMVoxelStaticSection Clone()
    {
      // The copy is made through JSON rather than member by member. So anything that does not
      // survive the JSON round trip is not carried into the clone.
      return ProJsonUtils.Clone<CIMVoxelStaticSection>(this);
    }

    #endregion
		#region Binary serialization
		/// <summary>
		/// Binary reading must consume fields in exactly the order Serialize writes them, with the
		/// same types. The stream carries no field names, so one change on either side shifts every
		/// later field.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _iD = reader.ReadInt32();
      // Strings are stored with a length prefix that counts characters, not bytes. The writer must
      // use the same size type.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The value is stored in variant-bool form on both sides. The second argument is passed the
      // same way for Visible and Expanded, even though Expanded defaults to false.
      _visible = BinaryUtil.ReadVariantBool(reader, true);
      _expanded = BinaryUtil.ReadVariantBool(reader, true);
      _variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The slice array is filled through the ref parameter, not returned.
      BinaryUtil.ReadCIMObjectArray(ref _slices, reader);
			// The plane is cast with as, so an object of another type in the stream becomes null
			// instead of throwing. The same holds for Format below.
			_plane = BinaryUtil.ReadCIMObject(reader) as CIMVoxelPlane;
      _rasterURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_format = BinaryUtil.ReadCIMObject(reader) as CIMVoxelFormat;
      _height = reader.ReadInt32();
      _width = reader.ReadInt32();
      _timeIndex = reader.ReadInt32();
    }
    /// <summary>
    /// When writeCLSID is true, the class Guid is written first so a reader can tell which type
    /// follows. The base is always called with false, so only one Guid precedes the fields. Any
    /// field added here must be added at the same position in the binary Deserialize.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      writer.Write(_iD);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_visible, writer);
      BinaryUtil.WriteVariantBool(_expanded, writer);
      BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_slices, writer);
      BinaryUtil.WriteCIMObject(_plane, writer);
      BinaryUtil.WriteString(_rasterURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_format, writer);
      writer.Write(_height);
      writer.Write(_width);
      writer.Write(_timeIndex);
    }

    #endregion
    #endregion
  }
}
