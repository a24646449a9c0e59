/*
 * Represents a hue, saturation and value color with alpha, kept as four entries in the base
 * class's Values: H, S and V in slots 0 to 2 and alpha in slot 3. The properties cast the base
 * component at their slot to float on read and pass the value through on write.
 * CreateDefaultValues brings a null or short array up to four entries. Serialization in XML, JSON
 * and binary goes through CIMColor, and binary output can be led by this type's CLSID.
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
	public class CIMHSVColor : CIMColor
	{
		/// <summary>
		/// Alpha follows H, S and V, the same slot that CreateDefaultValues fills with
		/// sDefaultAlpha.
		/// </summary>
		protected override short AlphaIndex()
		{
			return 3;
		}

		/// <summary>
		/// H value.
		/// </summary>
		[XmlIgnore]
		public float H
		{
            get { return (float)GetColorComponent(0); }
			set
			{
				SetColorComponent(0, value);
			}
		}

		/// <summary>
		/// S value.
		/// </summary>
		[XmlIgnore]
		public float S
		{
			get { return (float)GetColorComponent(1); }
			set
			{
				SetColorComponent(1, value);
			}
		}

		/// <summary>
		/// V value.
		/// </summary>
		[XmlIgnore]
		public float V
		{
			get { return (float)GetColorComponent(2); }
			set
			{
				SetColorComponent(2, value);
			}
		}

        /// <summary>
        /// Returns early once four entries exist. Otherwise it starts from {0, 0, 0, sDefaultAlpha}
        /// and overwrites the leading slots with whatever entries exist, so {0.1} becomes {0.1, 0,
        /// 0, sDefaultAlpha}. Because the loop runs only when there are fewer than four entries, it
        /// stays within the new array.
        /// </summary>
        protected override void CreateDefaultValues()
        {
            if (Values != null && Values.Count() >= 4)
                return;
            double[] newArray = { 0, 0, 0, sDefaultAlpha };
            if (Values != null)
            {
                for (int i = 0; i < Values.Count(); i++)
                {
                    newArray[i] = Values[i];
                }
            }
            Values = newArray;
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

		public static CIMHSVColor FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMHSVColor>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

        #endregion

        #region Helper method for Clone

		public new CIMHSVColor Clone()
		{
			return ProJsonUtils.Clone<CIMHSVColor>(this);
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
		/// The CLSID goes first only when writeCLSID is true. The base call always receives false,
		/// so this override alone decides whether the identifier is emitted.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
		}
        #endregion

		internal static Guid CLSID { get; } = new Guid("9F545831-BB77-45AE-9874-B6D1913B27BC");
    }
}
