using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using Newtonsoft.Json.Linq;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Abstract base class for marker placements.
	/// </summary>
	public abstract class CIMMarkerPlacement : CIMObject
	{
		/// <summary>
		/// The element names double as property-changed names.
		/// </summary>
		private const string _xml_element_PrimitiveName = "PrimitiveName";
		private const string _xml_element_PlacePerPart = "PlacePerPart";

		#region private members

		private const string _json_property_primitiveName	= "primitiveName";
		private const string _json_property_placePerPart	= "placePerPart";
		#endregion
		#region xml/json
		/// <summary>
		/// The primitive name starts null and the per-part flag starts false.
		/// </summary>
		private string _primitiveName;
		private bool _placePerPart;
		#endregion
		/// <summary>
		/// Gets/sets the CIMMarkerPlacementPath anchor point primitive name.
		/// </summary>
		public string PrimitiveName
		{
			set
			{
				_primitiveName = value;
				RaisePropertyChanged(_xml_element_PrimitiveName);
			}
			get
			{
				return  _primitiveName;
			}
		}
		/// <summary>
		/// Gets/sets the place per part flag.
		/// </summary>
		public bool PlacePerPart
		{
			set
			{
				_placePerPart = value;
				RaisePropertyChanged(_xml_element_PlacePerPart);
			}
			get
			{
				return  _placePerPart;
			}
		}
		#region Methods

		/// <summary>
		/// Read xml element override.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>true if read</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_PrimitiveName)
			{
				_primitiveName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_PlacePerPart)
			{
				_placePerPart = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write xml elements override.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_PrimitiveName, _primitiveName);

			writer.WriteElement(_xml_element_PlacePerPart, _placePerPart);
		}

		/// <summary>
		/// Serialize the object to Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The default here is given as true rather than through settings, unlike the flag
			// below, whose default is false.
			jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, true);

			jObject.AddValueProperty(_json_property_placePerPart, _placePerPart, false, settings);
		}

		/// <summary>
		/// Deserialize the object from Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_primitiveName, ref _primitiveName);

			jObject.TrySetSimpleMember(_json_property_placePerPart, ref _placePerPart);
		}

		/// <summary>
		/// Deserialize the object from a BinaryReader.
		/// </summary>
		/// <param name="reader">The BinaryReader.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The name comes first as a character-count string, then the flag as a variant bool.
			// This order must match Serialize, and derived placements read their own fields after
			// these.
			_primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_placePerPart = BinaryUtil.ReadVariantBool(reader);
		}

		/// <summary>
		/// Serialize the object to a BinaryWriter.
		/// </summary>
		/// <param name="writer">The BinaryWriter.</param>
		/// <param name="writeCLSID">if set to <c>true</c> [CLSID written].</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// An abstract layer with no class id; false keeps the base from writing one.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_placePerPart, writer);
		}

		#endregion Methods
	}
}
