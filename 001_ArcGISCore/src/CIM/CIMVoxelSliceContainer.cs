/*
 * Describes a voxel slice container that holds an array of voxel planes for slices plus expanded
 * and visible flags, and converts it to and from XML and JSON. Each setter updates its field and
 * then raises a change notification using the XML element name. Reading defers first to the base
 * class and assigns fields directly. Writing emits base content ahead of slices, expanded and
 * visible, in that order.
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
	/// Represents a container with groupings for different types of slices.
	/// </summary>
	public class CIMVoxelSliceContainer : CIMObject
	{
		#region Member Variables

		private const string _xml_element_Slices = "Slices";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_Visible = "Visible";

		private const string _json_property_slices = "slices";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_visible = "visible";

		private CIMVoxelPlane[] _slices;
		private bool _expanded;
		/// <summary>
		/// Visible defaults to true and expanded to false, and a new instance keeps these values
		/// until a setter or reader changes them.
		/// </summary>
		private bool _visible = true;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the slices.
		/// </summary>
		/// <value>
		/// The slices.
		/// </value>
		/// <remarks>
		///  Runtime slices created ad hoc by user interactions.
		/// </remarks>
		public CIMVoxelPlane[] Slices
		{
			get { return _slices; }
			set
			{
				_slices = value;
				RaisePropertyChanged(_xml_element_Slices);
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
		/// A true result means the element was taken, by the base class first or else by the
		/// slices, expanded or visible branch. Any other name yields false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Slices)
			{
				// Assigning the array replaces any slices already held rather than appending to
				// them.
				_slices = reader.ReadCIMArrayElement<CIMVoxelPlane>();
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
			writer.WriteArrayElement(_xml_element_Slices, _slices);
			writer.WriteElement(_xml_element_Expanded, _expanded);
			writer.WriteElement(_xml_element_Visible, _visible);
		}

		public static CIMVoxelSliceContainer FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMVoxelSliceContainer>(xml);
		}

		public override string ToXml()
		{
			return this.ToXml<CIMVoxelSliceContainer>();
		}
		#endregion Method - Xml


		#region Method - Json

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_slices,_slices, settings);
			jObject.AddValueProperty(_json_property_expanded, _expanded,false);
			// The last argument gives each flag's default, the same values as the field
			// initializers.
			jObject.AddValueProperty(_json_property_visible, _visible, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Slices are read as an array of CIM objects using the deserialization settings, while
			// the flags are plain values. All three go straight into the fields and skip change
			// notifications.
			jObject.TrySetCIMObjectArrayMember(_json_property_slices, ref _slices, settings);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);

		}

		public static CIMVoxelSliceContainer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVoxelSliceContainer>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion Method - Json

		public CIMVoxelSliceContainer()
		{
		}
	}
}
