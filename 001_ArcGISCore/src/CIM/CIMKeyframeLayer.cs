using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents effects that a layer will have when an animation reaches specific points on the timeline.
  /// </summary>
  public class CIMKeyframeLayer : CIMObject
  {
    #region Constants    

    private const string _xml_element_LayerURI = "LayerURI";
		private const string _xml_element_Transparency = "Transparency";
		private const string _xml_element_TransparencyTransition = "TransparencyTransition";
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_SwipeDirection = "SwipeDirection";
		private const string _xml_element_SwipePercent = "SwipePercent";
		private const string _xml_element_VerticalExaggeration = "VerticalExaggeration";
		private const string _xml_element_ZOffset = "ZOffset";
		
    private const string _json_property_layerURI = "layerURI";
		private const string _json_property_transparency = "transparency";
		private const string _json_property_transparencyTransition = "transparencyTransition";
		private const string _json_property_visible = "visible";
		private const string _json_property_swipeDirection = "swipeDirection";
		private const string _json_property_swipePercent = "swipePercent";
		private const string _json_property_verticalExaggeration = "verticalExaggeration";
		private const string _json_property_zOffset = "zOffset";

    #endregion

    #region Members
    private string _layerURI;
		private double _transparency;
		private SwipeDirection _swipeDirection;
		private double _swipePercent;
		private double _zOffset;

    #endregion

    #region Ctor/static ctor

    /// <summary>
    /// The URI of the layer this applies to.
    /// </summary>
    public string LayerURI
    {
      get { return _layerURI; }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    /// <summary>
    /// The transparency to apply to the layer.
    /// </summary>
    public double Transparency
    {
      get { return _transparency; }
      set
      {
        _transparency = value;
        RaisePropertyChanged(_xml_element_Transparency);
      }
    }

    /// <summary>
    /// The transition to use for the transparency of a layer.
    /// </summary>
    public AnimationTransition TransparencyTransition
    {
      get { return _transparencyTransition; }
      set
      {
        _transparencyTransition = value;
        RaisePropertyChanged(_xml_element_TransparencyTransition);
      }
    }

		/// <summary>
    /// Indicates the visibility state of the layer.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

		/// <summary>
    /// The <see cref="ArcGIS.Core.CIM.SwipeDirection"/> direction for the swipe.
    /// </summary>
    public SwipeDirection SwipeDirection
    {
      get { return _swipeDirection; }
      set
      {
        _swipeDirection = value;
        RaisePropertyChanged(_xml_element_SwipeDirection);
      }
    }

		/// <summary>
    /// The swipe percentage of the layer reveal. Percentage is 0.0 to 1.0.
    /// </summary>
    public double SwipePercent
    {
      get { return _swipePercent; }
      set
      {
        _swipePercent = value;
        RaisePropertyChanged(_xml_element_SwipePercent);
      }
    }

		/// <summary>
    /// The scale factor applied to the Z-Values of a 3D layer. The default is 1.0.
    /// </summary>
    public double VerticalExaggeration
    {
      get { return _verticalExaggeration; }
      set
      {
        _verticalExaggeration = value;
        RaisePropertyChanged(_xml_element_VerticalExaggeration);
      }
    }

		/// <summary>
    /// The Z offset applied to a 3D layer, it is applied after the vertical exaggeration.
    /// </summary>
    public double ZOffset
    {
      get { return _zOffset; }
      set
      {
        _zOffset = value;
        RaisePropertyChanged(_xml_element_ZOffset);
      }
    }
    #endregion
    #region XML Serialization/deserialization

    /// <summary>
    /// Reads the object from XML.
    /// </summary>
    [SuppressMessage("Style", "IDE0011:Add braces", Justification = "<Pending>")]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element. Returning true ends handling for
      // that element, and false means the element is not one this class knows.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }

			if (reader.Name == _xml_element_Transparency)
      {
        _transparency = reader.ReadBasicElement<double>();
        return true;
      }

			if (reader.Name == _xml_element_TransparencyTransition)
      {
        _transparencyTransition = reader.ReadBasicElement<AnimationTransition>();
        return true;
      }

			if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }

			if (reader.Name == _xml_element_SwipeDirection)
      {
        _swipeDirection = reader.ReadBasicElement<SwipeDirection>();
        return true;
      }

			if (reader.Name == _xml_element_SwipePercent)
      {
        _swipePercent = reader.ReadBasicElement<double>();
        return true;
      }

			if (reader.Name == _xml_element_VerticalExaggeration)
      {
        _verticalExaggeration = reader.ReadBasicElement<double>();
        return true;
      }

			if (reader.Name == _xml_element_ZOffset)
      {
        _zOffset = reader.ReadBasicElement<double>();
        return true;
      }

      // not handled..
      return false;
    }

    /// <summary>
    /// Writes the object to XML.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base elements are written first. Reading is matched by element name, not by position.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_LayerURI, _layerURI);
			
			writer.WriteElement(_xml_element_Transparency, _transparency);
			
			writer.WriteElement(_xml_element_TransparencyTransition, _transparencyTransition);
			
			writer.WriteElement(_xml_element_Visible, _visible);
			
			writer.WriteElement(_xml_element_SwipeDirection, _swipeDirection);
			
			writer.WriteElement(_xml_element_SwipePercent, _swipePercent);
			
			writer.WriteElement(_xml_element_VerticalExaggeration, _verticalExaggeration);
			
			writer.WriteElement(_xml_element_ZOffset, _zOffset);
			
    }

    #endregion

    #region JSON Serialization/deserialization

    /// <summary>
    /// Writes out the object to JSON.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Unlike the other values, this one takes no settings argument.
      jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
			// The 0.0, true, 0.0 and 0.0 defaults for transparency, visible, swipePercent and
			// zOffset agree with the field defaults: unset doubles are 0.0 and _visible starts at
			// true.
			jObject.AddValueProperty(_json_property_transparency, _transparency, 0.0, settings);
			// Enums are stored by member name, not by number, and TrySetEnumMember reads them back
			// by name. Renaming an enum member therefore breaks existing JSON.
			jObject[_json_property_transparencyTransition] = _transparencyTransition.ToString();
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
			jObject[_json_property_swipeDirection] = _swipeDirection.ToString();
			jObject.AddValueProperty(_json_property_swipePercent, _swipePercent, 0.0, settings);
			// The default passed here is 1.0, not 0.0, so that it matches the field initializer.
			// If the two ever differ, a value equal to the default may be left out by
			// AddValueProperty and then read back as the initializer's value instead.
			jObject.AddValueProperty(_json_property_verticalExaggeration, _verticalExaggeration, 1.0, settings);
			jObject.AddValueProperty(_json_property_zOffset, _zOffset, 0.0, settings);
			
    }

    /// <summary>
    /// Reads the object from JSON.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A property missing from the JSON leaves the field at its current value, which for a new
      // instance is its initializer or the CLR default.
      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
			jObject.TrySetSimpleMember(_json_property_transparency, ref _transparency);
			jObject.TrySetEnumMember(_json_property_transparencyTransition, ref _transparencyTransition);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
			jObject.TrySetEnumMember(_json_property_swipeDirection, ref _swipeDirection);
			jObject.TrySetSimpleMember(_json_property_swipePercent, ref _swipePercent);
			jObject.TrySetSimpleMember(_json_property_verticalExaggeration, ref _verticalExaggeration);
			jObject.TrySetSimpleMember(_json_property_zOffset, ref _zOffset);
			
    }


    /// <summary>
    /// Creates a new <see cref="CIMKeyframeLayer"/> object from a JSON string.
    /// </summary>
    /// <param name="json">A JSON string corresponding to a <see cref="CIMKeyframeLayer"/> object.</param>
    /// <param name="settings">(Optional) Allows for custom JSON deserialization.</param>        
    public static CIMKeyframeLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKeyframeLayer>(json, settings);
    }


    /// <summary>
    /// Returns a JSON string representation of this object.
    /// </summary>
    /// <param name="settings">(Optional) Allows for custom JSON serialization.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone
    /// <summary>
    /// Create a deep clone of this object.
    /// </summary>
    /// <returns>Cloned instance of a <see cref="CIMKeyframeLayer"/></returns>
    public CIMKeyframeLayer Clone()
    {
      // The clone is made by a JSON round trip. Any field left out of Serialize or
      // Deserialize(JObject) is lost in the copy.
      return ProJsonUtils.Clone<CIMKeyframeLayer>(this);
    }

    #endregion

    #region Binary Serialization/deserialization

    /// <summary>
    /// Reads a <see cref="CIMKeyframeLayer"/> object from a BinaryStream
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // This reads the fields in the same sequence Serialize(BinaryWriter) writes them. The CLSID
      // is not read here, so whoever picks the type from the stream must already have consumed it.
      base.Deserialize(reader);
      _layerURI = BinaryUtil.ReadString(reader);
			_transparency = reader.ReadDouble();
			// Enums travel as their Int32 value. Renumbering an AnimationTransition or
			// SwipeDirection member changes what older binary data decodes to, and an unknown
			// number is cast without any check.
			_transparencyTransition = (AnimationTransition)reader.ReadInt32();
			_visible = BinaryUtil.ReadVariantBool(reader);
			_swipeDirection = (SwipeDirection)reader.ReadInt32();
			_swipePercent = reader.ReadDouble();
			_verticalExaggeration = reader.ReadDouble();
			_zOffset = reader.ReadDouble();
			
    }

    /// <summary>
    /// Writes a <see cref="CIMKeyframeLayer"/> object to a BinaryStream
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Fields must be written in exactly the order Deserialize(BinaryReader) reads them, since
      // the stream carries no names. Any added, removed or reordered field has to change both
      // methods together or every later value is misread.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The base writes its part without a CLSID. The type GUID is written once here, for the most
      // derived class, and only when the caller asks for it.
      base.Serialize(writer, writeCLSID: false);
      BinaryUtil.WriteString(_layerURI, writer);
			writer.Write(_transparency);
			writer.Write(Convert.ToInt32(_transparencyTransition));
			BinaryUtil.WriteVariantBool(_visible, writer);
			writer.Write(Convert.ToInt32(_swipeDirection));
			writer.Write(_swipePercent);
			writer.Write(_verticalExaggeration);
			writer.Write(_zOffset);
			
    }
    #endregion
		/// <summary>
		/// These initializers give the defaults kept when an XML element or JSON property is
		/// absent, because the readers only assign the fields they find. In JSON, Visible true and
		/// VerticalExaggeration 1.0 also match the default values handed to AddValueProperty in
		/// Serialize.
		/// </summary>
		private AnimationTransition _transparencyTransition = AnimationTransition.Linear;
		private bool _visible = true;
		private double _verticalExaggeration = 1.0;

		/// <summary>
		/// Creates a new <see cref="CIMKeyframeLayer"/> object.
		/// </summary>
		public CIMKeyframeLayer()
		{
		}

		/// <summary>
		/// This GUID identifies the type in the binary stream. Changing it makes existing binary
		/// data no longer map to this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("C2BBE884-2F88-475C-B362-AE18B2B2E433");
		}

	/// <summary>
	/// Holds range filtering for an animation keyframe: the range and its relation, the transitions
	/// at its minimum and maximum, whether it excludes, and the per-layer range extents with the
	/// transition shared by all of them.
	/// </summary>
	public class CIMKeyframeRange : CIMObject
	{
		#region Constants
		
		private const string _xml_element_Range = "Range";
		private const string _xml_element_RangeRelation = "RangeRelation";
		private const string _xml_element_MinTransition = "MinTransition";
		private const string _xml_element_MaxTransition = "MaxTransition";
		private const string _xml_element_IsExclusion = "IsExclusion";
		private const string _xml_element_LayerRangeExtents = "LayerRangeExtents";
		private const string _xml_element_LayerRangeTransition = "LayerRangeTransition";
		private const string _xml_element_ActiveRangeLayer = "ActiveRangeLayer";
		private const string _xml_element_ActiveRangeName = "ActiveRangeName";
		
		private const string _json_property_range = "range";
		private const string _json_property_rangeRelation = "rangeRelation";
		private const string _json_property_minTransition = "minTransition";
		private const string _json_property_maxTransition = "maxTransition";
		private const string _json_property_isExclusion = "isExclusion";
		private const string _json_property_layerRangeExtents = "layerRangeExtents";
		private const string _json_property_layerRangeTransition = "layerRangeTransition";
		private const string _json_property_activeRangeLayer = "activeRangeLayer";
		private const string _json_property_activeRangeName = "activeRangeName";

		#endregion
		#region Members
		private CIMRange _range;
		private RangeRelation _rangeRelation;
		private bool _isExclusion;
		private CIMLayerRange[] _layerRangeExtents;
		private string _activeRangeLayer;
		private string _activeRangeName;

		#endregion
		#region Ctor/static ctor
		
		/// <summary>
		/// The <see cref="ArcGIS.Core.CIM.CIMRange"/> determining the animation effects.
		/// </summary>
		public CIMRange Range
		{
			get { return _range; }
			set
			{
				_range = value;
				RaisePropertyChanged(_xml_element_Range);
			}
		}

		/// <summary>
		/// Relation applied to the range of values of the range object
		/// </summary>
		public RangeRelation RangeRelation
		{
			get { return _rangeRelation; }
			set
			{
				_rangeRelation = value;
				RaisePropertyChanged(_xml_element_RangeRelation);
			}
		}

		/// <summary>
		/// The transition value of the minimum value of the range.
		/// </summary>
		public AnimationTransition MinTransition
		{
			get { return _minTransition; }
			set
			{
				_minTransition = value;
				RaisePropertyChanged(_xml_element_MinTransition);
			}
		}

		/// <summary>
		/// The transition value of the maximum value of the range.
		/// </summary>
		public AnimationTransition MaxTransition
		{
			get { return _maxTransition; }
			set
			{
				_maxTransition = value;
				RaisePropertyChanged(_xml_element_MaxTransition);
			}
		}

		/// <summary>
		/// Indicates if the range should be defined within or outside of the values defined byt the RangeRelation property.
		/// </summary>
		public bool IsExclusion
		{
			get { return _isExclusion; }
			set
			{
				_isExclusion = value;
				RaisePropertyChanged(_xml_element_IsExclusion);
			}
		}

		/// <summary>
		/// <see cref="ArcGIS.Core.CIM.CIMLayerRange"/> collection at the keyframe.
		/// </summary>
		public CIMLayerRange[] LayerRangeExtents
		{
			get { return _layerRangeExtents; }
			set
			{
				_layerRangeExtents = value;
				RaisePropertyChanged(_xml_element_LayerRangeExtents);
			}
		}

		/// <summary>
		/// Applies to all the layer ranges. The default is <see cref="ArcGIS.Core.CIM.AnimationTransition.Stepped"/>.
		/// </summary>
		public AnimationTransition LayerRangeTransition
		{
			get { return _layerRangeTransition; }
			set
			{
				_layerRangeTransition = value;
				RaisePropertyChanged(_xml_element_LayerRangeTransition);
			}
		}

		/// <summary>
		/// The layer name that specifies the min and max of the keyframe range.
		/// </summary>
		public string ActiveRangeLayer
		{
			get { return _activeRangeLayer; }
			set
			{
				_activeRangeLayer = value;
				RaisePropertyChanged(_xml_element_ActiveRangeLayer);
			}
		}

		/// <summary>
		/// The name of the range legend that minimum and maximum range is used at the keyframe applied to all other layer ranges.
		/// </summary>
		public string ActiveRangeName
		{
			get { return _activeRangeName; }
			set
			{
				_activeRangeName = value;
				RaisePropertyChanged(_xml_element_ActiveRangeName);
			}
		}
		#endregion
		#region XML Serialization/deserialization

		/// <summary>
		/// Reads the object from XML.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Range)
			{
				_range = reader.ReadCIMElement<CIMRange>();
				return true;
			}
			if (reader.Name == _xml_element_RangeRelation)
			{
				_rangeRelation = reader.ReadBasicElement<RangeRelation>();
				return true;
			}
			if (reader.Name == _xml_element_MinTransition)
			{
				_minTransition = reader.ReadBasicElement<AnimationTransition>();
				return true;
			}
			if (reader.Name == _xml_element_MaxTransition)
			{
				_maxTransition = reader.ReadBasicElement<AnimationTransition>();
				return true;
			}
			if (reader.Name == _xml_element_IsExclusion)
			{
				_isExclusion = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_LayerRangeExtents)
			{
				_layerRangeExtents = reader.ReadCIMArrayElement<CIMLayerRange>();
				return true;
			}
			if (reader.Name == _xml_element_LayerRangeTransition)
			{
				_layerRangeTransition = reader.ReadBasicElement<AnimationTransition>();
				return true;
			}
			if (reader.Name == _xml_element_ActiveRangeLayer)
			{
				_activeRangeLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ActiveRangeName)
			{
				_activeRangeName = reader.ReadBasicElement<string>();
				return true;
			}
			// not handled..
			return false;
		}

		/// <summary>
		/// Writes the object to XML.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Range, _range);
			writer.WriteElement(_xml_element_RangeRelation, _rangeRelation);
			writer.WriteElement(_xml_element_MinTransition, _minTransition);
			writer.WriteElement(_xml_element_MaxTransition, _maxTransition);
			writer.WriteElement(_xml_element_IsExclusion, _isExclusion);
			writer.WriteArrayElement(_xml_element_LayerRangeExtents, _layerRangeExtents);
			writer.WriteElement(_xml_element_LayerRangeTransition, _layerRangeTransition);
			writer.WriteElement(_xml_element_ActiveRangeLayer, _activeRangeLayer);
			writer.WriteElement(_xml_element_ActiveRangeName, _activeRangeName);
		}

		#endregion

		#region JSON Serialization/deserialization

		/// <summary>
		/// Writes out the object to JSON.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_range, _range, settings);
			// RangeRelation and the three transitions are written by enum name, so renaming a
			// member breaks JSON that has already been stored.
			jObject[_json_property_rangeRelation] = _rangeRelation.ToString();
			jObject[_json_property_minTransition] = _minTransition.ToString();
			jObject[_json_property_maxTransition] = _maxTransition.ToString();
			// IsExclusion is passed false as its default, which matches the bool field's default
			// value.
			jObject.AddValueProperty(_json_property_isExclusion, _isExclusion, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_layerRangeExtents, _layerRangeExtents, settings);
			jObject[_json_property_layerRangeTransition] = _layerRangeTransition.ToString();
			jObject.AddValueProperty(_json_property_activeRangeLayer, _activeRangeLayer, true);
			jObject.AddValueProperty(_json_property_activeRangeName, _activeRangeName, true);
		}

		/// <summary>
		/// Reads the object from JSON.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_range, ref _range, settings);
			jObject.TrySetEnumMember(_json_property_rangeRelation, ref _rangeRelation);
			jObject.TrySetEnumMember(_json_property_minTransition, ref _minTransition);
			jObject.TrySetEnumMember(_json_property_maxTransition, ref _maxTransition);
			jObject.TrySetSimpleMember(_json_property_isExclusion, ref _isExclusion);
			jObject.TrySetCIMObjectArrayMember(_json_property_layerRangeExtents, ref _layerRangeExtents, settings);
			jObject.TrySetEnumMember(_json_property_layerRangeTransition, ref _layerRangeTransition);
			jObject.TrySetSimpleMember(_json_property_activeRangeLayer, ref _activeRangeLayer);
			jObject.TrySetSimpleMember(_json_property_activeRangeName, ref _activeRangeName);
		}


		/// <summary>
		/// Creates a new <see cref="CIMKeyframeRange"/> object from a JSON string.
		/// </summary>
		/// <param name="json">A JSON string corresponding to a <see cref="CIMKeyframeRange"/> object.</param>
		/// <param name="settings">(Optional) Allows for custom JSON deserialization.</param>        
		public static CIMKeyframeRange FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKeyframeRange>(json, settings);
		}


		/// <summary>
		/// Returns a JSON string representation of this object.
		/// </summary>
		/// <param name="settings">(Optional) Allows for custom JSON serialization.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone
		/// <summary>
		/// Create a deep clone of this object.
		/// </summary>
		/// <returns>Cloned instance of a <see cref="CIMKeyframeRange"/></returns>
		public CIMKeyframeRange Clone()
		{
			// The deep copy relies on the JSON round trip, so nested range objects are copied only
			// as far as their own JSON serialization reaches.
			return ProJsonUtils.Clone<CIMKeyframeRange>(this);
		}

		#endregion

		#region Binary Serialization/deserialization

		/// <summary>
		/// Reads a <see cref="CIMKeyframeRange"/> object from a BinaryStream
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// If the object read back is not a CIMRange, the "as" cast leaves _range null instead
			// of throwing.
			_range = BinaryUtil.ReadCIMObject(reader) as CIMRange;
			_rangeRelation = (RangeRelation)reader.ReadInt32();
			_minTransition = (AnimationTransition)reader.ReadInt32();
			_maxTransition = (AnimationTransition)reader.ReadInt32();
			_isExclusion = BinaryUtil.ReadVariantBool(reader);
			// The array is filled through a ref parameter rather than by assignment, so what
			// _layerRangeExtents holds afterward depends entirely on
			// BinaryUtil.ReadCIMObjectArray.
			BinaryUtil.ReadCIMObjectArray(ref _layerRangeExtents, reader);
			_layerRangeTransition = (AnimationTransition)reader.ReadInt32();
			_activeRangeLayer = BinaryUtil.ReadString(reader);
			_activeRangeName = BinaryUtil.ReadString(reader);
		}

		/// <summary>
		/// Writes a <see cref="CIMKeyframeRange"/> object to a BinaryStream
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, writeCLSID: false);
			// The write order must match Deserialize(BinaryReader) field for field. The range and
			// the layer-range array are written through BinaryUtil, which handles the nested
			// objects.
			BinaryUtil.WriteCIMObject(_range, writer);
			writer.Write(Convert.ToInt32(_rangeRelation));
			writer.Write(Convert.ToInt32(_minTransition));
			writer.Write(Convert.ToInt32(_maxTransition));
			BinaryUtil.WriteVariantBool(_isExclusion, writer);
			BinaryUtil.WriteCIMObjectArray(_layerRangeExtents, writer);
			writer.Write(Convert.ToInt32(_layerRangeTransition));
			BinaryUtil.WriteString(_activeRangeLayer, writer);
			BinaryUtil.WriteString(_activeRangeName, writer);
		}
		#endregion

		/// <summary>
		/// Range transitions default to Stepped, unlike the layer transparency transition, which
		/// defaults to Linear. This default is what a reader keeps when the element or property is
		/// missing.
		/// </summary>
		private AnimationTransition _minTransition = AnimationTransition.Stepped;
		private AnimationTransition _maxTransition = AnimationTransition.Stepped;
		private AnimationTransition _layerRangeTransition = AnimationTransition.Stepped;

		/// <summary>
		/// Creates a new <see cref="CIMKeyframeRange"/> object.
		/// </summary>
		public CIMKeyframeRange()
		{
		}

		/// <summary>
		/// This is the type identifier written ahead of the binary data, and it must stay unique
		/// and unchanged for stored data to load.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("CF1F795F-4AF5-44DF-9329-8704D00AB6B1");
	}
}
