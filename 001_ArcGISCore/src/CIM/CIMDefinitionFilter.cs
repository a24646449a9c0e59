/*
 * Holds a named filter made of a definition expression, a geometry URI, a spatial reference and a
 * search order, and moves those five values in and out of XML, JSON and a binary stream. Each
 * format handler calls the base class first and then handles the five fields in one fixed order,
 * so the base data always comes before this class's data. Property setters raise a change
 * notification keyed by the XML element name, while every reader assigns the backing fields
 * directly and so raises none.
 */
using System;
using System.Xml;
using static System.Runtime.CompilerServices.RuntimeHelpers;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMDefinitionFilter : CIMObject
	{
		#region Constants
		/// <summary>
		/// Written at the head of the binary form only when writeCLSID is true; ancestors are
		/// always asked not to write theirs, so each object's data carries at most this one GUID.
		/// </summary>
		static internal System.Guid CLSID { get; } = new System.Guid("EB98C7CD-0BDB-4AEA-8318-3D278BD079E8"); //CIMDefinitionFilter
		/// <summary>
		/// The XML element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the stored XML and the notification a listener sees.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_DefinitionExpression = "DefinitionExpression";
		private const string _xml_element_GeometryURI = "GeometryURI";
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_SearchOrder = "SearchOrder";

		/// <summary>
		/// JSON keys are a separate camel-case set; renaming one leaves JSON already stored under
		/// the old key unread.
		/// </summary>
		private const string _json_property_name = "name";
		private const string _json_property_definitionExpression = "definitionExpression";
		private const string _json_property_geometryURI = "geometryURI";
		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_searchOrder = "searchOrder";
		#endregion

		#region Fields
		private string _name;
		private string _definitionExpression;
		private string _geometryURI;
		private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
		/// <summary>
		/// Has no initializer, so it starts at the enum's zero value until a reader or the setter
		/// assigns it.
		/// </summary>
		private esriSearchOrder _searchOrder;
		#endregion

		#region Properties

		/// <summary>
		/// The Name property.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// The DefinitionExpression property.
		/// </summary>
		public string DefinitionExpression
		{
			get
			{
				return _definitionExpression;
			}
			set
			{
				_definitionExpression = value;
				RaisePropertyChanged(_xml_element_DefinitionExpression);
			}
		}

		/// <summary>
		/// The GeometryURI property.
		/// </summary>
		public string GeometryURI
		{
			get
			{
				return _geometryURI;
			}
			set
			{
				_geometryURI = value;
				RaisePropertyChanged(_xml_element_GeometryURI);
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
		/// The SearchOrder property.
		/// </summary>
		public esriSearchOrder SearchOrder
		{
			get
			{
				return _searchOrder;
			}
			set
			{
				_searchOrder = value;
				RaisePropertyChanged(_xml_element_SearchOrder);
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

			// Each branch consumes one known child element and returns true; the name test is
			// exact and case-sensitive, since string == compares ordinally.
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DefinitionExpression)
			{
				_definitionExpression = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GeometryURI)
			{
				_geometryURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
				return true;
			}
			if (reader.Name == _xml_element_SearchOrder)
			{
				_searchOrder = reader.ReadBasicElement<esriSearchOrder>();
				return true;
			}

			// An element of any other name is left to the caller.
			return false;
		}

		/// <override />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression);
			writer.WriteElement(_xml_element_GeometryURI, _geometryURI);
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(_xml_element_SpatialReference, _spatialReference);
			writer.WriteElement(_xml_element_SearchOrder, _searchOrder);
		}

		/// <override />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, this._name, true);
			jObject.AddValueProperty(_json_property_definitionExpression, this._definitionExpression, true);
			jObject.AddValueProperty(_json_property_geometryURI, this._geometryURI, true);
			jObject.AddExternalObjectProperty(_json_property_spatialReference, this._spatialReference, settings);
			// The enum is stored by its member name, so renaming a member changes the JSON while
			// renumbering does not; the binary form stores the Int32 value, which is the reverse.
			jObject[_json_property_searchOrder] = _searchOrder.ToString();
		}

		/// <override />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember<string>(_json_property_name, ref this._name);
			jObject.TrySetSimpleMember<string>(_json_property_definitionExpression, ref this._definitionExpression);
			jObject.TrySetSimpleMember<string>(_json_property_geometryURI, ref this._geometryURI);
			jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.SpatialReference>(_json_property_spatialReference, ref this._spatialReference);
			jObject.TrySetEnumMember<esriSearchOrder>(_json_property_searchOrder, ref this._searchOrder);
		}

		/// <summary>
		/// Loads a CIMDefinitionFilter from JSON string.
		/// </summary>
		/// <param name="json">JSON string</param>
		/// <param name="settings">settings affecting how objects are deserialized</param>
		/// <returns>a new CIMDefinitionFilter with properties loaded from the JSON string</returns>
		/// <remarks>For very large datasets, consider using <see cref="DeserializeFromStream{T}(FileStream, JsonDeserializationSettings)"/> to limit memory consumption.</remarks>
		static public CIMDefinitionFilter FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMDefinitionFilter>(json, settings);
		}

		/// <summary>
		/// Gets the properties of this CIMDefinitionFilter as a JSON string.
		/// </summary>
		/// <param name="settings">settings affecting how objects are serialized</param>
		/// <returns>the JSON string</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of this CIMDefinitionFilter by copying all of its properties to a new CIMDefinitionFilter object
		/// </summary>
		public CIMDefinitionFilter Clone()
		{
			return ProJsonUtils.Clone<CIMDefinitionFilter>(this);
		}

		/// <override />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Fields are read in exactly the order Serialize writes them; inserting, dropping or
			// reordering one here without the same change in Serialize misaligns every later value
			// in the stream.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_definitionExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_geometryURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_spatialReference = BinaryUtil.ReadSpatialReference(reader);
			// The cast from Int32 does no range check, so a number matching no member still
			// becomes an esriSearchOrder value.
			_searchOrder = (esriSearchOrder)reader.ReadInt32();
		}

		/// <override />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID; Deserialize reads none, so whatever picks
			// the type must consume it before Deserialize runs.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false stops the base class from writing its own GUID in the middle of this
			// object's data.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_geometryURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			// Convert.ToInt32 writes the enum's underlying integer, matching the ReadInt32 cast in
			// Deserialize.
			writer.Write(Convert.ToInt32(_searchOrder));
		}
		#endregion
	}
}
