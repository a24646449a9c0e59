using System.Collections.Generic;
using System.Globalization;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// One tagged record extension (TRE) of a NITF segment: its tag and its data as the file holds
    /// them. No field table is known for a TRE read here, so every TRE is generic: its data is
    /// shown as one raw stream.
    /// </summary>
    public class NITFMetadataModelTRE : NITFMetadataModel
    {
        // The tag (CETAG) and data length (CEL) that head each TRE in an extension field.
        private const int c_tagLength = 6;
        private const int c_lengthLength = 5;

        private readonly string m_tag;
        private readonly string m_securityClassification;

        public NITFMetadataModelTRE(int aNITFVersion, string aTag, string aData, string aSecurityClassification)
        {
            this.m_tag = aTag;
            this.m_securityClassification = aSecurityClassification;
            this.m_isTRE = true;
            this.m_isGenericData = true;
            this.m_NITFVersionNumber = aNITFVersion;
            this.m_NITFFileVersion = aNITFVersion == ISDModelCnst.IntNITFVersionNumber20() ? ISDModelCnst.StrNITFHeaderIDNITF20() : ISDModelCnst.StrNITFHeaderIDNITF21();
            this.m_dataType = aTag;
            this.m_dataTypeKey = aTag;
            this.m_rawDataStream = aData;
            this.m_metadataFieldNames = new List<string>();
            this.m_metadataFieldTags = new List<string>();
            this.m_orderedOutputFieldTags = new List<string>();
            this.m_metadataFieldDescriptions = new List<string>();
            this.m_metadataFieldSizes = new Dictionary<string, int>();
            this.m_metadataActualFieldSizes = new Dictionary<string, int>();
            this.m_metadataEditabilityMap = new Dictionary<string, bool>();
            this.m_metadataFieldTypesMap = new Dictionary<string, string>();
            this.m_metadataFieldValues = new Dictionary<string, string>();
            this.m_binaryFields = new List<string>();
            SetISDModelType();
            this.m_isValid = true;
        }

        /// <summary>
        /// The TREs of one extension field, in order: each is a six character tag, a five digit
        /// data length and that many characters of data. Reading stops at the end of the text or
        /// at a TRE whose header or length does not fit.
        /// </summary>
        public static List<NITFMetadataModelTRE> ReadTREs(int aNITFVersion, string aExtensionData, string aSecurityClassification)
        {
            List<NITFMetadataModelTRE> tres = new List<NITFMetadataModelTRE>();
            int position = 0;
            while (aExtensionData != null && position + c_tagLength + c_lengthLength <= aExtensionData.Length)
            {
                string tag = aExtensionData.Substring(position, c_tagLength).Trim();
                if (tag.Length == 0 ||
                    !int.TryParse(aExtensionData.Substring(position + c_tagLength, c_lengthLength), NumberStyles.None, CultureInfo.InvariantCulture, out int length))
                    break;
                int dataStart = position + c_tagLength + c_lengthLength;
                if (dataStart + length > aExtensionData.Length)
                    break;
                tres.Add(new NITFMetadataModelTRE(aNITFVersion, tag, aExtensionData.Substring(dataStart, length), aSecurityClassification));
                position = dataStart + length;
            }
            return tres;
        }

        public override int GetMetadataTypeCode()
        {
            return ISDModelCnst.CODE_TRE_NITF_METADATA_MODEL;
        }

        public bool IsGenericTRE()
        {
            return this.m_isGenericData;
        }

        public string GetTRECERETag()
        {
            return this.m_tag;
        }

        public string GetTREName()
        {
            return this.m_tag;
        }

        /// <summary>
        /// A generic TRE has no description, registration group or type of its own.
        /// </summary>
        public string GetTREDescription()
        {
            return string.Empty;
        }

        public string GetTRERegistrationGroup()
        {
            return string.Empty;
        }

        public string GetTREType()
        {
            return string.Empty;
        }

        /// <summary>
        /// The security classification of the segment that holds the TRE.
        /// </summary>
        public string GetSecurityClassification()
        {
            return this.m_securityClassification;
        }
    }
}
