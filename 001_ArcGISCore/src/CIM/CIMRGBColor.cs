/*
 * Presents a color kept as numeric component values as red, green and blue at positions 0 to 2
 * with alpha at position 3, and pads short component sets to four entries. Serialization in every
 * format is left to CIMColor, with only this class's CLSID added in front of binary output.
 */
namespace ArcGIS.Core.CIM
{
	public class CIMRGBColor : CIMColor
	{
		//------------------------------------------------------------
		// Computed Properties
		protected override short AlphaIndex()
		{
			// Alpha sits after the three RGB components, at index 3.
			return 3;
		}

		/// <summary>
		/// XmlIgnore keeps XmlSerializer from writing R, G and B as members of their own; they are
		/// views onto components 0 to 2, narrowed to float on read.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public float R
		{
			get
			{
				return (float)GetColorComponent(0);
			}

			set
			{
				SetColorComponent(0, value);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public float G
		{
			get
			{
				return (float)GetColorComponent(1);
			}

			set
			{
				SetColorComponent(1, value);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public float B
		{
			get
			{
				return (float)GetColorComponent(2);
			}

			set
			{
				SetColorComponent(2, value);
			}
		}

		protected override void CreateDefaultValues()
		{
			// A set that already has four or more entries is kept as is, extra entries included.
			if ((Values != null) && (System.Linq.Enumerable.Count(Values) >= 4))
			{
				return;
			}

			// Otherwise the existing entries overwrite the front of [0, 0, 0, sDefaultAlpha]:
			// {255, 128} becomes {255, 128, 0, sDefaultAlpha}, and null becomes three zeros with
			// the default alpha. Fewer than four entries reach the loop, so it stays in range.
			var defaults = new[] { 0.0, 0.0, 0.0, sDefaultAlpha };
			if (Values != null)
			{
				for (int i = 0; i < System.Linq.Enumerable.Count(Values); i++)
				{
					defaults[i] = Values[i];
				}
			}

			Values = defaults;
		}

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}

		public new static CIMRGBColor FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMRGBColor>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		public CIMRGBColor Clone()
		{
			return ProJsonUtils.Clone<CIMRGBColor>(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
		}

		//------------------------------------------------------------
		// CLSID
		internal static new System.Guid CLSID { get; } = new System.Guid("c7a9fcbb-28bd-4e6c-8c82-c90e3382eb25");
	}
}
