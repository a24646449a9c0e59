using System;

using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para> Link Chart Link Drawing Info </para>
	/// </summary>
	/// <remarks><para>Link line appearance properties.</para>
	/// </remarks>
	public class CIMLinkChartLinkDrawingInfo : CIMObject
	{
		#region protected fields
		/// <summary>
		/// The XML element names are also the names sent with change notices. Renaming one affects
		/// both the stored XML and the listeners.
		/// </summary>
		private const string _xml_element_LinkColor = "LinkColor";
		private const string _xml_element_LinkWidth = "LinkWidth";
		private const string _xml_element_LinkDashStyle = "LinkDashStyle";
		private const string _xml_element_ShowDirection = "ShowDirection";

		private const string _json_property_linkColor = "linkColor";
		private const string _json_property_linkWidth = "linkWidth";
		private const string _json_property_linkDashStyle = "linkDashStyle";
		private const string _json_property_showDirection = "showDirection";

		private CIMColor _linkColor;
		/// <summary>
		/// The width defaults to 4, and the same 4 is given to the JSON writer, so keep them in
		/// step. The field is an integer, so fractional widths cannot be stored.
		/// </summary>
		private int _linkWidth = 4;
		private LinkChartLinkDashStyle _linkDashStyle;
		/// <summary>
		/// Direction is shown by default. The JSON writer is given true for this member to match.
		/// </summary>
		private bool _showDirection = true;

		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the CIMColor used for non-selected lines.
		/// </summary>
		public CIMColor LinkColor
		{
			get
			{
				return _linkColor;
			}
			set
			{
				_linkColor = value;
				RaisePropertyChanged(_xml_element_LinkColor);
			}
		}

		/// <summary>
		/// Gets or sets the integer value of the line width.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
		public int LinkWidth
		{
			get
			{
				return _linkWidth;
			}
			set
			{
				_linkWidth = value;
				RaisePropertyChanged(_xml_element_LinkWidth);
			}
		}

		/// <summary>
		/// Gets or sets the LinkChartLinkDashStyle for this line.
		/// </summary>
		public LinkChartLinkDashStyle LinkDashStyle
		{
			get
			{
				return _linkDashStyle;
			}
			set
			{
				_linkDashStyle = value;
				RaisePropertyChanged(_xml_element_LinkDashStyle);
			}
		}

		/// <summary>
		/// Gets or sets a Boolean value indicating whether to show the line direction.
		/// </summary>
		public bool ShowDirection
		{
			get
			{
				return _showDirection;
			}
			set
			{
				_showDirection = value;
				RaisePropertyChanged(_xml_element_ShowDirection);
			}
		}

		#endregion

		#region Read Xml

		/// <summary>
		/// The base class is tried first, and unknown elements return false. Fields are set
		/// directly, so no change notices are raised while reading.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_LinkColor)
			{
				_linkColor = (CIMColor)reader.ReadCIMElement<CIMColor>();
				return true;
			}

			if (reader.Name == _xml_element_LinkWidth)
			{
				_linkWidth = (int)reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_LinkDashStyle)
			{
				_linkDashStyle = (LinkChartLinkDashStyle)reader.ReadBasicElement<LinkChartLinkDashStyle>();
				return true;
			}

			if (reader.Name == _xml_element_ShowDirection)
			{
				_showDirection = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		#endregion

		#region Write Xml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<CIMColor>(_xml_element_LinkColor, _linkColor, false);
			writer.WriteElement<int>(_xml_element_LinkWidth, _linkWidth, false);
			writer.WriteElement<LinkChartLinkDashStyle>(_xml_element_LinkDashStyle, _linkDashStyle, false);
			writer.WriteElement<bool>(_xml_element_ShowDirection, _showDirection, false);
		}

		#endregion

		#region Serialize

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_linkColor, _linkColor, settings);
			jObject.AddValueProperty(_json_property_linkWidth, _linkWidth, 4, settings);
			// JSON stores the dash style's member name, while the binary form stores its integer
			// value. Renaming a member breaks JSON, and renumbering breaks binary.
			jObject[_json_property_linkDashStyle] = _linkDashStyle.ToString();
			jObject.AddValueProperty(_json_property_showDirection, _showDirection, true, settings);
		}

		#endregion

		#region Deserialize

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The color is assigned outright rather than by ref, so a value set before this call
			// does not carry over.
			_linkColor = (CIMColor)jObject.TryGetCIMColorMember(_json_property_linkColor, settings);
			jObject.TrySetSimpleMember<int>(_json_property_linkWidth, ref _linkWidth);
			jObject.TrySetEnumMember<LinkChartLinkDashStyle>(_json_property_linkDashStyle, ref _linkDashStyle);
			jObject.TrySetSimpleMember<bool>(_json_property_showDirection, ref _showDirection);
		}

		#endregion

		#region JSON Methods

		/// <summary>
		/// Creates a CIMLinkChartLinkDrawingInfo instance from JSON.
		/// </summary>
		/// <param name="json">The json string to serialize.</param>
		/// <param name="settings">The deserialization settings. If null, the default settings are used.</param>
		/// <returns>A CIMLinkChartLinkDrawingInfo serialized from JSON.</returns>
		public static CIMLinkChartLinkDrawingInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLinkChartLinkDrawingInfo>(json, settings);
		}

		/// <summary>
		/// Serializes the instance into JSON.
		/// </summary>
		/// <param name="settings">The serialization settings to use. If left null, the default settings are used.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones the instance into a new instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		public CIMLinkChartLinkDrawingInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Native Methods

		/// <summary>
		/// The fields must be read in exactly the order and encodings that Serialize writes them.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// The 'as' cast yields null rather than throwing when the stored object is not a
			// CIMColor.
			_linkColor = reader.ReadCIMObject() as CIMColor;
			_linkWidth = reader.ReadInt32();
			_linkDashStyle = (LinkChartLinkDashStyle)reader.ReadInt32();
			_showDirection = reader.ReadVariantBool(true);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written once, here. The base is called with false so it adds no tag of
			// its own.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_linkColor, writer);
			writer.Write(_linkWidth);
			writer.Write((int)_linkDashStyle);
			BinaryUtil.WriteVariantBool(_showDirection, writer);
		}

		/// <summary>
		/// Tags this type in the binary form. Changing it makes data already written with the old
		/// value unreadable as this type.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(1442920975, 58923, 16540, 129, 86, 167, 223, 198, 85, 192, 5);

		#endregion
	}
}
