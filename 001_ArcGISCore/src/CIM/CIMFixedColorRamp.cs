using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Fixed color ramps are comprised of one or more color values that are sampled in order to interpolate smaller sets of colors. 
	/// </summary>
	/// <example> Various permutations of color ramps
	/// <image url="../images/CIMFixedColorRamp0.jpg" scale="50"/>
	///	<image url="../images/CIMFixedColorRamp1.jpg" scale="50"/>
	///	<image url="../images/CIMFixedColorRamp2.jpg" scale="50"/>
	///	<image url="../images/CIMFixedColorRamp3.jpg" scale="50"/>
	///	<image url="../images/CIMFixedColorRamp4.jpg" scale="50"/>
	///	<image url="../images/CIMFixedColorRamp5.jpg" scale="50"/>
	///	</example>
	public class CIMFixedColorRamp : CIMColorRamp
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CIMFixedColorRamp"/> class.
		/// </summary>
		public CIMFixedColorRamp() : base() { }
		#endregion

		#region Properties

		/// <summary>
		/// Used both as the XML element name and as the change notification name.
		/// </summary>
		private const string _xml_element_Colors = "Colors";
		/// <summary>
		/// Gets or sets the colors.
		/// </summary>
		/// <value>The colors.</value>
		public CIMColor[] Colors
		{
			get { return _colors; }
			set { _colors = value; RaisePropertyChanged(_xml_element_Colors); }
		}

		private const string _xml_element_Arrangement = "Arrangement";
		/// <summary>
		/// Gets or sets the arrangement.
		/// </summary>
		/// <value>The arrangement.</value>
		public FixedColorRampArrangementType Arrangement
		{
			get { return _arrangement; }
			set { _arrangement = value; RaisePropertyChanged(_xml_element_Arrangement); }
		}

		#endregion

		#region XML

		/// <summary>
		/// Read the object's contents
		/// </summary>
		/// <returns>true if the CIM element contents or child contents were successfully read.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base elements are matched first; only unclaimed names reach the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Colors)
			{
			    _colors = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMColor>(reader);
				return true;
			}

			if (reader.Name == _xml_element_Arrangement)
			{
			    _arrangement = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.FixedColorRampArrangementType>(reader);
				return true;
			}


			return false;
		}

		/// <summary>
		/// Writes the object's contents.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_Colors, _colors, false);
		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.FixedColorRampArrangementType>(writer, _xml_element_Arrangement, _arrangement, false);
		}

		#endregion

		#region JSON

		private const string _json_property_colors = "colors";
		private const string _json_property_arrangement = "arrangement";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_colors, _colors, settings);
			// The arrangement is stored as its enum name, not its number, so renaming an enum
			// member breaks existing JSON.
			jObject[_json_property_arrangement] = _arrangement.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectArrayMember<CIMColor>(_json_property_colors, ref _colors, settings);
			// Reading goes by name too, matching the ToString written above.
			jObject.TrySetEnumMember<FixedColorRampArrangementType>(_json_property_arrangement, ref _arrangement);
		}

		public static CIMFixedColorRamp FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFixedColorRamp>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// The copy is made through the JSON helper, so only what the JSON path writes survives
		/// cloning.
		/// </summary>
		public CIMFixedColorRamp Clone() => ProJsonUtils.Clone(this);

		#endregion

		#region Binary
		/// <summary>
		/// Fixed id written ahead of the data to mark the concrete type; changing it stops earlier
		/// binary data from being recognised.
		/// </summary>
		internal static Guid CLSID { get; } = Guid.Parse("{14D2F432-5535-43E8-9C81-3B41142F6EDB}");
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray(ref this._colors, reader);
			// Read as a raw Int32 and cast, so a number with no matching enum member is kept as
			// is.
			this._arrangement = (FixedColorRampArrangementType)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The id is written only when this is the outermost type; base calls always pass false
			// so it appears once.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(this._colors, writer);
			// Stored as a 4-byte integer to match ReadInt32 in Deserialize.
			writer.Write(Convert.ToInt32(this._arrangement));
		}

		#endregion

		#region Members

		private CIMColor[] _colors;
		/// <summary>
		/// Starts at Default, so a reader that finds no arrangement leaves this value.
		/// </summary>
		private FixedColorRampArrangementType _arrangement = FixedColorRampArrangementType.Default;
		#endregion
	}
}
