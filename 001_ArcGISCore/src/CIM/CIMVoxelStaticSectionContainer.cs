/*
 * Describes a container of static voxel sections that holds an array of static section objects
 * together with expanded and visible flags, and converts it to and from XML and JSON. Setters
 * store the value and raise a change notification keyed by the XML element constant. Both read
 * paths give the base class the first chance at each element or member and then write the fields
 * directly, so loading raises no notifications. Both write paths put base content before this
 * class's three members.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a container with groupings for different types of sections.
	/// </summary>
	public class CIMVoxelStaticSectionContainer : CIMObject
	{
		#region Member Variables

		private const string _xml_element_StaticSections = "StaticSections";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_Visible = "Visible";

		private const string _json_property_staticSections = "staticSections";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_visible = "visible";

		private CIMVoxelStaticSection[] _staticSections;
		private bool _expanded;
		/// <summary>
		/// A new instance is visible and collapsed until a setter or a matching element or member
		/// changes it.
		/// </summary>
		private bool _visible = true;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the static sections.
		/// </summary>
		/// <value>
		/// The static sections.
		/// </value>
		/// <remarks>
		/// These static sections are defined in json or pyton files.
		/// </remarks>
		public CIMVoxelStaticSection[] StaticSections
		{
			get { return _staticSections; }
			set
			{
				_staticSections = value;
				RaisePropertyChanged(_xml_element_StaticSections);
			}
		}

		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				_expanded = value;
				RaisePropertyChanged(_xml_element_Expanded);
			}
		}
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}
		#endregion Properties

		#region Method - Xml

		/// <summary>
		/// Each call handles one element: the base class gets it first, then the static sections
		/// array or either flag, matched by name. A false result tells the caller the name belongs
		/// to none of them.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_StaticSections)
			{
				// Reading replaces the whole array, and sections held before are not kept.
				_staticSections = reader.ReadCIMArrayElement<CIMVoxelStaticSection>();
				return true;
			}
			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				_visible = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_StaticSections, _staticSections);
			writer.WriteElement(_xml_element_Expanded, _expanded);
			writer.WriteElement(_xml_element_Visible, _visible);
		}

		public static CIMVoxelStaticSectionContainer FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMVoxelStaticSectionContainer>(xml);
		}

		public override string ToXml()
		{
			return this.ToXml<CIMVoxelStaticSectionContainer>();
		}
		#endregion Method - Xml


		#region Method - Json

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_staticSections, _staticSections, settings);
			// The defaults passed here mirror the field initializers: false for expanded, true for
			// visible.
			jObject.AddValueProperty(_json_property_expanded, _expanded, false);
			jObject.AddValueProperty(_json_property_visible, _visible, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Static sections are read as CIM objects using the deserialization settings, and the
			// flags are read as simple values. All three bypass the property setters.
			jObject.TrySetCIMObjectArrayMember(_json_property_staticSections, ref _staticSections, settings);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);

		}

		public static CIMVoxelStaticSectionContainer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVoxelStaticSectionContainer>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion Method - Json

		public CIMVoxelStaticSectionContainer()
		{
		}
	}
}
