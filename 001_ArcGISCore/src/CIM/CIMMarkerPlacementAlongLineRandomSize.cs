using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Places markers along a single line with random randomized sizes and spacings between markers.
	/// </summary>
	public class CIMMarkerPlacementAlongLineRandomSize : CIMMarkerPlacementAlongLine
	{
		/// <summary>
		/// Adds a randomization mode and a seed after the along-line fields. Its binary layout is
		/// the base layout followed by two Int32 values, 8 bytes in all.
		/// </summary>
		private const string _xml_element_Randomization = "Randomization";
		private const string _xml_element_Seed = "Seed";
		private const string _json_property_randomization = "randomization";
		private const string _json_property_seed = "seed";
		#region Member variables
		private PlacementRandomlyAlongLineRandomization _randomization;
		private int _seed;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets how are markers randomized.
		/// </summary>
		public PlacementRandomlyAlongLineRandomization Randomization
		{
			get { return _randomization; }
			set
			{
				_randomization = value;
				RaisePropertyChanged(_xml_element_Randomization);
			}
		}
		/// <summary>
		/// Gets or sets a number to initialize the random number generator.
		/// </summary>
		public int Seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				RaisePropertyChanged(_xml_element_Seed);
			}
		}
		#endregion

		#region XML
		/// <summary>
		/// Processes the element.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the element was processed; otherwise false.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Randomization)
			{
				_randomization = reader.ReadBasicElement<PlacementRandomlyAlongLineRandomization>();
				return true;
			}
			if (reader.Name == _xml_element_Seed)
			{
				_seed = reader.ReadBasicElement<int>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<PlacementRandomlyAlongLineRandomization>(_xml_element_Randomization, _randomization, false);
			writer.WriteElement<int>(_xml_element_Seed, _seed, false);
		}
		#endregion

		#region JSON
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject[_json_property_randomization] = _randomization.ToString();
			// 0 is passed as the default, matching the seed field's zero value. Randomization is
			// always written, as its member name.
			jObject.AddValueProperty(_json_property_seed, _seed, 0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_randomization, ref _randomization);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_seed, ref _seed);
		}

		///<summary>Converts a well-formed JSON string into an instance of CIMMarkerPlacementAlongLineRandomSize</summary>
		///<param name="json">A well-formed JSON string</param>
		///	<param name="settings">JsonDeserializationSettings settings</param>
		///<returns>CIMMarkerPlacementAlongLineRandomSize</returns>
		public static CIMMarkerPlacementAlongLineRandomSize FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementAlongLineRandomSize>(json, settings);
		}

		///<summary>Converts an instance of CIMMarkerPlacementAlongLineRandomSize into its JSON representation</summary>
		///<returns>The JSON representation as a string.</returns>
		///	<param name="settings">JsonSerializationSettings settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		///<summary>Creates a copy of CIMMarkerPlacementAlongLineRandomSize</summary>
		///<returns>CIMMarkerPlacementAlongLineRandomSize</returns>
		public CIMMarkerPlacementAlongLineRandomSize Clone()
		{

			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// The CLSID is written into the binary stream ahead of the fields, so stored data carries
		/// this exact value. Keep it unchanged and distinct from the other placement classes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("253D1EC3-6B77-465E-BC32-1DF6AE2D845E");

		internal override void Deserialize(BinaryReader reader)
		{
			// Base fields come first, in the order Serialize writes them. The CLSID is not read
			// here.
			base.Deserialize(reader);
			_randomization = (PlacementRandomlyAlongLineRandomization)reader.ReadInt32();
			_seed = reader.ReadInt32();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID goes first and only once: this class writes it, then calls the base with
			// false so the base chain adds none.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);
			// Randomization, then Seed, each 4 bytes. Deserialize reads them in this order.
			writer.Write((Int32)_randomization);
			writer.Write(_seed);

		}
		#endregion
	}
}
