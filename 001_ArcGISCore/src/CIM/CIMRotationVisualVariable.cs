/*
 * Holds rotation settings for a visual variable and moves them through XML, JSON and binary forms.
 * The settings are one info object each for X, Y and Z, a Z rotation type and a normal-to-surface
 * flag. Each reader and writer lets the base class handle its own data first, then handles these
 * five values. For each format, the reader must take the values in the same order its writer puts
 * them down. Setters raise change notification under the XML element names.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using System.ComponentModel.DataAnnotations;

using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Rotation Visual Variable .
	/// </summary>
	public  class CIMRotationVisualVariable : CIMVisualVariable
	{
		private const string _xml_element_VisualVariableInfoX = "VisualVariableInfoX";
		private const string _xml_element_VisualVariableInfoY = "VisualVariableInfoY";
		private const string _xml_element_VisualVariableInfoZ = "VisualVariableInfoZ";
		private const string _xml_element_RotationTypeZ = "RotationTypeZ";
		private const string _xml_element_NormalToSurface = "NormalToSurface";
		private const string _json_property_visualVariableInfoX = "visualVariableInfoX";
		private const string _json_property_visualVariableInfoY = "visualVariableInfoY";
		private const string _json_property_visualVariableInfoZ = "visualVariableInfoZ";
		private const string _json_property_rotationTypeZ = "rotationTypeZ";
		private const string _json_property_normalToSurface = "normalToSurface";
		private CIMVisualVariableInfo _visualVariableInfoX = null;
		private CIMVisualVariableInfo _visualVariableInfoY = null;
		private CIMVisualVariableInfo _visualVariableInfoZ = null;
		/// <summary>
		/// This default holds until a setter or one of the readers replaces it; JSON stores the
		/// value as its name string and binary stores it as an integer.
		/// </summary>
		private SymbolRotationType _rotationTypeZ = SymbolRotationType.Arithmetic;
		/// <summary>
		/// False is also the default passed when writing JSON, so keep the two in step if this
		/// initializer changes.
		/// </summary>
		private bool _normalToSurface = false;
		/// <summary>
		/// X rotation data
		/// </summary>
		public CIMVisualVariableInfo VisualVariableInfoX
		{
			get
			{
				return _visualVariableInfoX;
			}
			set
			{
				_visualVariableInfoX = value;
				// Change notification uses the XML element name, not the camel-case JSON name, so
				// listeners compare against names like VisualVariableInfoX.
				RaisePropertyChanged(_xml_element_VisualVariableInfoX);
			}
		}

		/// <summary>
		/// Y rotation data
		/// </summary>
		public CIMVisualVariableInfo VisualVariableInfoY
		{
			get
			{
				return _visualVariableInfoY;
			}
			set
			{
				_visualVariableInfoY = value;
				RaisePropertyChanged(_xml_element_VisualVariableInfoY);
			}
		}

		/// <summary>
		/// Z rotation data
		/// </summary>
		public CIMVisualVariableInfo VisualVariableInfoZ
		{
			get
			{
				return _visualVariableInfoZ;
			}
			set
			{
				_visualVariableInfoZ = value;
				RaisePropertyChanged(_xml_element_VisualVariableInfoZ);
			}
		}

		/// <summary>
		/// Z rotation type
		/// </summary>
		public SymbolRotationType RotationTypeZ
		{
			get
			{
				return _rotationTypeZ;
			}
			set
			{
				_rotationTypeZ = value;
				RaisePropertyChanged(_xml_element_RotationTypeZ);
			}
		}


		/// <summary>
		/// Normal to Surface
		/// </summary>
		public bool NormalToSurface
		{
			get
			{
				return _normalToSurface;
			}
			set
			{
				_normalToSurface = value;
				RaisePropertyChanged(_xml_element_NormalToSurface);
			}
		}


		/// <summary>
		/// Returns true once the base class or one of the branches below has consumed the element;
		/// false means its name matched none of them and the caller must deal with it. The base
		/// runs first, so a base element with one of these names would never reach the checks
		/// below.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_VisualVariableInfoX)
			{
				_visualVariableInfoX = reader.ReadCIMElement<CIMVisualVariableInfo>();
				return true;
			}

			if (reader.Name == _xml_element_VisualVariableInfoY)
			{
				_visualVariableInfoY = reader.ReadCIMElement<CIMVisualVariableInfo>();
				return true;
			}

			if (reader.Name == _xml_element_VisualVariableInfoZ)
			{
				_visualVariableInfoZ = reader.ReadCIMElement<CIMVisualVariableInfo>();
				return true;
			}

			if (reader.Name == _xml_element_RotationTypeZ)
			{
				_rotationTypeZ = reader.ReadBasicElement<SymbolRotationType>();
				return true;
			}

			if (reader.Name == _xml_element_NormalToSurface)
			{
				_normalToSurface = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then these five in a fixed order that the reader
			// does not depend on, since it matches by name.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_VisualVariableInfoX, _visualVariableInfoX, false);
			writer.WriteElement(_xml_element_VisualVariableInfoY, _visualVariableInfoY, false);
			writer.WriteElement(_xml_element_VisualVariableInfoZ, _visualVariableInfoZ, false);
			writer.WriteElement(_xml_element_RotationTypeZ, _rotationTypeZ, false);
			writer.WriteElement(_xml_element_NormalToSurface, _normalToSurface, false);

		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Object members go through AddCIMObjectProperty, while the rotation type below is set
			// unconditionally on every call.
			jObject.AddCIMObjectProperty(_json_property_visualVariableInfoX, _visualVariableInfoX, settings);
			jObject.AddCIMObjectProperty(_json_property_visualVariableInfoY, _visualVariableInfoY, settings);
			jObject.AddCIMObjectProperty(_json_property_visualVariableInfoZ, _visualVariableInfoZ, settings);
			// The enum is stored by name, so Arithmetic becomes the string "Arithmetic", which
			// TrySetEnumMember reads back in Deserialize.
			jObject[_json_property_rotationTypeZ] = _rotationTypeZ.ToString();
			jObject.AddValueProperty(_json_property_normalToSurface, _normalToSurface, false, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Reads back the same five keys that the JSON Serialize writes, after the base class
			// has read its own.
			jObject.TrySetCIMObjectMember(_json_property_visualVariableInfoX, ref _visualVariableInfoX, settings);
			jObject.TrySetCIMObjectMember(_json_property_visualVariableInfoY, ref _visualVariableInfoY, settings);
			jObject.TrySetCIMObjectMember(_json_property_visualVariableInfoZ, ref _visualVariableInfoZ, settings);
			jObject.TrySetEnumMember(_json_property_rotationTypeZ, ref _rotationTypeZ);
			jObject.TrySetSimpleMember(_json_property_normalToSurface, ref _normalToSurface);

		}

		/// <summary>
		/// Convert a Json string into a CIMRotationVisualVariable
		/// </summary>
		public new static CIMRotationVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The new modifier hides the base FromJson so callers get this derived type directly.
			return JsonUtils.FromJson<CIMRotationVisualVariable>(json, settings);
		}

		/// <summary>
		/// Serialize this CIMRotationVisualVariable to Json
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a new CIMRotationVisualVariable as a copy of this one
		/// </summary>
		public CIMRotationVisualVariable Clone()
		{
			return ProJsonUtils.Clone<CIMRotationVisualVariable>(this);
		}
		
		
		#region Internal Methods

        /// <summary>
        /// Identifies this class in binary streams; Serialize writes it ahead of the fields when
        /// asked to.
        /// </summary>
        internal static readonly Guid CLSID = new Guid( 3032906069, 27788, 18512, 159, 207, 139, 18, 160, 106, 106, 151); // B4C67955-6C8C-4850-9FCF-8B12A06A6A97
		
		internal override void Deserialize(BinaryReader reader)
		{
			// Field order here must match Serialize exactly: base data, the three info objects,
			// the rotation type as a 32-bit integer, then the variant boolean. Reading in any
			// other order would misalign every later value in the stream.
			base.Deserialize(reader);
			  // The as cast gives null when the object read is of another type, instead of
			  // throwing.
			  _visualVariableInfoX = BinaryUtil.ReadCIMObject(reader) as CIMVisualVariableInfo;			  
			  _visualVariableInfoY = BinaryUtil.ReadCIMObject(reader) as CIMVisualVariableInfo;			  
			  _visualVariableInfoZ = BinaryUtil.ReadCIMObject(reader) as CIMVisualVariableInfo;			  
			  _rotationTypeZ = (SymbolRotationType) reader.ReadInt32();
			  _normalToSurface = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the class ID; the base is called with false, so one
			// ID precedes the combined base and derived fields.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_visualVariableInfoX, writer);
			BinaryUtil.WriteCIMObject(_visualVariableInfoY, writer);
			BinaryUtil.WriteCIMObject(_visualVariableInfoZ, writer);
			// Written as the enum's underlying integer, which Deserialize casts straight back to
			// SymbolRotationType.
			writer.Write((int) _rotationTypeZ);
			BinaryUtil.WriteVariantBool(_normalToSurface, writer);
		}
		#endregion

	}
}
