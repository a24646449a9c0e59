using System;
using System.Xml;
using static System.Runtime.CompilerServices.RuntimeHelpers;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Holds graphic elements together with a spatial reference and an array of symbol identifiers,
	/// in three formats.
	/// </summary>
	public class CIMElementStorage : CIMObject
	{
		#region Constants
		static internal System.Guid CLSID { get; } = new System.Guid("FF992C07-F751-49AA-AAFB-CB798BACECA8"); //CIMElementStorage
		private const string _xml_element_Elements = "Elements";
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_Symbols = "Symbols";

		private const string _json_property_elements = "elements";
		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_symbols = "symbols";
		#endregion

		#region Fields
		private CIMElement[] _elements;
		private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
		private CIMSymbolIdentifier[] _symbols;
		#endregion

		#region Properties

		/// <summary>
		/// The Elements property.
		/// </summary>
		public CIMElement[] Elements
		{
			get
			{
				return _elements;
			}
			set
			{
				_elements = value;
				RaisePropertyChanged(_xml_element_Elements);
			}
		}

		/// <summary>
		/// The SpatialReference property.
		/// </summary>
		public ArcGIS.Core.Geometry.SpatialReference SpatialReference
		{
			get
			{
				return _spatialReference;
			}
			set
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		/// <summary>
		/// The Symbols property.
		/// </summary>
		public CIMSymbolIdentifier[] Symbols
		{
			get
			{
				return _symbols;
			}
			set
			{
				_symbols = value;
				RaisePropertyChanged(_xml_element_Symbols);
			}
		}
		#endregion

		#region Methods

		/// <override />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Pass to parent
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Elements)
			{
				// Elements and symbols are separate arrays; reading one does not touch the other.
				_elements = reader.ReadCIMArrayElement<CIMElement>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
				return true;
			}
			if (reader.Name == _xml_element_Symbols)
			{
				_symbols = reader.ReadCIMArrayElement<CIMSymbolIdentifier>();
				return true;
			}

			return false;
		}

		/// <override />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement<CIMElement>(_xml_element_Elements, _elements);
			// Elements, spatial reference and symbols are written in this order, though the reader
			// accepts the XML elements in any order.
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(_xml_element_SpatialReference, _spatialReference);
			writer.WriteArrayElement<CIMSymbolIdentifier>(_xml_element_Symbols, _symbols);
		}

		/// <override />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_elements, this._elements, settings);
			// The spatial reference goes out as an external object rather than a CIM object, and
			// is read back by the matching external setter.
			jObject.AddExternalObjectProperty(_json_property_spatialReference, this._spatialReference, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_symbols, this._symbols, settings);
		}

		/// <override />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectArrayMember<CIMElement>(_json_property_elements, ref this._elements, settings);
			jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.SpatialReference>(_json_property_spatialReference, ref this._spatialReference);
			jObject.TrySetCIMObjectArrayMember<CIMSymbolIdentifier>(_json_property_symbols, ref this._symbols, settings);
		}

		/// <summary>
		/// Loads a CIMElementStorage from JSON string.
		/// </summary>
		/// <param name="json">JSON string</param>
		/// <param name="settings">settings affecting how objects are deserialized</param>
		/// <returns>a new CIMElementStorage with properties loaded from the JSON string</returns>
		/// <remarks>For very large datasets, consider using <see cref="DeserializeFromStream{T}(FileStream, JsonDeserializationSettings)"/> to limit memory consumption.</remarks>
		static public CIMElementStorage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMElementStorage>(json, settings);
		}

		/// <summary>
		/// Gets the properties of this CIMElementStorage as a JSON string.
		/// </summary>
		/// <param name="settings">settings affecting how objects are serialized</param>
		/// <returns>the JSON string</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of this CIMElementStorage by copying all of its properties to a new CIMElementStorage object
		/// </summary>
		public CIMElementStorage Clone()
		{
			return ProJsonUtils.Clone<CIMElementStorage>(this);
		}

		/// <override />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Binary order is elements, spatial reference, then symbols; changing it breaks files
			// written before the change.
			BinaryUtil.ReadCIMObjectArray(ref _elements, reader);
			_spatialReference = BinaryUtil.ReadSpatialReference(reader);
			BinaryUtil.ReadCIMObjectArray(ref _symbols, reader);
		}

		/// <override />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(_elements, writer);
			BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			// Symbols come last, so a reader that stops early still has the elements and spatial
			// reference.
			BinaryUtil.WriteCIMObjectArray(_symbols, writer);
		}
		#endregion
	}
}
