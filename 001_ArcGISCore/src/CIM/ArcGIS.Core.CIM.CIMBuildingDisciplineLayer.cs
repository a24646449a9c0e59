/*
 * Describes a building discipline layer by its discipline type and a list of category layer URIs,
 * and serializes both after the base layer's data in XML, JSON and binary form. Setters raise a
 * change notification under each property's XML element name. Each format's reader and writer
 * visit the fields in the same order, base first, so the binary layout is base data, then the
 * discipline as Int32, then the string array.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>Represents a discipline layer that groups category layers of a building.</summary>
	public class CIMBuildingDisciplineLayer : CIMBaseLayer
	{
		#region XML serialization constants

		private const string _xml_element_DisciplineType = "DisciplineType";
		private const string _xml_element_CategoryLayers = "CategoryLayers";

		#endregion

		#region JSON serialization constants

		private const string _json_property_disciplineType = "disciplineType";
		private const string _json_property_categoryLayers = "categoryLayers";

		#endregion

		/// <see cref="CIMObject.CLSID"/>
		internal static System.Guid CLSID { get; } = new System.Guid("{9E5F1445-524B-4584-9A7B-F2E12E2B96AB}");

		/// <summary>
		/// No initializer, so the discipline starts at the enum's zero value.
		/// </summary>
		private DisciplineType _disciplineType;
		/// <summary>
		/// Null until set or read. The setter keeps the caller's array reference, so later edits to
		/// that array change the layer without any change notification.
		/// </summary>
		private string[] _categoryLayers;

		#region Public Properties

		/// <summary>Holds the discipline of this layer.</summary>
		public DisciplineType DisciplineType
		{
			get { return _disciplineType; }
			set
			{
				_disciplineType = value;
				this.RaisePropertyChanged(_xml_element_DisciplineType);
			}
		}

		/// <summary>This property holds an array of the category layer URIs that comprise this layer.</summary>
		public string[] CategoryLayers
		{
			get { return _categoryLayers; }
			set
			{
				_categoryLayers = value;
				this.RaisePropertyChanged(_xml_element_CategoryLayers);
			}
		}

		#endregion

		#region Public methods (serialization)

		/// <exclude />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			#region Sanity checks

			if (base.ReadXmlElement(reader))
			{
				// Base class has read the element and advanced the reader.
				return true;
			}

			#endregion

			#region Deserialize properties

			if (reader.Name == _xml_element_DisciplineType)
			{
				_disciplineType = reader.ReadBasicElement<DisciplineType>();
				return true;
			}

			if (reader.Name == _xml_element_CategoryLayers)
			{
				// Reads the whole string array from one element as simple values, not CIM objects.
				_categoryLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			#endregion

			#region Unknown state

			return false;

			#endregion
		}

		/// <exclude />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			#region Serialize properties

			base.WriteXmlElements(writer);

			writer.WriteElement<DisciplineType>(_xml_element_DisciplineType, _disciplineType, false);
			// Written with the array helper that pairs with ReadCIMSimpleArrayElement on input.
			writer.WriteArrayElement<string>(_xml_element_CategoryLayers, _categoryLayers, false);

			#endregion
		}

		/// <exclude />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject[_json_property_disciplineType] = _disciplineType.ToString();
			// The category list is a simple string array in JSON, read back by
			// TrySetSimpleArrayMember.
			jObject.AddSimpleArrayProperty<string>(_json_property_categoryLayers, _categoryLayers);
		}

		/// <exclude />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetEnumMember<DisciplineType>(_json_property_disciplineType, ref _disciplineType);
			jObject.TrySetSimpleArrayMember<string>(_json_property_categoryLayers, ref _categoryLayers);
		}

		/// <exclude />
		public static new CIMBuildingDisciplineLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBuildingDisciplineLayer>(json, settings);
		}

		/// <exclude />
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude />
		public CIMBuildingDisciplineLayer Clone()
		{
			return ProJsonUtils.Clone<CIMBuildingDisciplineLayer>(this);
		}

		/// <exclude />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_disciplineType = (DisciplineType)reader.ReadInt32();
			// The string array is read after the discipline Int32, matching WriteSimpleArray in
			// Serialize.
			_categoryLayers = BinaryUtil.ReadStringArray(reader);
		}

		/// <exclude />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only on request and before the base data; Deserialize reads
			// none, so the stream must already be past it.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, writeCLSID: false);
			writer.Write(Convert.ToInt32(_disciplineType));
			BinaryUtil.WriteSimpleArray(_categoryLayers, writer);
		}

		#endregion
	}
}
