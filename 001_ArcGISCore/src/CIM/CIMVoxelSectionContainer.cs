/*
 * Describes a voxel section container that holds an array of voxel planes for dynamic sections
 * plus expanded and visible flags, and converts it to and from XML and JSON. Setters raise a
 * change notification named after the matching XML element constant. Both read paths let the base
 * class handle an element or member first and then assign the fields directly, without
 * notifications. Both write paths emit base content before the three members.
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
	public class CIMVoxelSectionContainer : CIMObject
	{
		#region Member Variables

		private const string _xml_element_DynamicSections = "DynamicSections";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_Visible = "Visible";

		private const string _json_property_dynamicSections = "dynamicSections";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_visible = "visible";

		private CIMVoxelPlane[] _dynamicSections;
		private bool _expanded;
		/// <summary>
		/// New instances start visible and collapsed. The XML reader only overwrites these flags
		/// when it meets a matching element, so input that lacks one keeps the default.
		/// </summary>
		private bool _visible = true;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the dynamic sections. 
		/// </summary>
		/// <value>
		/// The dynamic sections.
		/// </value>
		/// <remarks>
		/// Dynamic sections are runtime sections created ad hoc by user interactions.
		/// </remarks>
		public CIMVoxelPlane[] DynamicSections
		{
			get { return _dynamicSections; }
			set
			{
				_dynamicSections = value;
				RaisePropertyChanged(_xml_element_DynamicSections);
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
		/// Returns true once the element is handled by the base class or by one of the three
		/// branches, and false for any other name. Element order in the input does not matter
		/// because matching is by name.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_DynamicSections)
			{
				// The whole array is replaced, not merged with the sections already held.
				_dynamicSections = reader.ReadCIMArrayElement<CIMVoxelPlane>();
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
			writer.WriteArrayElement(_xml_element_DynamicSections, _dynamicSections);
			writer.WriteElement(_xml_element_Expanded, _expanded);
			writer.WriteElement(_xml_element_Visible, _visible);
		}

		public static CIMVoxelSectionContainer FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMVoxelSectionContainer>(xml);
		}

		public override string ToXml()
		{
			return this.ToXml<CIMVoxelSectionContainer>();
		}
		#endregion Method - Xml


		#region Method - Json

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_dynamicSections, _dynamicSections, settings);
			// The third argument is the default value for each flag and matches the field
			// initializers: false for expanded, true for visible.
			jObject.AddValueProperty(_json_property_expanded, _expanded, false);
			jObject.AddValueProperty(_json_property_visible, _visible, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Fields are filled by reference rather than through the properties, so deserializing
			// raises no property-changed events.
			jObject.TrySetCIMObjectArrayMember(_json_property_dynamicSections, ref _dynamicSections, settings);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
		}

		public static CIMVoxelSectionContainer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVoxelSectionContainer>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion Method - Json

		/// <summary>
		/// Defaults come from the field initializers, so the constructor has nothing to set.
		/// </summary>
		public CIMVoxelSectionContainer()
		{
		}
	}
}
