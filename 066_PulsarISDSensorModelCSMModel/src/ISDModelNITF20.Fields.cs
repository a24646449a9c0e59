/*
 * Supplies the NITF 2.0 field metadata and the version-only segment models of the model class.
 * Every field accessor forwards to one of the shared table helpers with the 2.0 version number and
 * a segment kind. For the string and size lookups it also passes a selector that names which table
 * column to read. The label and symbol segment models are built on the first request for their key
 * and kept in instance fields, each with a flag that marks creation as done, so later requests
 * reuse the same models.
 */
using System.Collections.Generic;

namespace PulsarISD.SensorModel.CSM.Model
{
    public partial class ISDModelNITF20
    {
        // The field tables of NITF 2.0 come from the native engine.
        protected override int FieldTableVersion { get { return ISDModelCnst.IntNITFVersionNumber20(); } }

        /// <summary>
        /// Returns the NITF 2.0 header identifier string rather than a number; the numeric version
        /// used for the table lookups comes from a separate constant.
        /// </summary>
        public override string GetFileTypeAndVersion()
        {
            return ISDModelCnst.StrNITFHeaderIDNITF20();
        }

        /// <summary>
        /// The Names accessors differ only in segment kind: DES reads the data extension table, FH
        /// the file header, IS the image segment and TS the text segment, all at version 2.0.
        /// </summary>
        public override List<string> GetAllFieldNamesDES() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension, NITFFieldTable.Names); }
        public override List<string> GetAllFieldNamesFH() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader, NITFFieldTable.Names); }
        public override List<string> GetAllFieldNamesIS() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage, NITFFieldTable.Names); }
        public override List<string> GetAllFieldNamesTS() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText, NITFFieldTable.Names); }
        /// <summary>
        /// Takes the segment kind from the caller, so this one accessor covers any kind, including
        /// kinds that have no fixed DES, FH, IS or TS accessor.
        /// </summary>
        public override List<string> GetAllFieldNamesVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment, NITFFieldTable.Names); }

        /// <summary>
        /// Same lookups as the Names group but with the Tags selector, so for a given segment the
        /// tag list is read from the same version 2.0 table as the name list.
        /// </summary>
        public override List<string> GetAllFieldTagsDES() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension, NITFFieldTable.Tags); }
        public override List<string> GetAllFieldTagsFH() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader, NITFFieldTable.Tags); }
        public override List<string> GetAllFieldTagsIS() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage, NITFFieldTable.Tags); }
        public override List<string> GetAllFieldTagsTS() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText, NITFFieldTable.Tags); }
        public override List<string> GetAllFieldTagsVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment, NITFFieldTable.Tags); }

        /// <summary>
        /// Descriptions use the same helper and segment kinds, changing only the selector.
        /// </summary>
        public override List<string> GetFieldDescriptionsDES() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension, NITFFieldTable.Descriptions); }
        public override List<string> GetFieldDescriptionsFH() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader, NITFFieldTable.Descriptions); }
        public override List<string> GetFieldDescriptionsIS() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage, NITFFieldTable.Descriptions); }
        public override List<string> GetFieldDescriptionsTS() { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText, NITFFieldTable.Descriptions); }
        public override List<string> GetFieldDescriptionsVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableStrings(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment, NITFFieldTable.Descriptions); }

        /// <summary>
        /// Editability has its own helper that returns a map from field key to a bool, so no column
        /// selector is passed here.
        /// </summary>
        public override Dictionary<string, bool> GetFieldEditabilityMapDES() { return GetFieldTableFlags(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension); }
        public override Dictionary<string, bool> GetFieldEditabilityMapFH() { return GetFieldTableFlags(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader); }
        public override Dictionary<string, bool> GetFieldEditabilityMapIS() { return GetFieldTableFlags(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage); }
        public override Dictionary<string, bool> GetFieldEditabilityMapTS() { return GetFieldTableFlags(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText); }
        public override Dictionary<string, bool> GetFieldEditabilityMapVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableFlags(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment); }

        /// <summary>
        /// Sizes go through the integer-valued helper with the Sizes selector, giving a map from
        /// field key to an int.
        /// </summary>
        public override Dictionary<string, int> GetFieldSizesDES() { return GetFieldTableValues(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension, NITFFieldTable.Sizes); }
        public override Dictionary<string, int> GetFieldSizesFH() { return GetFieldTableValues(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader, NITFFieldTable.Sizes); }
        public override Dictionary<string, int> GetFieldSizesIS() { return GetFieldTableValues(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage, NITFFieldTable.Sizes); }
        public override Dictionary<string, int> GetFieldSizesTS() { return GetFieldTableValues(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText, NITFFieldTable.Sizes); }
        public override Dictionary<string, int> GetFieldSizesVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableValues(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment, NITFFieldTable.Sizes); }

        /// <summary>
        /// NITF field types have a dedicated helper, so like editability they take only the version
        /// and the segment kind.
        /// </summary>
        public override Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesDES() { return GetFieldTableTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension); }
        public override Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesFH() { return GetFieldTableTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader); }
        public override Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesIS() { return GetFieldTableTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage); }
        public override Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesTS() { return GetFieldTableTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText); }
        public override Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableTypes(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment); }

        /// <summary>
        /// Value data types are given in CSM terms, which are separate from the NITF field types
        /// above.
        /// </summary>
        public override Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesDES() { return GetFieldTableDataTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentDataExtension); }
        public override Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesFH() { return GetFieldTableDataTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentFileHeader); }
        public override Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesIS() { return GetFieldTableDataTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentImage); }
        public override Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesTS() { return GetFieldTableDataTypes(ISDModelCnst.IntNITFVersionNumber20(), NitfConstants.DataSegmentType.esriSegmentText); }
        public override Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesVersionSpecific(NitfConstants.DataSegmentType aDataSegment) { return GetFieldTableDataTypes(ISDModelCnst.IntNITFVersionNumber20(), aDataSegment); }

        /// <summary>
        /// The segment kinds that only this version has; any other key gives null.
        /// </summary>
        protected override List<ISDMetadataModel> GetVersionSpecificMetadataModels(string aMatadataType)
        {
            // The key is compared with ==, which is an ordinal, case-sensitive match against the
            // label segment key.
            if (aMatadataType == ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment())
            {
                // Creation runs only while the list is still null and the flag is unset. Once the
                // flag is set, the factory is not called again for this instance, whatever it
                // returned.
                if (this.m_labelSegmentMetadataModels == null && this.m_LSMetadataModelsInitialized == false)
                {
                    // Builds the label segment models, passing the segment kind, the label header
                    // string and the caller's key.
                    this.m_labelSegmentMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentLabel, ISDModelCnst.StrNITFHeaderLabelSegment(), aMatadataType);
                    // Setting the flag after the assignment records that creation has run for this
                    // instance.
                    this.m_LSMetadataModelsInitialized = true;
                }
                // Returns a fresh list around the cached models, so a caller that adds or removes
                // entries leaves the cache unchanged; the model objects themselves are shared.
                return new List<ISDMetadataModel>(this.m_labelSegmentMetadataModels);
            }
            // Symbol segments follow the same lazy pattern, with their own list field and flag.
            if (aMatadataType == ISDModelCnst.StrKeyCSMNITFMetadataSymbolSegment())
            {
                if (this.m_symbolSegmentMetadataModels == null && this.m_SSMetadataModelsInitialized == false)
                {
                    this.m_symbolSegmentMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentSymbol, ISDModelCnst.StrNITFHeaderSymbolSegment(), aMatadataType);
                    this.m_SSMetadataModelsInitialized = true;
                }
                // Copied on return for the same reason as the label list.
                return new List<ISDMetadataModel>(this.m_symbolSegmentMetadataModels);
            }
            // Any other key falls through to null.
            return null;
        }
    }
}
