/*
 * Holds the fixed strings and numbers the ISD view-model classes use: file-dialog filters, NITF
 * field names, segment group captions, display prefixes, context-menu captions and
 * security-classification labels. Most NITF-specific values are read from ISDModelCnst rather than
 * written here, so the view layer and the model layer share one definition of header IDs, version
 * numbers, metadata keys and field types. All members are static readonly and are set when the
 * type is first used, in the order written. Nothing here changes at run time, and the class itself
 * cannot be instantiated.
 */
using PulsarISD.SensorModel.CSM.Model;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	/// <summary>
	/// Static holder only; the private constructor at the end blocks creating instances, so every
	/// member is reached through the type name.
	/// </summary>
	public class ISDViewModelCnst
	{
		#region Constants...

		/// <summary>
		/// Identifier string for the radar dock pane, passed to the host application to locate that
		/// pane.
		/// </summary>
		public static readonly string STR_RADAR_DOCK_PANE_ID = "esri_datasourcesraster_radarDockPane";

		/// <summary>
		/// Standard file-dialog filter in "description|patterns" form. The patterns are separated
		/// by semicolons, and wildcards inside a pattern such as *.r0_PART_*_OF_* match split-part
		/// file names.
		/// </summary>
		public static readonly string OPEN_ISD_FILES_FILTER = "Image Support Data (ISD) Files|*.c0;*.isd;*.nitf;*.ntf;*.r0;*.r0_PART_*_OF_*;*.r0.tfd;*.r0.tfrd;*.r1;*.r2;*.r3;*.r4;*.r5;*.r6;*.r7;*.tfd;*.tfrd;*.tfrd4.3";
		/// <summary>
		/// The same pattern list as OPEN_ISD_FILES_FILTER without the description and bar, for code
		/// that matches patterns directly rather than feeding a dialog. Both strings must be edited
		/// together to stay in step.
		/// </summary>
		public static readonly string OPEN_ISD_FILES_FILTERX = "*.c0;*.isd;*.nitf;*.ntf;*.r0;*.r0_PART_*_OF_*;*.r0.tfd;*.r0.tfrd;*.r1;*.r2;*.r3;*.r4;*.r5;*.r6;*.r7;*.tfd;*.tfrd;*.tfrd4.3";
		/// <summary>
		/// Narrower filter that keeps only the NITF-style extensions (.nitf, .ntf and .r0 to .r7
		/// with split parts) and drops .c0, .isd and the tfd/tfrd forms.
		/// </summary>
		public static readonly string OPEN_NITF_ISD_FILES_FILTER = "NITF Image Support Data (ISD) Files|*.nitf;*.ntf;*.r0;*.r0_PART_*_OF_*;*.r1;*.r2;*.r3;*.r4;*.r5;*.r6;*.r7";

		public static readonly string STR_MENSURATION_ISD_DATASET_NAME = "";
		public static readonly string STR_MENSURATION_ISD_DATASET_NAME_NITF = "";

		/// <summary>
		/// Copied from ISDModelCnst at type initialization, so this value can never drift from the
		/// model's code for the two NITF metadata sources.
		/// </summary>
		internal static readonly int CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL = ISDModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL;
		internal static readonly int CODE_TRE_NITF_METADATA_MODEL = ISDModelCnst.CODE_TRE_NITF_METADATA_MODEL;

		/// <summary>
		/// NITF 2.0 data extension segment field names. NITF 2.1 uses different names for the same
		/// roles (DESID and DECLAS below), so lookups must pick the set that matches the file's
		/// version.
		/// </summary>
		internal static readonly string NITF20_DES_FIELD_DESCLAS = "DESCLAS";
		internal static readonly string NITF20_DES_FIELD_DESTAG = "DESTAG";

		internal static readonly string NITF20_IS_FIELD_IID = "IID";

		internal static readonly string NITF20_LS_FIELD_LID = "LID";
		internal static readonly string NITF20_LS_FIELD_LSCLAS = "LSCLAS";

		internal static readonly string NITF20_SS_FIELD_SID = "SID";
		internal static readonly string NITF20_SS_FIELD_SSCLAS = "SSCLAS";

		/// <summary>
		/// NITF 2.1 counterparts of the 2.0 DES fields above; note that DECLAS here differs from
		/// the 2.0 DESCLAS by one letter.
		/// </summary>
		internal static readonly string NITF21_DES_FIELD_DESID = "DESID";
		internal static readonly string NITF21_DES_FIELD_DECLAS = "DECLAS";

		/// <summary>
		/// The NITF 2.1 graphic segment fields carry the same strings as the NITF 2.0 symbol
		/// segment fields (SID, SSCLAS), so one string can serve both, chosen by version.
		/// </summary>
		internal static readonly string NITF21_GS_FIELD_SID = "SID";
		internal static readonly string NITF21_GS_FIELD_SSCLAS = "SSCLAS";

		/// <summary>
		/// In NITF 2.1 the image identifier field is IID1, unlike the 2.0 IID above.
		/// </summary>
		internal static readonly string NITF21_IS_FIELD_IID1 = "IID1";
		internal static readonly string NITF21_IS_FIELD_RECLAS = "RECLAS";

		/// <summary>
		/// File-header security classification field, shared across versions because it has no
		/// 20/21 prefix.
		/// </summary>
		internal static readonly string NITF_FILE_HEADER_FIELD_FSCLAS = "FSCLAS";

		/// <summary>
		/// Header ID strings come from ISDModelCnst calls. An exception thrown by any of these
		/// calls would surface as a type-initialization failure the first time this class is
		/// touched.
		/// </summary>
		internal static readonly string NITF_HEADER_ID_NITF20 = ISDModelCnst.StrNITFHeaderIDNITF20();
		internal static readonly string NITF_HEADER_ID_NITF21 = ISDModelCnst.StrNITFHeaderIDNITF21();
		internal static readonly string NITF_HEADER_ID_NSIF10 = ISDModelCnst.StrNITFHeaderIDNSIF10();

		internal static readonly string NITF_IS_FIELD_ISCLAS = "ISCLAS";

		internal static readonly string NITF_RES_FIELD_RESID = "RESID";

		internal static readonly string NITF_TS_FIELD_TEXTID = "TEXTID";
		internal static readonly string NITF_TS_FIELD_TSCLAS = "TSCLAS";

		/// <summary>
		/// Classification values as read from NITF fields, taken from one set of ISDModelCnst
		/// methods. STR_SC_* further down comes from a separate set that also has an unknown entry.
		/// </summary>
		internal static readonly string NITF_SC_CONFIDENTIAL = ISDModelCnst.StrSecurityClassificationConfidential();
		internal static readonly string NITF_SC_RESTRICTED = ISDModelCnst.StrSecurityClassificationRestricted();
		internal static readonly string NITF_SC_SECRET = ISDModelCnst.StrSecurityClassificationSecret();
		internal static readonly string NITF_SC_TOP_SECRET = ISDModelCnst.StrSecurityClassificationTopSecret();
		internal static readonly string NITF_SC_UNCLASSIFIED = ISDModelCnst.StrSecurityClassificationUnclassified();

		/// <summary>
		/// Opening text of a bracketed segment label; the number and closing bracket are appended
		/// by the caller.
		/// </summary>
		public static readonly string STR_SEGMENT = "[segment ";
		internal static readonly string STR_CATEGORY = "Category";
		internal static readonly string STR_CSM_PLUGINS_NAME = "CSM Plugins";
		internal static readonly string STR_DATA = "DATA";
		/// <summary>
		/// Same value as string.Empty, named so that comparisons and defaults read uniformly with
		/// the other constants.
		/// </summary>
		internal static readonly string STR_EMPTY = string.Empty;
		/// <summary>
		/// A pair of double-quote characters, so an empty field value shows up visibly as "" in
		/// display output instead of as nothing.
		/// </summary>
		internal static readonly string STR_DISP_EMPTY_STR = "\"\"";
		/// <summary>
		/// Attribute-start fragments, each ending in an opening quote; the value and closing quote
		/// must be appended by the code that builds the line.
		/// </summary>
		internal static readonly string STR_DISP_OUTPUT_FIELD = "field=\"";
		internal static readonly string STR_DISP_OUTPUT_NAME = "name=\"";
		internal static readonly string STR_DISP_OUTPUT_SIZE = "size=\"";
		internal static readonly string STR_DISP_OUTPUT_TYPE = "type=\"";
		internal static readonly string STR_DISP_OUTPUT_VALUE = "value=\"";
		/// <summary>
		/// Opening and closing tag text for file-header field elements; the opening text lacks
		/// '&gt;' so attributes can follow before the tag is closed.
		/// </summary>
		internal static readonly string STR_DISP_XML_NITF_FILE_HEADER_FIELD_BEGIN = "<FHField";
		/// <summary>
		/// Fallback display names used when a file name cannot be obtained from the path.
		/// </summary>
		internal static readonly string STR_ISD_NITF_UNKNOWN_FILE_NAME = "Unknown NITF File Name";
		internal static readonly string STR_ISD_SET = "Image Support Data (ISD) Set";
		internal static readonly string STR_ISD_TFRD_UNKNOWN_FILE_NAME = "Unknown TFRD File Name";
		internal static readonly string STR_LIB_DIR = "Library Directory";
		internal static readonly string STR_LIB_NAME = "Library Name";
		internal static readonly string STR_MANUFACTURER = "Manufacturer";
		internal static readonly string STR_NITF_DES_GROUP = "Data Extension Segments";
		internal static readonly string STR_NITF_GS_GROUP = "Graphic Segments";
		internal static readonly string STR_NITF_IS_GROUP = "Image Segments";
		internal static readonly string STR_NITF_LS_GROUP = "Label Segments";
		internal static readonly string STR_NITF_SS_GROUP = "Symbol Segments";
		internal static readonly string STR_NITF_TRE_GROUP = "Tagged Record Extensions (TRE)";
		internal static readonly string STR_NITF_TS_GROUP = "Text Segments";
		internal static readonly string STR_NO_DESC_AVAIL = "No descriptions available.";
		internal static readonly string STR_PLUGIN_NAME = "Plugin Name";
		internal static readonly string STR_PLUGIN_RELEASE_DATE = "Plugin Release Date";
		internal static readonly string STR_SENSOR_MODELS = "Sensor Models";
		internal static readonly string STR_SENSOR_TYPE = "Sensor Type";
		/// <summary>
		/// Caption prefixes ending in ": " so a value or count can be concatenated directly, for
		/// example "image segment(s): " followed by 3.
		/// </summary>
		internal static readonly string STR_TT_COMPLEXITY_LEVEL = "complexity level: ";
		internal static readonly string STR_TT_COMPLIANCE_LEVEL = "compliance level: ";
		internal static readonly string STR_TT_FILE_LENGTH = "file length: ";
		internal static readonly string STR_TT_FILE_SECURITY_CLASSIFICATION = "file security classification: ";
		internal static readonly string STR_TT_NITF_DES = "data extension segment(s): ";
		internal static readonly string STR_TT_NITF_GS = "graphic segment(s): ";
		internal static readonly string STR_TT_NITF_IS = "image segment(s): ";
		internal static readonly string STR_TT_NITF_LS = "label segment(s): ";
		internal static readonly string STR_TT_NITF_SS = "symbol segment(s): ";
		internal static readonly string STR_TT_NITF_TS = "text segment(s): ";
		internal static readonly string STR_UNPROCESSED_DATA_STREAM = "Unprocessed Data Stream";
		internal static readonly string XML_NITF_FILE_HEADER_FIELD_END = "</FHField>";

		/// <summary>
		/// Version numbers, including the unknown sentinel, come from ISDModelCnst so comparisons
		/// against model results use identical integers.
		/// </summary>
		public static readonly string STR_UPPER_UNKNOWN = ISDModelCnst.StrUpperUnknown();
		public static readonly int NITF_VERSION_NUMBER_20 = ISDModelCnst.IntNITFVersionNumber20();
		public static readonly int NITF_VERSION_NUMBER_21 = ISDModelCnst.IntNITFVersionNumber21();
		public static readonly int NITF_VERSION_NUMBER_UNKNOWN = ISDModelCnst.IntNITFVersionNumberUnknown();
		public static readonly int NSIF_VERSION_NUMBER_10 = ISDModelCnst.IntNSIFVersionNumber10();

		/// <summary>
		/// Keys for looking up each kind of NITF metadata block in the model's data, one per
		/// segment type plus the file header and TRE.
		/// </summary>
		public static readonly string KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment();
		public static readonly string KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataGraphicSegment();
		public static readonly string KEY_CSM_NITF_METADATA_IMAGE_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataImageSegment();
		public static readonly string KEY_CSM_NITF_METADATA_LABEL_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment();
		public static readonly string KEY_CSM_NITF_METADATA_NITF_FILE_HEADER = ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader();
		public static readonly string KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment();
		public static readonly string KEY_CSM_NITF_METADATA_RESERVED_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataReservedSegment();
		public static readonly string KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataSymbolSegment();
		public static readonly string KEY_CSM_NITF_METADATA_TEXT_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataTextSegment();
		public static readonly string KEY_TRE = ISDModelCnst.StrKeyTRE();
		/// <summary>
		/// Field-type markers from ISDModelCnst. The *_XML_OUTPUT variants are separate strings, so
		/// XML output may spell a type differently from the in-memory marker.
		/// </summary>
		public static readonly string NITF_FIELD_TYPE_CONDITIONAL = ISDModelCnst.StrNITFFieldTypeConditional();
		public static readonly string NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK = ISDModelCnst.StrNITFFieldTypeConditionalSpaceOK();
		public static readonly string NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK_XML_OUTPUT = ISDModelCnst.StrNITFFieldTypeConditionalSpaceOKXmlOutput();
		public static readonly string NITF_FIELD_TYPE_OPTIONAL = ISDModelCnst.StrNITFFieldTypeOptional();
		public static readonly string NITF_FIELD_TYPE_REQUIRED = ISDModelCnst.StrNITFFieldTypeRequired();
		public static readonly string NITF_FIELD_TYPE_REQUIRED_SPACE_OK = ISDModelCnst.StrNITFFieldTypeRequiredSpaceOK();
		public static readonly string NITF_FIELD_TYPE_REQUIRED_SPACE_OK_XML_OUTPUT = ISDModelCnst.StrNITFFieldTypeRequiredSpaceOKXmlOutput();
		public static readonly string NITF_FIELD_TYPE_UNKNOWN = ISDModelCnst.StrNITFFieldTypeUnknown();
		/// <summary>
		/// Captions for the context-menu operations offered on an ISD item; the trailing ellipsis
		/// marks the one that opens further input.
		/// </summary>
		public static readonly string OPER_NITF_ADD_TO_MS = "Add This ISD to a Mensuration Session...";
		public static readonly string OPER_NITF_REMOVE_FROM_SYS = "Remove From the System";
		public static readonly string OPER_NITF_SHOW_2ND_TARGET_INFO = "Show Secondary Target Information";
		public static readonly string OPER_NITF_SHOW_DERIVED_IMG_TARGET_INFO = "Show Derived-Image Target Information";
		/// <summary>
		/// Short collection names for grouping ISDs by type.
		/// </summary>
		public static readonly string STR_ISD_SET_NITF = "NITFs";
		public static readonly string STR_ISD_SET_TFRD = "TFRDs";
		/// <summary>
		/// Header captions for each NITF structure, taken from ISDModelCnst so the display matches
		/// the model's labels.
		/// </summary>
		public static readonly string STR_NITF_HEADER_DATA_EXTENSION_SEGMENT = ISDModelCnst.StrNITFHeaderDataExtensionSegment();
		public static readonly string STR_NITF_HEADER_GRAPHIC_SEGMENT = ISDModelCnst.StrNITFHeaderGraphicSegment();
		public static readonly string STR_NITF_HEADER_IMAGE_SEGMENT = ISDModelCnst.StrNITFHeaderImageSegment();
		public static readonly string STR_NITF_HEADER_LABEL_SEGMENT = ISDModelCnst.StrNITFHeaderLabelSegment();
		public static readonly string STR_NITF_HEADER_NITF_FILE_HEADER = ISDModelCnst.StrNITFHeaderNITFFileHeader();
		public static readonly string STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT = ISDModelCnst.StrNITFHeaderReservedExtensionSegment();
		public static readonly string STR_NITF_HEADER_RESERVED_SEGMENT = ISDModelCnst.StrNITFHeaderReservedSegment();
		public static readonly string STR_NITF_HEADER_SYMBOL_SEGMENT = ISDModelCnst.StrNITFHeaderSymbolSegment();
		public static readonly string STR_NITF_HEADER_TAGGED_RECORD_EXTENSION = ISDModelCnst.StrNITFHeaderTaggedRecordExtension();
		public static readonly string STR_NITF_HEADER_TEXT_SEGMENT = ISDModelCnst.StrNITFHeaderTextSegment();
		/// <summary>
		/// Canonical type strings for the two supported ISD formats. ISDViewModelCollection accepts
		/// only these two values as a collection type.
		/// </summary>
		public static readonly string STR_SUPPORTED_ISD_RASTER_FORMAT_NITF = ISDModelCnst.StrSupportedISDRasterFormatNITF();
		public static readonly string STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD = ISDModelCnst.StrSupportedISDRasterFormatTFRD();
		/// <summary>
		/// Display forms of the classification levels plus an unknown entry, read from a different
		/// ISDModelCnst method set than NITF_SC_*.
		/// </summary>
		public static readonly string STR_SC_CONFIDENTIAL = ISDModelCnst.StrSCConfidential();
		public static readonly string STR_SC_RESTRICTED = ISDModelCnst.StrSCRestricted();
		public static readonly string STR_SC_SECRET = ISDModelCnst.StrSCSecret();
		public static readonly string STR_SC_TOP_SECRET = ISDModelCnst.StrSCTopSecret();
		public static readonly string STR_SC_UNCLASSIFIED = ISDModelCnst.StrSCUnclassified();
		public static readonly string STR_SC_UNKNOWN = ISDModelCnst.StrSCUnknown();
		#endregion // Constants...

		#region Constructors...
		/// <summary>
		/// Private so the constants class is never instantiated.
		/// </summary>
		private ISDViewModelCnst()
		{
		}
		#endregion // Constructors...
	}
}
