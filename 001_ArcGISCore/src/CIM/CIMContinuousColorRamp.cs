using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Continuous color ramps can be used to do continuous rendering or interpolation
	/// </summary>
	/// <example> Laguna Atascov to Great Sand Dunes (low to high resolution)
	/// <image url="../images/CIMContinuousColorRamp0.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp1.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp2.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp3.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp4.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp5.jpg" scale="50"/>
	///	</example>
	public abstract class CIMContinuousColorRamp : CIMColorRamp
	{


		#region Properties


		/// <summary>
		/// XML element name, also passed as the property name in the change notification, so
		/// renaming it changes both the saved XML and what listeners see.
		/// </summary>
		private const string _xml_element_FromColor = "FromColor";
		/// <summary>
		/// Gets or sets the fromColor.
		/// </summary>
		/// <value>The fromColor.</value>
		public CIMColor FromColor
		{
			get { return _fromColor; }
			set { _fromColor = value; RaisePropertyChanged(_xml_element_FromColor); }
		}

		private const string _xml_element_ToColor = "ToColor";
		/// <summary>
		/// Gets or sets the toColor.
		/// </summary>
		/// <value>The toColor.</value>
		public CIMColor ToColor
		{
			get { return _toColor; }
			set { _toColor = value; RaisePropertyChanged(_xml_element_ToColor); }
		}

		private const string _xml_element_PrimitiveName = "PrimitiveName";
		/// <summary>
		/// Gets or sets the primitiveName
		/// </summary>
		/// <value>The primitiveName .</value>
		/// <remarks> This is not needed for the ConicContinuous or EqualSpaced(Conic)ColorRamp </remarks>
		public string PrimitiveName
		{
			get { return _primitiveName; }
			set { _primitiveName = value; RaisePropertyChanged(_xml_element_PrimitiveName); }
		}

		#endregion

		#region XML

		/// <summary>
		/// Read the object's contents
		/// </summary>
		/// <returns>true if the CIM element contents or child contents were successfully read.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element; only names it declines are
			// matched here.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FromColor)
			{
			    _fromColor = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>(reader);
				return true;
			}

			if (reader.Name == _xml_element_ToColor)
			{
			    _toColor = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>(reader);
				return true;
			}

			if (reader.Name == _xml_element_PrimitiveName)
			{
			    _primitiveName = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}


			// False tells the caller this element belongs to neither this class nor its bases.
			return false;
		}

		/// <summary>
		/// Writes the object's contents.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, so derived elements always follow them in the
			// output.
			base.WriteXmlElements(writer);

		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_FromColor, _fromColor, false);
		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_ToColor, _toColor, false);
		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_PrimitiveName, _primitiveName, false);
		}

		#endregion

		#region JSON

		private const string _json_property_fromColor = "fromColor";
		private const string _json_property_toColor = "toColor";
		private const string _json_property_primitiveName = "primitiveName";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_fromColor, _fromColor, settings);
			jObject.AddCIMObjectProperty(_json_property_toColor, _toColor, settings);
			// The primitive name is written through a value helper with a true flag, unlike the
			// two colors, which go through the object helper with the settings.
			jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each color is replaced by whatever the lookup returns, so a document without the
			// member can leave the field null.
			_fromColor = jObject.TryGetCIMColorMember(_json_property_fromColor, settings);
			_toColor = jObject.TryGetCIMColorMember(_json_property_toColor, settings);
			// The name is set by reference, so it keeps its prior value when the member cannot be
			// set.
			jObject.TrySetSimpleMember<string>(_json_property_primitiveName, ref _primitiveName);
		}

		#endregion

		#region Binary

		/// <summary>
		/// Binary fields are positional: base data, from color, to color, then the name, in exactly
		/// the order Serialize writes them.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// A stored object that is not a CIMColor becomes null here through the as cast, with
			// no exception.
			this._fromColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			this._toColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			this._primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Passes false so the base never writes its own class id; this abstract class writes
			// none at all and leaves that to the concrete type.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(this._fromColor, writer);
			BinaryUtil.WriteCIMObject(this._toColor, writer);
			BinaryUtil.WriteString(this._primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion

		#region Members

		private CIMColor _fromColor;
		private CIMColor _toColor;
		private string _primitiveName;
		#endregion
	}
}
