/*
 * Central table of text keys, labels and numeric codes for NITF/NSIF metadata: segment keys,
 * segment header names, field requirement labels, file header version IDs, security classification
 * names and supported raster format names. Each private constant is reached only through a static
 * method named after it with a capital first letter, so callers can read the values but not change
 * them. Two enums describe NITF versions and security classifications, with static methods that
 * turn raw integers into them. A static constructor sets the two public integer codes before the
 * class is first used.
 */
using System;
using PulsarISD.SensorModel.CSM.Model;

namespace PulsarISD.SensorModel.CSM.Model
{   
    public class ISDModelCnst: IDisposable
    {      
        /// <summary>
        /// The keys for the reserved extension, data extension, reserved, image, graphic, symbol
        /// and text segments start with STD_, while the file header, label and TRE keys do not.
        /// </summary>
        private const string strKeyCSMNITFMetadataReservedExtensionSegment = "STD_RPC00-RP_RESERVED_EXTENSION_OPT";
        private const string strKeyCSMNITFMetadataDataExtensionSegment = "STD_RPC00-RP_DES";
        private const string strKeyCSMNITFMetadataReservedSegment = "STD_RPC00-RP_RESERVED_OPT";
        private const string strKeyCSMNITFMetadataNITFFileHeader = "RPC00-RP_NITF_FILEHEADER";
        private const string strKeyCSMNITFMetadataLabelSegment = "RPC00-RP_LABEL";
        private const string strKeyTRE = "RPC00-RP_NITF_TRE";

        private const string strKeyCSMNITFMetadataImageSegment = "STD_RPC00-RP_IMAGE";
        private const string strKeyCSMNITFMetadataGraphicSegment = "STD_RPC00-RP_GRAPHIC";
        private const string strKeyCSMNITFMetadataSymbolSegment = "STD_RPC00-RP_SYMBOL";
        private const string strKeyCSMNITFMetadataTextSegment = "STD_RPC00-RP_TEXT";
        private const string strNA = "N/A";
        /// <summary>
        /// Field requirement labels: the CONDITIONAL and REQUIRED families each have a SPACE_OK
        /// variant plus a separate XML output value that has its own accessor.
        /// </summary>
        private const string strNITFFieldTypeConditionalSpaceOK = "CONDITIONAL_SPACE_OK";
        private const string strNITFFieldTypeConditionalSpaceOKXmlOutput = "";
        private const string strNITFFieldTypeConditional = "CONDITIONAL";
        private const string strNITFFieldTypeOptional = "OPTIONAL";
        private const string strNITFFieldTypeRequiredSpaceOK = "REQUIRED_SPACE_OK";
        private const string strNITFFieldTypeRequiredSpaceOKXmlOutput = "";
        private const string strNITFFieldTypeRequired = "REQUIRED";
        private const string strNITFFieldTypeUnknown = "UNKNOWN";
        private const string strNITFHeaderDataExtensionSegment = "DES";
        private const string strNITFHeaderGraphicSegment = "GRAPHIC";
        /// <summary>
        /// Version identifiers in text form; nothing in this class converts them to the NITFVersion
        /// enum or to the IntNITFVersionNumber integers, so any link between them is kept only by
        /// naming.
        /// </summary>
        private const string strNITFHeaderIDNSIF10 = "NSIF01.0";
        private const string strNITFHeaderIDNITF20 = "NITF02.00";
        private const string strNITFHeaderIDNITF21 = "NITF02.10";
        private const string strNITFHeaderImageSegment = "IMAGE";
        private const string strNITFHeaderLabelSegment = "LABEL";
        private const string strNITFHeaderNITFFileHeader = "NITF FILE HEADER";
        private const string strNITFHeaderReservedExtensionSegment = "REE";
        private const string strNITFHeaderReservedSegment = "RESERVED";
        private const string strNITFHeaderSymbolSegment = "SYMBOL";
        private const string strNITFHeaderTaggedRecordExtension = "TRE";
        private const string strNITFHeaderTextSegment = "TEXT";
        /// <summary>
        /// The strSC and strSecurityClassification constants hold the same words in pairs, so both
        /// sets of accessors return equal text for each level.
        /// </summary>
        private const string strSCConfidential = "CONFIDENTIAL";
        private const string strSCSecret = "SECRET";
        private const string strSecurityClassificationConfidential = "CONFIDENTIAL";
        private const string strSecurityClassificationUnclassified = "UNCLASSIFIED";
        private const string strSecurityClassificationTopSecret = "TOP SECRET";
        private const string strSecurityClassificationSecret = "SECRET";
        private const string strSecurityClassificationRestricted = "RESTRICTED";
        private const string strSCRestricted = "RESTRICTED";
        private const string strSCTopSecret = "TOP SECRET";
        private const string strSCUnclassified = "UNCLASSIFIED";
        private const string strSupportedISDRasterFormatNITF = "NITF";
        private const string strSupportedISDRasterFormatTFRD = "COMMERCIAL_FORMAT_TFRD";
        /// <summary>
        /// Shared by StrUpperUnknown and StrSCUnknown, and returned by CsmPluginInfoModel for an
        /// unset sensor category or type.
        /// </summary>
        private const string strUpperUnknown = "UNKNOWN";
        /// <summary>
        /// Public, static and not readonly, so any code may overwrite these; the static constructor
        /// gives them their starting values.
        /// </summary>
        public static int CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL;
        public static int CODE_TRE_NITF_METADATA_MODEL;
        /// <summary>
        /// Values 20, 21 and 100 equal the integers from IntNITFVersionNumber20,
        /// IntNITFVersionNumber21 and IntNSIFVersionNumber10; version 11 has no matching integer
        /// method.
        /// </summary>
        public enum NITFVersion 
        {
            esriISDNITFVersionUninitialized = -2,
            esriISDNITFVersionUnknown = -1,
            esriISDNITFVersion11 = 11,
            esriISDNITFVersion20 = 20,
            esriISDNITFVersion21 = 21,
            esriISDNSIFVersion10 = 100
        }

        /// <summary>
        /// The numbers follow the alphabetical order of the names, not the level of classification,
        /// so comparing enum values does not rank sensitivity: Unclassified is 4 and TopSecret is
        /// 3.
        /// </summary>
        public enum SecurityClassification
        {
            esriSecurityClassificationUnknown = -1,
            esriSecurityClassificationConfidential = 0,
            esriSecurityClassificationRestricted = 1,
            esriSecurityClassificationSecret = 2,
            esriSecurityClassificationTopSecret = 3,
            esriSecurityClassificationUnclassified = 4
        }

        /// <summary>
        /// Integer forms of the versions, equal to the matching NITFVersion values, so their
        /// results can be passed to GetNITFVersion.
        /// </summary>
        public static int IntNITFVersionNumber20() { return 20; }
        public static int IntNITFVersionNumber21() { return 21; }
        public static int IntNITFVersionNumberUninitialized() { return -2; }
        public static int IntNITFVersionNumberUnknown() { return -1; }
        public static int IntNSIFVersionNumber10() { return 100; }

        /// <summary>
        /// Maps 11, 20, 21 and 100 to their enum members, and any other number gives Unknown. The
        /// Uninitialized value -2 also maps to Unknown, so
        /// GetNITFVersion(IntNITFVersionNumberUninitialized()) returns esriISDNITFVersionUnknown
        /// rather than esriISDNITFVersionUninitialized.
        /// </summary>
        public static NITFVersion GetNITFVersion(int aNITFVersion)
        {
	        switch (aNITFVersion)
	        {
	        case 11:
		        return NITFVersion.esriISDNITFVersion11;
	        case 20:
		        return NITFVersion.esriISDNITFVersion20;
	        case 21:
		        return NITFVersion.esriISDNITFVersion21;
	        case 100:
		        return NITFVersion.esriISDNSIFVersion10;
	        default:
		        return NITFVersion.esriISDNITFVersionUnknown;
	        }

        }
        
        /// <summary>
        /// Each accessor returns one private constant unchanged, pairing a public name with a
        /// single literal.
        /// </summary>
        public static string StrKeyCSMNITFMetadataDataExtensionSegment() { return strKeyCSMNITFMetadataDataExtensionSegment; }
        public static string StrKeyCSMNITFMetadataGraphicSegment() { return strKeyCSMNITFMetadataGraphicSegment; }
        public static string StrKeyCSMNITFMetadataImageSegment() { return strKeyCSMNITFMetadataImageSegment; }
        public static string StrKeyCSMNITFMetadataLabelSegment() { return strKeyCSMNITFMetadataLabelSegment; }
        public static string StrKeyCSMNITFMetadataNITFFileHeader() { return strKeyCSMNITFMetadataNITFFileHeader; }
        public static string StrKeyCSMNITFMetadataReservedExtensionSegment() { return strKeyCSMNITFMetadataReservedExtensionSegment; }
        public static string StrKeyCSMNITFMetadataReservedSegment() { return strKeyCSMNITFMetadataReservedSegment; }
        public static string StrKeyCSMNITFMetadataSymbolSegment() { return strKeyCSMNITFMetadataSymbolSegment; }
        public static string StrKeyCSMNITFMetadataTextSegment() { return strKeyCSMNITFMetadataTextSegment; }
        public static string StrKeyTRE() { return strKeyTRE; }
        public static string StrNA() { return strNA; }

        public static string StrNITFFieldTypeConditional() { return strNITFFieldTypeConditional; }
        public static string StrNITFFieldTypeConditionalSpaceOK() { return strNITFFieldTypeConditionalSpaceOK; }
        public static string StrNITFFieldTypeConditionalSpaceOKXmlOutput() { return strNITFFieldTypeConditionalSpaceOKXmlOutput; }
        public static string StrNITFFieldTypeOptional() { return strNITFFieldTypeOptional; }
        public static string StrNITFFieldTypeRequired() { return strNITFFieldTypeRequired; }
        public static string StrNITFFieldTypeRequiredSpaceOK() { return strNITFFieldTypeRequiredSpaceOK; }
        public static string StrNITFFieldTypeRequiredSpaceOKXmlOutput() { return strNITFFieldTypeRequiredSpaceOKXmlOutput; }
        public static string StrNITFFieldTypeUnknown() { return strNITFFieldTypeUnknown; }
        
        public static string StrNITFHeaderDataExtensionSegment() { return strNITFHeaderDataExtensionSegment; }
        public static string StrNITFHeaderGraphicSegment() { return strNITFHeaderGraphicSegment; }
        public static string StrNITFHeaderIDNITF20() { return strNITFHeaderIDNITF20; }
        public static string StrNITFHeaderIDNITF21() { return strNITFHeaderIDNITF21; }
        public static string StrNITFHeaderIDNSIF10() { return strNITFHeaderIDNSIF10; }
        public static string StrNITFHeaderImageSegment() { return strNITFHeaderImageSegment; }
        public static string StrNITFHeaderLabelSegment() { return strNITFHeaderLabelSegment; }
        public static string StrNITFHeaderNITFFileHeader() { return strNITFHeaderNITFFileHeader; }
        public static string StrNITFHeaderReservedExtensionSegment() { return strNITFHeaderReservedExtensionSegment; }
        public static string StrNITFHeaderReservedSegment() { return strNITFHeaderReservedSegment; }
        public static string StrNITFHeaderSymbolSegment() { return strNITFHeaderSymbolSegment; }
        public static string StrNITFHeaderTaggedRecordExtension() { return strNITFHeaderTaggedRecordExtension; }
        public static string StrNITFHeaderTextSegment() { return strNITFHeaderTextSegment; }

        public static string StrSCConfidential() { return strSCConfidential; }
        public static string StrSCRestricted() { return strSCRestricted; }
        public static string StrSCSecret() { return strSCSecret; }
        public static string StrSCTopSecret() { return strSCTopSecret; }
        public static string StrSCUnclassified() { return strSCUnclassified; }
        /// <summary>
        /// Returns the same UNKNOWN text as StrUpperUnknown, because there is no separate constant
        /// for an unknown classification.
        /// </summary>
        public static string StrSCUnknown() { return strUpperUnknown; }
        public static string StrSecurityClassificationConfidential() { return strSecurityClassificationConfidential; }
        public static string StrSecurityClassificationRestricted() { return strSecurityClassificationRestricted; }
        public static string StrSecurityClassificationSecret() { return strSecurityClassificationSecret; }
        public static string StrSecurityClassificationTopSecret() { return strSecurityClassificationTopSecret; }
        public static string StrSecurityClassificationUnclassified() { return strSecurityClassificationUnclassified; }
        public static string StrSupportedISDRasterFormatNITF() { return strSupportedISDRasterFormatNITF; }
        public static string StrSupportedISDRasterFormatTFRD() { return strSupportedISDRasterFormatTFRD; }
        public static string StrUpperUnknown() { return strUpperUnknown; }

        /// <summary>
        /// Runs once, before any static member is first used, so the codes read as 1 for TRE and 0
        /// for the STD data segment from the first access.
        /// </summary>
        static ISDModelCnst()
        {
            CODE_TRE_NITF_METADATA_MODEL = 1;
            CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL = 0;
        }

        /// <summary>
        /// Maps 0 to 4 onto the matching enum members and every other integer, negative ones
        /// included, to Unknown (-1). Example: 3 gives TopSecret and 5 gives Unknown.
        /// </summary>
        public static SecurityClassification GetSecurityClassification(int aSC)
        {
            switch (aSC)
            {
                case 0:
                    return SecurityClassification.esriSecurityClassificationConfidential;
                case 1:
		                return SecurityClassification.esriSecurityClassificationRestricted;
                case 2:
		                return SecurityClassification.esriSecurityClassificationSecret;
                case 3:
		                return SecurityClassification.esriSecurityClassificationTopSecret;
                case 4:
                        return SecurityClassification.esriSecurityClassificationUnclassified;
                default:
                        return SecurityClassification.esriSecurityClassificationUnknown;

            }
        }

        //IMPLEMENT IDISPOSABLE
        protected virtual void Dispose(bool aManagedResource)
        {
        }

        /// <summary>
        /// Because the constructor is private, no instance can be made outside the class, and
        /// Dispose(bool) is empty, so this call releases nothing and only follows the standard
        /// pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private ISDModelCnst()
        {
        }//private constructor in order to prevent instantiation

    }
}
