using System.Collections.Generic;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// The metadata of one NITF segment: the version's field table for that segment, with the
    /// field values read from the file.
    /// </summary>
    public class NITFMetadataModelStdDataSegment : NITFMetadataModel
    {
        private readonly NitfConstants.DataSegmentType m_dataSegment;
        private readonly List<NITFMetadataModelTRE> m_TREs;
        private List<NITFMetadataModelTRE> m_overflowTREs = new List<NITFMetadataModelTRE>();

        public NITFMetadataModelStdDataSegment(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment, string aDataType, string aDataTypeKey, Dictionary<string, string> aFieldValues)
        {
            this.m_dataSegment = aDataSegment;
            this.m_NITFVersionNumber = aNITFVersion;
            this.m_NITFFileVersion = aNITFVersion == ISDModelCnst.IntNITFVersionNumber20() ? ISDModelCnst.StrNITFHeaderIDNITF20() : ISDModelCnst.StrNITFHeaderIDNITF21();
            this.m_dataType = aDataType;
            this.m_dataTypeKey = aDataTypeKey;
            this.m_metadataFieldNames = ISDModelNITF.GetFieldTableStrings(aNITFVersion, aDataSegment, ISDModelNITF.NITFFieldTable.Names);
            this.m_metadataFieldTags = ISDModelNITF.GetFieldTableStrings(aNITFVersion, aDataSegment, ISDModelNITF.NITFFieldTable.Tags);
            this.m_orderedOutputFieldTags = new List<string>(this.m_metadataFieldTags);
            this.m_metadataFieldDescriptions = ISDModelNITF.GetFieldTableStrings(aNITFVersion, aDataSegment, ISDModelNITF.NITFFieldTable.Descriptions);
            this.m_metadataFieldSizes = ISDModelNITF.GetFieldTableValues(aNITFVersion, aDataSegment, ISDModelNITF.NITFFieldTable.Sizes);
            this.m_metadataEditabilityMap = ISDModelNITF.GetFieldTableFlags(aNITFVersion, aDataSegment);
            this.m_metadataFieldTypesMap = new Dictionary<string, string>();
            foreach (KeyValuePair<string, NitfConstants.NITFFieldType> type in ISDModelNITF.GetFieldTableTypes(aNITFVersion, aDataSegment))
                this.m_metadataFieldTypesMap[type.Key] = FieldTypeName(type.Value);
            this.m_metadataFieldValues = aFieldValues;
            this.m_metadataActualFieldSizes = new Dictionary<string, int>();
            foreach (KeyValuePair<string, string> value in aFieldValues)
                this.m_metadataActualFieldSizes[value.Key] = value.Value.Length;
            this.m_binaryFields = new List<string>();
            this.m_isValid = true;

            aFieldValues.TryGetValue(GetSecurityClassificationFieldTag(aDataSegment) ?? string.Empty, out string securityClassification);
            this.m_TREs = new List<NITFMetadataModelTRE>();
            foreach (KeyValuePair<string, string> fields in GetExtensionFieldTags(aDataSegment))
            {
                if (aFieldValues.TryGetValue(fields.Key, out string extensionData))
                    this.m_TREs.AddRange(NITFMetadataModelTRE.ReadTREs(aNITFVersion, extensionData, securityClassification));
            }
        }

        /// <summary>
        /// A standard data segment (as against a TRE) by the code the view models test for.
        /// </summary>
        public override int GetMetadataTypeCode()
        {
            return ISDModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL;
        }

        /// <summary>
        /// The TREs in the segment's own extension fields, in file order.
        /// </summary>
        public bool GetAllNITFMetadataModelTREs(ref List<NITFMetadataModelTRE> aTREs)
        {
            aTREs = new List<NITFMetadataModelTRE>(this.m_TREs);
            return this.m_isValid;
        }

        /// <summary>
        /// The TREs of the segment that did not fit its extension fields and stand in the overflow
        /// data extension segment that the segment names.
        /// </summary>
        public bool GetAllNITFMetadataModelOverflowTREs(ref List<NITFMetadataModelTRE> aTREs)
        {
            aTREs = new List<NITFMetadataModelTRE>(this.m_overflowTREs);
            return this.m_isValid;
        }

        /// <summary>
        /// The tags of the fields that hold the segment's TREs, each with the tag of the field that
        /// numbers its overflow data extension segment (NITF 2.0 and 2.1 segment layouts).
        /// </summary>
        internal static KeyValuePair<string, string>[] GetExtensionFieldTags(NitfConstants.DataSegmentType aDataSegment)
        {
            switch (aDataSegment)
            {
                case NitfConstants.DataSegmentType.esriSegmentFileHeader:
                    return new[] { new KeyValuePair<string, string>("UDHD", "UDHOFL"), new KeyValuePair<string, string>("XHD", "XHDLOFL") };
                case NitfConstants.DataSegmentType.esriSegmentImage:
                    return new[] { new KeyValuePair<string, string>("UDID", "UDOFL"), new KeyValuePair<string, string>("IXSHD", "IXSOFL") };
                case NitfConstants.DataSegmentType.esriSegmentGraphic:
                case NitfConstants.DataSegmentType.esriSegmentSymbol:
                    return new[] { new KeyValuePair<string, string>("SXSHD", "SXSOFL") };
                case NitfConstants.DataSegmentType.esriSegmentLabel:
                    return new[] { new KeyValuePair<string, string>("LXSHD", "LXSOFL") };
                case NitfConstants.DataSegmentType.esriSegmentText:
                    return new[] { new KeyValuePair<string, string>("TXSHD", "TXSOFL") };
                default:
                    return new KeyValuePair<string, string>[0];
            }
        }

        /// <summary>
        /// The field tag of the segment's security classification.
        /// </summary>
        internal static string GetSecurityClassificationFieldTag(NitfConstants.DataSegmentType aDataSegment)
        {
            switch (aDataSegment)
            {
                case NitfConstants.DataSegmentType.esriSegmentFileHeader: return "FSCLAS";
                case NitfConstants.DataSegmentType.esriSegmentImage: return "ISCLAS";
                case NitfConstants.DataSegmentType.esriSegmentGraphic:
                case NitfConstants.DataSegmentType.esriSegmentSymbol: return "SSCLAS";
                case NitfConstants.DataSegmentType.esriSegmentLabel: return "LSCLAS";
                case NitfConstants.DataSegmentType.esriSegmentText: return "TSCLAS";
                case NitfConstants.DataSegmentType.esriSegmentDataExtension: return "DESCLAS";
                case NitfConstants.DataSegmentType.esriSegmentReservedExtension: return "RESCLAS";
                default: return null;
            }
        }

        /// <summary>
        /// The value of the field with the tag, or null when the segment has no such field.
        /// </summary>
        internal string FindMetadataValue(string aTag)
        {
            return this.m_metadataFieldValues != null && aTag != null && this.m_metadataFieldValues.TryGetValue(aTag, out string value) ? value : null;
        }

        /// <summary>
        /// Hands the segment the TREs read from its overflow data extension segment.
        /// </summary>
        internal void SetOverflowTREs(List<NITFMetadataModelTRE> aOverflowTREs)
        {
            this.m_overflowTREs = aOverflowTREs ?? new List<NITFMetadataModelTRE>();
        }

        private static string FieldTypeName(NitfConstants.NITFFieldType aType)
        {
            switch (aType)
            {
                case NitfConstants.NITFFieldType.esriFieldTypeConditional: return ISDModelCnst.StrNITFFieldTypeConditional();
                case NitfConstants.NITFFieldType.esriFieldTypeConditionalSpacesOk: return ISDModelCnst.StrNITFFieldTypeConditionalSpaceOK();
                case NitfConstants.NITFFieldType.esriFieldTypeOptional: return ISDModelCnst.StrNITFFieldTypeOptional();
                case NitfConstants.NITFFieldType.esriFieldTypeRequired: return ISDModelCnst.StrNITFFieldTypeRequired();
                case NitfConstants.NITFFieldType.esriFieldTypeRequiredSpacesOk: return ISDModelCnst.StrNITFFieldTypeRequiredSpaceOK();
                default: return ISDModelCnst.StrNITFFieldTypeUnknown();
            }
        }
    }
}
