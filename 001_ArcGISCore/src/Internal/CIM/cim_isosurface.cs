using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents a Multidimensional raster layer isosurface.
	/// </summary>
	public class CIMIsosurface : CIMObject
	{
		#region Fields

		// Xml tags:
		private const string _xml_element_Color = "Color";
		private const string _xml_element_IsCustomColor = "IsCustomColor";
		private const string _xml_element_QuadrantCutMask = "QuadrantCutMask";
		private const string _xml_element_Sliceable = "Sliceable";
		private const string _xml_element_Value = "Value";
		private const string _xml_element_Variable = "Variable";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_Pinned = "Pinned";

		// Json tags:
		private const string _json_property_color = "color";
		private const string _json_property_isCustomColor = "isCustomColor";
		private const string _json_property_quadrantCutMask = "quadrantCutMask";
		private const string _json_property_sliceable = "sliceable";
		private const string _json_property_value = "value";
		private const string _json_property_variable = "variable";
		private const string _json_property_name = "name";
		private const string _json_property_visible = "visible";
		private const string _json_property_pinned = "pinned";

		private CIMColor _color;
		private bool _isCustomColor;
		/// <summary>
		/// Read and written as a plain int; no bit layout is checked here.
		/// </summary>
		private int _quadrantCutMask;
		private double _value;
		private string _variable;
		private string _name;
		private bool _pinned;

		// Default values:
		private bool _sliceable = true;
		private bool _visible = true;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the color of the surface. 
		/// </summary>
		public CIMColor Color
		{
			get { return _color; }
			set
			{
				_color = value;
				RaisePropertyChanged(_xml_element_Color);
			}
		}

		/// <summary>
		/// Gets or sets true if the surface IsCustomColor. 
		/// </summary>
		public bool IsCustomColor
		{
			get { return _isCustomColor; }
			set
			{
				_isCustomColor = value;
				RaisePropertyChanged(_xml_element_IsCustomColor);
			}
		}

		/// <summary>
		/// Gets or sets the quadrant that's cut. 
		/// </summary>
		public int QuadrantCutMask
		{
			get { return _quadrantCutMask; }
			set
			{
				_quadrantCutMask = value;
				RaisePropertyChanged(_xml_element_QuadrantCutMask);
			}
		}

		/// <summary>
		/// Gets or sets true if the surface is sliceable. 
		/// </summary>
		public bool Sliceable
		{
			get { return _sliceable; }
			set
			{
				_sliceable = value;
				RaisePropertyChanged(_xml_element_Sliceable);
			}
		}

		/// <summary>
		/// Gets or sets the isosurface value. 
		/// </summary>
		public double Value
		{
			get { return _value; }
			set
			{
				_value = value;
				RaisePropertyChanged(_xml_element_Value);
			}
		}

		/// <summary>
		/// Gets or sets the variable to which this surface applies. 
		/// </summary>
		public string Variable
		{
			get { return _variable; }
			set
			{
				_variable = value;
				RaisePropertyChanged(_xml_element_Variable);
			}
		}

		/// <summary>
		/// Gets or sets the isosurface name. 
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// Gets or sets true if the surface is visible. 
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
		/// Gets or sets if the isosurface is pinned. 
		/// </summary>
		public bool Pinned
		{
			get { return _pinned; }
			set
			{
				_pinned = value;
				RaisePropertyChanged(_xml_element_Pinned);
			}
		}

		#endregion

		#region Overrides

		/// <summary>Reads a member from XML.</summary>
		/// <param name="reader">The XML reader.</param>
		/// <returns>True if the reader is positioned on a valid CIM XML member.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_Color)
			{
				_color = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_IsCustomColor)
			{
				_isCustomColor = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_QuadrantCutMask)
			{
				_quadrantCutMask = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_Sliceable)
			{
				_sliceable = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Value)
			{
				_value = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Variable)
			{
				_variable = reader.ReadBasicElement<string>();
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
			if (reader.Name == _xml_element_Pinned)
			{
				_pinned = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		/// <summary>Writes all members to XML.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// All nine members are always written, even at their defaults, so the XML keeps a
			// fixed shape.
			writer.WriteElement(_xml_element_Color, _color, false);
			writer.WriteElement(_xml_element_IsCustomColor, _isCustomColor, false);
			writer.WriteElement(_xml_element_QuadrantCutMask, _quadrantCutMask, false);
			writer.WriteElement(_xml_element_Sliceable, _sliceable, false);
			writer.WriteElement(_xml_element_Value, _value, false);
			writer.WriteElement(_xml_element_Variable, _variable, false);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_Visible, _visible, false);
			writer.WriteElement(_xml_element_Pinned, _pinned, false);
		}

		/// <summary>Reads a CIMIsosurface object from an XML string.</summary>
		public static new CIMIsosurface FromXml(string xml)
		{
			return xml.FromXml<CIMIsosurface>();
		}

		/// <summary>Saves this CIMIsosurface to an XML string.</summary>
		public override string ToXml()
		{
			return this.ToXml<CIMIsosurface>();
		}

		#endregion

		#region CIM serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
			jObject.AddValueProperty(_json_property_isCustomColor, _isCustomColor, false);
			// Each default passed here must equal the field's initial value; if they differ, a
			// value left out of the JSON would read back as a different value.
			jObject.AddValueProperty(_json_property_quadrantCutMask, _quadrantCutMask, 0);
			// True matches the field's initializer, so the default stays consistent on read.
			jObject.AddValueProperty(_json_property_sliceable, _sliceable, true);
			jObject.AddValueProperty(_json_property_value, _value, 0.0);
			jObject.AddValueProperty(_json_property_variable, _variable, true);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_visible, _visible, true);
			jObject.AddValueProperty(_json_property_pinned, _pinned, false);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Color is assigned outright rather than through a ref helper, so a missing color
			// member leaves the field at whatever the helper returns.
			_color = jObject.TryGetCIMColorMember(_json_property_color, settings);
			jObject.TrySetSimpleMember(_json_property_isCustomColor, ref _isCustomColor);
			jObject.TrySetSimpleMember(_json_property_quadrantCutMask, ref _quadrantCutMask);
			jObject.TrySetSimpleMember(_json_property_sliceable, ref _sliceable);
			jObject.TrySetSimpleMember(_json_property_value, ref _value);
			jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
			jObject.TrySetSimpleMember(_json_property_pinned, ref _pinned);
		}

		/// <summary>Deserializes an instance of CIMIsosurface from JSON.</summary>
		/// <param name="json">JSON encoded string for a CIMIsosurface</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>An arc gis. core. CIM isosurface.</returns>
		public static new CIMIsosurface FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMIsosurface>(json, settings);
		}

		/// <summary>Serializes this instance of CIMIsosurface to JSON.</summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>JSON encoded representation of this CIMIsosurface</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion
	}

	/// <summary>
	/// A container for a group of Multidimensional raster isosurfaces.
	/// </summary>
	public class CIMIsosurfaceGroup : CIMObject
	{
		#region Fields

		// Xml tags:
		private const string _xml_element_Isosurfaces = "Isosurfaces";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Visible = "Visible";

		// Json tags:
		private const string _json_property_isosurfaces = "isosurfaces";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_name = "name";
		private const string _json_property_visible = "visible";

		private CIMIsosurface[] _isosurfaces;
		private bool _expanded;
		private string _name;

		// Default values:
		private bool _visible = true;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the Multidimensional raster isosurfaces. 
		/// </summary>
		public CIMIsosurface[] Isosurfaces
		{
			get { return _isosurfaces; }
			set
			{
				_isosurfaces = value;
				RaisePropertyChanged(_xml_element_Isosurfaces);
			}
		}

		/// <summary>
		/// Gets or sets true if group is expanded when seen in a table of contents. 
		/// </summary>
		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				_expanded = value;
				RaisePropertyChanged(_xml_element_Expanded);
			}
		}

		/// <summary>
		/// Gets or sets the name of the group. 
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// Gets or sets true if the group is visible. 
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

		#endregion

		#region Overrides

		/// <summary>Reads a member from XML.</summary>
		/// <param name="reader">The XML reader.</param>
		/// <returns>True if the reader is positioned on a valid CIM XML member.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_Isosurfaces)
			{
				_isosurfaces = reader.ReadCIMArrayElement<CIMIsosurface>();
				return true;
			}
			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = reader.ReadBasicElement<bool>();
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

			return false;
		}

		/// <summary>Writes all members to XML.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The surfaces array comes first, so each nested isosurface is fully written before
			// the group's own flags.
			writer.WriteArrayElement(_xml_element_Isosurfaces, _isosurfaces, false);
			writer.WriteElement(_xml_element_Expanded, _expanded, false);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_Visible, _visible, false);
		}

		/// <summary>Reads a CIMIsosurfaceGroup object from an XML string.</summary>
		public static new CIMIsosurfaceGroup FromXml(string xml)
		{
			return xml.FromXml<CIMIsosurfaceGroup>();
		}

		/// <summary>Saves this CIMIsosurfaceGroup to an XML string.</summary>
		public override string ToXml()
		{
			return this.ToXml<CIMIsosurfaceGroup>();
		}

		#endregion

		#region CIM serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_isosurfaces, _isosurfaces, settings);
			jObject.AddValueProperty(_json_property_expanded, _expanded, false);
			jObject.AddValueProperty(_json_property_name, _name, true);
			// True matches the visible initializer, so a group read from JSON without this member
			// stays visible.
			jObject.AddValueProperty(_json_property_visible, _visible, true);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each array entry is deserialized as a full CIMIsosurface, taking that class's
			// defaults for missing members.
			jObject.TrySetCIMObjectArrayMember(_json_property_isosurfaces, ref _isosurfaces, settings);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
		}

		/// <summary>Deserializes an instance of CIMIsosurfaceGroup from JSON.</summary>
		/// <param name="json">JSON encoded string for a CIMIsosurfaceGroup</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>An arc gis. core. CIM isosurface group.</returns>
		public static new CIMIsosurfaceGroup FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMIsosurfaceGroup>(json, settings);
		}

		/// <summary>Serializes this instance of CIMIsosurfaceGroup to JSON.</summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>JSON encoded representation of this CIMIsosurfaceGroup</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion
	}

}
