/*
 * Represents a color with one gray component plus alpha, stored as two entries in the base class's
 * Values: Level at slot 0 and alpha at slot 1. CreateDefaultValues pads a missing or short Values
 * array to that layout. XML, JSON and binary serialization are handed to CIMColor, and the binary
 * writer can put this type's CLSID in front.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMGrayColor : CIMColor
	{
		/// <summary>
		/// Alpha sits at slot 1, right after Level, which matches the slot where
		/// CreateDefaultValues places sDefaultAlpha.
		/// </summary>
		protected override short AlphaIndex()
		{
			return 1;
		}

        /// <summary>
        /// Keeps any existing entries and fills only the missing slots. Null becomes {0,
        /// sDefaultAlpha}, and {0.4} becomes {0.4, sDefaultAlpha}. With two or more entries, Values
        /// is left as it is, so the copy loop never runs past the two-slot array.
        /// </summary>
        protected override void CreateDefaultValues()
        {
            if (Values != null && Values.Count() >= 2)
                return;
            double[] newArray = { 0, sDefaultAlpha };
            if (Values != null)
            {
                for (int i = 0; i < Values.Count(); i++)
                {
                    newArray[i] = Values[i];
                }
            }
            Values = newArray;
        }
		/// <summary>
		/// The gray level.
		/// </summary>
		[XmlIgnore]
		public float Level
		{
            get { return (float)GetColorComponent(0); }
			set
			{
				SetColorComponent(0, value);
			}
		}

        #region Xml deserialization

        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            return false;
        }
        #endregion
        #region Xml serialization

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
        }
        #endregion

        #region Json serialization
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
        #endregion
        #region Json deserialization
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
        #endregion

        #region Helper methods for Json serialization and deserialization

		public static CIMGrayColor FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGrayColor>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

        #endregion

        #region Helper method for Clone

		public new CIMGrayColor Clone()
		{
			return ProJsonUtils.Clone<CIMGrayColor>(this);
		}
		#endregion

		#region Custom binary deserialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		#endregion

		#region Custom binary serialization

		/// <summary>
		/// Writes this type's CLSID ahead of the data only when writeCLSID is true. The base is
		/// always called with false, so whether an identifier is written is decided here.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
		}
        #endregion

		internal static Guid CLSID { get; } = new Guid("2A232CF2-F647-43C4-A8BD-492E259AACAC");
    }
}
