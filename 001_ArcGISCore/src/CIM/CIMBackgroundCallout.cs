using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a file background callout for labels.
	/// </summary>
	public class CIMBackgroundCallout : CIMLineCallout
	{
		#region Member Variables
		/// <summary>
		/// These names double as the PropertyChanged names raised by the setters, so renaming one
		/// changes the notification too.
		/// </summary>
		private const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
		private const string _xml_element_AccentBarSymbol = "AccentBarSymbol";
		private const string _xml_element_Margin = "Margin";
		private const string _json_property_backgroundSymbol = "backgroundSymbol";
		private const string _json_property_accentBarSymbol = "accentBarSymbol";
		private const string _json_property_margin = "margin";

		/// <summary>
		/// All three start null, and nothing here requires them to be set before serializing.
		/// </summary>
		private CIMPolygonSymbol _backgroundSymbol = default(CIMPolygonSymbol);
		private CIMLineSymbol _accentBarSymbol = default(CIMLineSymbol);
		private CIMTextMargin _margin = default(CIMTextMargin);

		/// <summary>
		/// Binary type identifier for this callout; it must stay fixed for data already written
		/// with it.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid("2548F1BD-7157-492F-805D-38CD020B3BBF");

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CIMBackgroundCallout"/> class.
		/// </summary>
		public CIMBackgroundCallout() : base() { }
		#endregion

		#region Serialization
		/// <summary>
		/// Reads the xml element from stream advancing reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base line callout reads its elements first. False goes back to the caller for
			// names neither level handles.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_BackgroundSymbol)
			{
				_backgroundSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_AccentBarSymbol)
			{
				_accentBarSymbol = reader.ReadCIMElement<CIMLineSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_Margin)
			{
				_margin = reader.ReadCIMElement<CIMTextMargin>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the xml elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMPolygonSymbol>(_xml_element_BackgroundSymbol, _backgroundSymbol);
			writer.WriteElement<CIMLineSymbol>(_xml_element_AccentBarSymbol, _accentBarSymbol);
			writer.WriteElement<CIMTextMargin>(_xml_element_Margin, _margin);
		}
		#endregion

		#region Json Serialization

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, _backgroundSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_accentBarSymbol, _accentBarSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_margin, _margin, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember<CIMPolygonSymbol>(_json_property_backgroundSymbol, ref _backgroundSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMLineSymbol>(_json_property_accentBarSymbol, ref _accentBarSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMTextMargin>(_json_property_margin, ref _margin, settings);
		}

		#region Json Read/Write
		/// <summary>
		/// Converts from JSON.
		/// </summary>
		/// <param name="json">The json.</param>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		public static CIMBackgroundCallout FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBackgroundCallout>(json, settings);
		}
		/// <summary>
		/// Converts to json.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Performs a deep clone of this object.
		/// </summary>
		/// <returns></returns>
		public CIMBackgroundCallout Clone() => ProJsonUtils.Clone<CIMBackgroundCallout>(this);
		#endregion

		#endregion

		#region Binary Serialization

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// custom
			base.Deserialize(reader);
			// The "as" cast turns an object of another type into null instead of throwing. Objects
			// must appear in this order: background, accent bar, margin.
			_backgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMPolygonSymbol;
			_accentBarSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
			_margin = BinaryUtil.ReadCIMObject(reader) as CIMTextMargin;
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// custom
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base writes its fields without a GUID, so this type's identifier is the only one
			// leading the record.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_backgroundSymbol, writer);
			BinaryUtil.WriteCIMObject(_accentBarSymbol, writer);
			BinaryUtil.WriteCIMObject(_margin, writer);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Symbol for the background - Esri.ArcGISMapping.CIMPolygonSymbol - draws behind the text.
		/// </summary>
		public CIMPolygonSymbol BackgroundSymbol
		{
			set
			{
				// The reference is stored as given. Later changes made inside the symbol itself
				// raise no notification on this callout.
				_backgroundSymbol = value;
				RaisePropertyChanged(_xml_element_BackgroundSymbol);
			}
			get { return _backgroundSymbol; }
		}

		/// <summary>
		/// Symbol for the accent bar - Esri.ArcGISMapping.CIMLineSymbol - draws to the left of the text/
		/// </summary>
		public CIMLineSymbol AccentBarSymbol
		{
			set
			{
				_accentBarSymbol = value;
				RaisePropertyChanged(_xml_element_AccentBarSymbol);
			}
			get { return _accentBarSymbol; }
		}

		/// <summary>
		/// Margins between text and background/accent bar.
		/// </summary>
		public CIMTextMargin Margin
		{
			set
			{
				_margin = value;
				RaisePropertyChanged(_xml_element_Margin);
			}
			get { return _margin; }
		}
		#endregion
	}
}
