/*
 * Connects the NITF model to the native engine: static field tables (per NITF version and segment
 * kind) are read into managed lists and dictionaries, and per-segment metadata models are built by
 * asking the attached native data for every tagged field of every segment and adding TREs pulled
 * from data extension segments. The image segment queries call the native engine directly, and the
 * overloads that take an identifier first turn it into an index through GetImageSegmentIndex. All
 * instance members share m_pNativeImageSupportData; when it is null they return empty lists, null,
 * -1, false or the unknown marker instead of calling native code. Native strings are copied into
 * managed strings before they are freed with DeleteCString.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PulSAR.System.Model.Util;

namespace PulsarISD.SensorModel.CSM.Model
{
    public abstract partial class ISDModelNITF
    {
        /// <summary>
        /// The field tables that the native engine keeps for each NITF version and data segment.
        /// </summary>
        internal enum NITFFieldTable
        {
            /// <summary>
            /// These numbers are passed as the table selector of nitf_GetFieldTable, so renumbering
            /// a member changes which native table is read.
            /// </summary>
            Names = 0,
            Tags = 1,
            Descriptions = 2,
            Editability = 3,
            Sizes = 4,
            Types = 5,
            ValueDataTypes = 6
        }

        /// <summary>
        /// Reads one column of a version's field table as text (names, tags or descriptions).
        /// </summary>
        internal static unsafe List<string> GetFieldTableStrings(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment, NITFFieldTable aTable)
        {
            // The values array is filled as well but not read here; it is still handed back so
            // that nitf_ReleaseFieldTable frees both arrays.
            sbyte** strings = null;
            int* values = null;
            int count = nitf_GetFieldTable(aNITFVersion, (int)aDataSegment, (int)aTable, &strings, &values);
            List<string> result = new List<string>();
            // A count of zero or less leaves the list empty, and the release below still runs.
            for (int i = 0; i < count; ++i)
                result.Add(new string(strings[i]));
            // The strings have already been copied into the list, so the native arrays can be
            // freed before the result is returned.
            nitf_ReleaseFieldTable(strings, values, count);
            return result;
        }

        /// <summary>
        /// Reads one column of a version's field table as numbers keyed by field tag.
        /// </summary>
        internal static unsafe Dictionary<string, int> GetFieldTableValues(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment, NITFFieldTable aTable)
        {
            sbyte** tags = null;
            int* values = null;
            // The tag array and the values array are parallel: entry i of each describes the same
            // field.
            int count = nitf_GetFieldTable(aNITFVersion, (int)aDataSegment, (int)aTable, &tags, &values);
            Dictionary<string, int> result = new Dictionary<string, int>();
            for (int i = 0; i < count; ++i)
                result[new string(tags[i])] = values[i];
            nitf_ReleaseFieldTable(tags, values, count);
            return result;
        }

        /// <summary>
        /// Turns the editability column into flags: any nonzero value reads as true, so 0 gives
        /// false and 1 or 2 give true.
        /// </summary>
        internal static Dictionary<string, bool> GetFieldTableFlags(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment)
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            foreach (KeyValuePair<string, int> entry in GetFieldTableValues(aNITFVersion, aDataSegment, NITFFieldTable.Editability))
                result[entry.Key] = entry.Value != 0;
            return result;
        }

        /// <summary>
        /// Casts each number of the types column to NITFFieldType without checking that it names a
        /// defined member.
        /// </summary>
        internal static Dictionary<string, NitfConstants.NITFFieldType> GetFieldTableTypes(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment)
        {
            Dictionary<string, NitfConstants.NITFFieldType> result = new Dictionary<string, NitfConstants.NITFFieldType>();
            foreach (KeyValuePair<string, int> entry in GetFieldTableValues(aNITFVersion, aDataSegment, NITFFieldTable.Types))
                result[entry.Key] = (NitfConstants.NITFFieldType)entry.Value;
            return result;
        }

        /// <summary>
        /// Same as GetFieldTableTypes, but the value data types column is cast to the CSM data
        /// type.
        /// </summary>
        internal static Dictionary<string, CsmConstants.DataType> GetFieldTableDataTypes(int aNITFVersion, NitfConstants.DataSegmentType aDataSegment)
        {
            Dictionary<string, CsmConstants.DataType> result = new Dictionary<string, CsmConstants.DataType>();
            foreach (KeyValuePair<string, int> entry in GetFieldTableValues(aNITFVersion, aDataSegment, NITFFieldTable.ValueDataTypes))
                result[entry.Key] = (CsmConstants.DataType)entry.Value;
            return result;
        }

        /// <summary>
        /// The NITF version whose field tables this class reads.
        /// </summary>
        protected abstract int FieldTableVersion { get; }

        /// <summary>
        /// Builds one model for each segment of the given kind in the attached native data. With no
        /// native data attached the list is empty.
        /// </summary>
        protected unsafe List<ISDMetadataModel> CreateSegmentMetadataModels(NitfConstants.DataSegmentType aDataSegment, string aDataType, string aDataTypeKey)
        {
            List<ISDMetadataModel> models = new List<ISDMetadataModel>();
            ImageSupportDataNITF* nitf = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
            if (nitf == null)
                return models;
            // Builds one model per segment of this kind in the file, for example three models when
            // the file holds three text segments.
            int count = nitf_GetNumOfSegments(nitf, (int)aDataSegment);
            for (int i = 0; i < count; ++i)
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                // The tag list comes from the version's field table, so every model holds a value
                // for every tag the table names, even when the file leaves it blank.
                foreach (string tag in GetFieldTableStrings(this.FieldTableVersion, aDataSegment, NITFFieldTable.Tags))
                {
                    sbyte* value = nitf_GetFieldValue(nitf, (int)aDataSegment, (uint)i, tag);
                    // A field that the native engine does not return is stored as an empty string,
                    // so later lookups still find the tag.
                    values[tag] = value == null ? string.Empty : new string(value);
                    CppCLIGenericUtil.DeleteCString(&value);
                }
                NITFMetadataModelStdDataSegment model = new NITFMetadataModelStdDataSegment(this.FieldTableVersion, aDataSegment, aDataType, aDataTypeKey, values);
                // The overflow TREs are read from the same raw values, which is why they are
                // attached after the values dictionary is complete.
                model.SetOverflowTREs(ReadOverflowTREs(nitf, aDataSegment, values));
                models.Add(model);
            }
            return models;
        }

        /// <summary>
        /// The TREs that a segment's extension fields sent on to data extension segments: each
        /// overflow field numbers one (from 1); its DESDATA field holds the TREs.
        /// </summary>
        private unsafe List<NITFMetadataModelTRE> ReadOverflowTREs(ImageSupportDataNITF* aNITF, NitfConstants.DataSegmentType aDataSegment, Dictionary<string, string> aValues)
        {
            List<NITFMetadataModelTRE> tres = new List<NITFMetadataModelTRE>();
            // When the segment has no classification field in its values, the classification
            // passed to the TRE reader is null.
            aValues.TryGetValue(NITFMetadataModelStdDataSegment.GetSecurityClassificationFieldTag(aDataSegment) ?? string.Empty, out string securityClassification);
            int desCount = nitf_GetNumOfSegments(aNITF, (int)NitfConstants.DataSegmentType.esriSegmentDataExtension);
            foreach (KeyValuePair<string, string> fields in NITFMetadataModelStdDataSegment.GetExtensionFieldTags(aDataSegment))
            {
                // An overflow field numbers a data extension segment from 1, so the value must
                // parse and fall within 1 to the DES count; with 5 DES, "3" reads DES index 2,
                // while "0", "6" or a non-number is skipped.
                if (!aValues.TryGetValue(fields.Value, out string overflow) || !int.TryParse(overflow, out int desNumber) || desNumber < 1 || desNumber > desCount)
                    continue;
                // Only the DESDATA field of the referenced DES carries the TREs; a null result
                // skips that overflow field.
                sbyte* data = nitf_GetFieldValue(aNITF, (int)NitfConstants.DataSegmentType.esriSegmentDataExtension, (uint)(desNumber - 1), "DESDATA");
                if (data == null)
                    continue;
                // TREs from every overflow field of the segment are appended into one list, in the
                // order GetExtensionFieldTags yields the fields.
                tres.AddRange(NITFMetadataModelTRE.ReadTREs(this.FieldTableVersion, new string(data), securityClassification));
                CppCLIGenericUtil.DeleteCString(&data);
            }
            return tres;
        }

        protected virtual void CreateDESMetadataModels()
        {
            this.m_desMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentDataExtension, ISDModelCnst.StrNITFHeaderDataExtensionSegment(), ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment());
            // The flag is set only after the list is assigned, so an exception while building
            // leaves the models marked as not built.
            this.m_DESMetadataModelsInitialized = true;
        }

        protected virtual void CreateImageSegmentMetadataModels()
        {
            this.m_imageSegmentMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentImage, ISDModelCnst.StrNITFHeaderImageSegment(), ISDModelCnst.StrKeyCSMNITFMetadataImageSegment());
            this.m_ISMetadataModelsInitialized = true;
        }

        /// <summary>
        /// The file header is the one model of its kind; with no native data there is none.
        /// </summary>
        protected virtual void CreateNITFFileHeaderMetadataModel()
        {
            List<ISDMetadataModel> header = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentFileHeader, ISDModelCnst.StrNITFHeaderNITFFileHeader(), ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader());
            // Only the first model is kept; with no native data or no header segment the header
            // model is null but still marked as built.
            this.m_nitfFileHeaderMetadataModel = header.Count > 0 ? (NITFMetadataModel)header[0] : null;
            this.m_fileHeaderMetadataModelsInitialized = true;
        }

        protected virtual void CreateRESMetadataModels()
        {
            this.m_resMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentReservedExtension, ISDModelCnst.StrNITFHeaderReservedExtensionSegment(), ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment());
            this.m_RESMetadataModelsInitialized = true;
        }

        protected virtual void CreateReservedSegmentMetadataModels()
        {
            this.m_reservedSegmentMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentReserved, ISDModelCnst.StrNITFHeaderReservedSegment(), ISDModelCnst.StrKeyCSMNITFMetadataReservedSegment());
            this.m_RSMetadataModelsInitialized = true;
        }

        protected virtual void CreateTextSegmentMetadataModels()
        {
            this.m_textSegmentMetadataModels = CreateSegmentMetadataModels(NitfConstants.DataSegmentType.esriSegmentText, ISDModelCnst.StrNITFHeaderTextSegment(), ISDModelCnst.StrKeyCSMNITFMetadataTextSegment());
            this.m_TSMetadataModelsInitialized = true;
        }

        public override unsafe string GetImageIdentifier(int aImageSegmentIdx)
        {
            ImageSupportDataNITF* nitf = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
            // The negative check comes before the cast to uint, where -1 would turn into
            // 4294967295.
            if (nitf == null || aImageSegmentIdx < 0)
                return null;
            // A null identifier from the native engine becomes null here.
            sbyte* id = nitf_GetImageIdentifier(nitf, (uint)aImageSegmentIdx);
            string result = id == null ? null : new string(id);
            CppCLIGenericUtil.DeleteCString(&id);
            return result;
        }

        /// <summary>
        /// Returns -1 when no image segment carries the identifier.
        /// </summary>
        public override unsafe int GetImageSegmentIndex(string aUniqueImageSegmentID)
        {
            ImageSupportDataNITF* nitf = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
            // A null identifier or no native data gives -1 without scanning.
            if (nitf == null || aUniqueImageSegmentID == null)
                return -1;
            int count = nitf_GetNumOfSegments(nitf, (int)NitfConstants.DataSegmentType.esriSegmentImage);
            for (int i = 0; i < count; ++i)
            {
                // The scan is linear and stops at the first match, so with duplicate identifiers
                // the lowest index wins.
                if (aUniqueImageSegmentID.Trim() == GetImageIdentifier(i))
                    return i;
            }
            return -1;
        }

        public override unsafe bool GetMensurationCapabilities(ref bool aErrorPropagationCapable, ref bool aMonoscopicMensurationCapable, ref bool aMultiscopicMensurationCapable, ref bool aShadowMensurationCapable, ref bool aStereoscopicMensurationCapable, int aImageSegment, string aSensorModel)
        {
            ImageSupportDataNITF* nitf = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
            // A negative index, such as the -1 of an unknown identifier, returns false and leaves
            // every ref flag as the caller set it.
            if (nitf == null || aImageSegment < 0)
                return false;
            return nitf_GetMensurationCapabilities(nitf, (uint)aImageSegment, aSensorModel, ref aErrorPropagationCapable, ref aMonoscopicMensurationCapable, ref aMultiscopicMensurationCapable, ref aShadowMensurationCapable, ref aStereoscopicMensurationCapable);
        }

        public override bool GetMensurationCapabilities(ref bool aErrorPropagationCapable, ref bool aMonoscopicMensurationCapable, ref bool aMultiscopicMensurationCapable, ref bool aShadowMensurationCapable, ref bool aStereoscopicMensurationCapable, string aImageSegmentID, string aSensorModel)
        {
            // An identifier that no image segment carries becomes -1, so this overload then
            // returns false without calling the native engine.
            return GetMensurationCapabilities(ref aErrorPropagationCapable, ref aMonoscopicMensurationCapable, ref aMultiscopicMensurationCapable, ref aShadowMensurationCapable, ref aStereoscopicMensurationCapable, GetImageSegmentIndex(aImageSegmentID), aSensorModel);
        }

        public override unsafe string GetSensorType(int aImageSegmentIdx)
        {
            ImageSupportDataNITF* nitf = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
            // A negative index, no native data or a null native result all give the upper-case
            // unknown marker rather than null.
            if (nitf == null || aImageSegmentIdx < 0)
                return ISDModelCnst.StrUpperUnknown();
            sbyte* type = nitf_GetSensorType(nitf, (uint)aImageSegmentIdx);
            string result = type == null ? ISDModelCnst.StrUpperUnknown() : new string(type);
            CppCLIGenericUtil.DeleteCString(&type);
            return result;
        }

        public override string GetSensorType(string aImageUniqueID)
        {
            // An unknown identifier resolves to -1 and so returns the unknown marker.
            return GetSensorType(GetImageSegmentIndex(aImageUniqueID));
        }

        // Entry points of the native engine (declarations only).
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll", CharSet = CharSet.Ansi)]
        private static extern unsafe ImageSupportDataNITF* nitf_OpenImageSupportData(string aFileName);

        /// <summary>
        /// Returns the file size as reported by the native engine for the opened data.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe ulong nitf_GetFileSize(ImageSupportDataNITF* aISD);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe int nitf_GetCLEVEL(ImageSupportDataNITF* aISD);

        /// <summary>
        /// U1 marshals the return as a one-byte bool instead of the default four-byte Win32 BOOL.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool nitf_IsCloudCoverImageSegment(ImageSupportDataNITF* aISD, uint aImageSegment);

        /// <summary>
        /// Fills two parallel native arrays through the pointers and returns their length; the
        /// callers shown free them with nitf_ReleaseFieldTable, passing the same count.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe int nitf_GetFieldTable(int aNITFVersion, int aDataSegment, int aTable, sbyte*** aTags, int** aValues);

        /// <summary>
        /// Takes back the arrays that nitf_GetFieldTable allocated; the count must be the one that
        /// call returned.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe void nitf_ReleaseFieldTable(sbyte** aTags, int* aValues, int aCount);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe int nitf_GetNumOfSegments(ImageSupportDataNITF* aISD, int aDataSegment);

        /// <summary>
        /// The tag is marshalled as an ANSI string; the returned C string is owned by the caller,
        /// which frees it with DeleteCString after copying.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll", CharSet = CharSet.Ansi)]
        private static extern unsafe sbyte* nitf_GetFieldValue(ImageSupportDataNITF* aISD, int aDataSegment, uint aSegmentIdx, string aTag);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe sbyte* nitf_GetImageIdentifier(ImageSupportDataNITF* aISD, uint aImageSegment);

        /// <summary>
        /// Returns a C string that the caller copies and then frees with DeleteCString, as
        /// GetSensorType does.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe sbyte* nitf_GetSensorType(ImageSupportDataNITF* aISD, uint aImageSegment);

        /// <summary>
        /// Each capability flag is marshalled as a one-byte bool in both directions, so the native
        /// engine can overwrite the caller's values.
        /// </summary>
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool nitf_GetMensurationCapabilities(ImageSupportDataNITF* aISD, uint aImageSegment, string aSensorModel,
            [MarshalAs(UnmanagedType.U1)] ref bool aErrorPropagationCapable, [MarshalAs(UnmanagedType.U1)] ref bool aMonoscopicMensurationCapable,
            [MarshalAs(UnmanagedType.U1)] ref bool aMultiscopicMensurationCapable, [MarshalAs(UnmanagedType.U1)] ref bool aShadowMensurationCapable,
            [MarshalAs(UnmanagedType.U1)] ref bool aStereoscopicMensurationCapable);
    }
}
