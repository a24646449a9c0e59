using System.Collections.Generic;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// The metadata of one NITF segment: the version's field table for that segment, with the
    /// field values read from the file.
    /// </summary>
    public class NITFSegmentMetadataModel : NITFMetadataModel
    {
        private readonly NitfConstants.DataSegmentType m_dataSegment;

        public NITFSegmentMetadataModel(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment, string aDataType, string aDataTypeKey, Dictionary<string, string> aFieldValues)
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
        }

        public override int GetMetadataTypeCode()
        {
            return (int)this.m_dataSegment;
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
