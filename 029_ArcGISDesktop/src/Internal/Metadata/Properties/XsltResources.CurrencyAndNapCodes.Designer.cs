namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    using System;
    
    
    internal partial class XsltResources {
        
        public static string CODE_MD_MediumNameCode_NAP_022 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_022", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_023 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_023", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_024 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_024", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_025 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_025", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_026 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_026", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_027 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_027", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_028 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_028", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_029 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_029", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_030 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_030", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_031 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_031", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_MediumNameCode_NAP_032 {
            get {
                return GetResourceString("CODE_MD_MediumNameCode_NAP_032", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_ProgressCode_NAP_008 {
            get {
                return GetResourceString("CODE_MD_ProgressCode_NAP_008", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_009 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_009", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_010 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_010", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_011 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_011", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_012 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_012", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_013 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_013", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_014 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_014", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MD_RestrictionCode_NAP_015 {
            get {
                return GetResourceString("CODE_MD_RestrictionCode_NAP_015", System.Array.Empty<string>());
            }
        }
        
        public static string asGraFileSrc {
            get {
                return GetResourceString("asGraFileSrc", System.Array.Empty<string>());
            }
        }
        
        public static string asSwDevFileSrc {
            get {
                return GetResourceString("asSwDevFileSrc", System.Array.Empty<string>());
            }
        }
        
        public static string idBrowsing {
            get {
                return GetResourceString("idBrowsing", System.Array.Empty<string>());
            }
        }
        
        public static string idCollaborator {
            get {
                return GetResourceString("idCollaborator", System.Array.Empty<string>());
            }
        }
        
        public static string idConfidential {
            get {
                return GetResourceString("idConfidential", System.Array.Empty<string>());
            }
        }
        
        public static string idConfigKeyword {
            get {
                return GetResourceString("idConfigKeyword", System.Array.Empty<string>());
            }
        }
        
        public static string idDigitalAudio {
            get {
                return GetResourceString("idDigitalAudio", System.Array.Empty<string>());
            }
        }
        
        public static string idDigitalDiagram {
            get {
                return GetResourceString("idDigitalDiagram", System.Array.Empty<string>());
            }
        }
        
        public static string idDigitalMultiMed {
            get {
                return GetResourceString("idDigitalMultiMed", System.Array.Empty<string>());
            }
        }
        
        public static string idEditor {
            get {
                return GetResourceString("idEditor", System.Array.Empty<string>());
            }
        }
        
        public static string idEmailService {
            get {
                return GetResourceString("idEmailService", System.Array.Empty<string>());
            }
        }
        
        public static string idFileAccess {
            get {
                return GetResourceString("idFileAccess", System.Array.Empty<string>());
            }
        }
        
        public static string idForOfficialUseOnly {
            get {
                return GetResourceString("idForOfficialUseOnly", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyAudio {
            get {
                return GetResourceString("idHardcopyAudio", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyCardMicrofilm {
            get {
                return GetResourceString("idHardcopyCardMicrofilm", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyDiagram {
            get {
                return GetResourceString("idHardcopyDiagram", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyDiazo {
            get {
                return GetResourceString("idHardcopyDiazo", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyDiazoPolyester08 {
            get {
                return GetResourceString("idHardcopyDiazoPolyester08", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyMicrofilm240 {
            get {
                return GetResourceString("idHardcopyMicrofilm240", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyMicrofilm35 {
            get {
                return GetResourceString("idHardcopyMicrofilm35", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyMicrofilm70 {
            get {
                return GetResourceString("idHardcopyMicrofilm70", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyMicrofilmGeneral {
            get {
                return GetResourceString("idHardcopyMicrofilmGeneral", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyMicrofilmMicrofiche {
            get {
                return GetResourceString("idHardcopyMicrofilmMicrofiche", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyMultiMed {
            get {
                return GetResourceString("idHardcopyMultiMed", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyNegativePhoto {
            get {
                return GetResourceString("idHardcopyNegativePhoto", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyPaper {
            get {
                return GetResourceString("idHardcopyPaper", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyPhoto {
            get {
                return GetResourceString("idHardcopyPhoto", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopyTracedPaper {
            get {
                return GetResourceString("idHardcopyTracedPaper", System.Array.Empty<string>());
            }
        }
        
        public static string idHardDisk {
            get {
                return GetResourceString("idHardDisk", System.Array.Empty<string>());
            }
        }
        
        public static string idIsComposedOf {
            get {
                return GetResourceString("idIsComposedOf", System.Array.Empty<string>());
            }
        }
        
        public static string idLicenseDistributor {
            get {
                return GetResourceString("idLicenseDistributor", System.Array.Empty<string>());
            }
        }
        
        public static string idLicenseEndUser {
            get {
                return GetResourceString("idLicenseEndUser", System.Array.Empty<string>());
            }
        }
        
        public static string idLicenseUnrestricted {
            get {
                return GetResourceString("idLicenseUnrestricted", System.Array.Empty<string>());
            }
        }
        
        public static string idMediator {
            get {
                return GetResourceString("idMediator", System.Array.Empty<string>());
            }
        }
        
        public static string idPrivacy {
            get {
                return GetResourceString("idPrivacy", System.Array.Empty<string>());
            }
        }
        
        public static string idProposed {
            get {
                return GetResourceString("idProposed", System.Array.Empty<string>());
            }
        }
        
        public static string idRightsHolder {
            get {
                return GetResourceString("idRightsHolder", System.Array.Empty<string>());
            }
        }
        
        public static string idSemiMonthly {
            get {
                return GetResourceString("idSemiMonthly", System.Array.Empty<string>());
            }
        }
        
        public static string idSensitive {
            get {
                return GetResourceString("idSensitive", System.Array.Empty<string>());
            }
        }
        
        public static string idSensitivity {
            get {
                return GetResourceString("idSensitivity", System.Array.Empty<string>());
            }
        }
        
        public static string idStatutory {
            get {
                return GetResourceString("idStatutory", System.Array.Empty<string>());
            }
        }
        
        public static string idUDF {
            get {
                return GetResourceString("idUDF", System.Array.Empty<string>());
            }
        }
        
        public static string idUpload {
            get {
                return GetResourceString("idUpload", System.Array.Empty<string>());
            }
        }
        
        public static string idUSBFlashDrive {
            get {
                return GetResourceString("idUSBFlashDrive", System.Array.Empty<string>());
            }
        }
        
        public static string idViewpointSpacingX {
            get {
                return GetResourceString("idViewpointSpacingX", System.Array.Empty<string>());
            }
        }
        
        public static string idViewpointSpacingY {
            get {
                return GetResourceString("idViewpointSpacingY", System.Array.Empty<string>());
            }
        }
        
        public static string idVoxel {
            get {
                return GetResourceString("idVoxel", System.Array.Empty<string>());
            }
        }
        
        public static string idWebMapService {
            get {
                return GetResourceString("idWebMapService", System.Array.Empty<string>());
            }
        }
        
        public static string idWebService {
            get {
                return GetResourceString("idWebService", System.Array.Empty<string>());
            }
        }
        
        public static string productKeys {
            get {
                return GetResourceString("productKeys", System.Array.Empty<string>());
            }
        }
        
        public static string subTopicCatKeys {
            get {
                return GetResourceString("subTopicCatKeys", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceAccessProperties {
            get {
                return GetResourceString("idServiceAccessProperties", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceCoupledResource {
            get {
                return GetResourceString("idServiceCoupledResource", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceCouplingType {
            get {
                return GetResourceString("idServiceCouplingType", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceDCPtype {
            get {
                return GetResourceString("idServiceDCPtype", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceOperation {
            get {
                return GetResourceString("idServiceOperation", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceOperationDescription {
            get {
                return GetResourceString("idServiceOperationDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceOperationInvocationName {
            get {
                return GetResourceString("idServiceOperationInvocationName", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceOperationName {
            get {
                return GetResourceString("idServiceOperationName", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameter {
            get {
                return GetResourceString("idServiceParameter", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameterDescription {
            get {
                return GetResourceString("idServiceParameterDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameterDirection {
            get {
                return GetResourceString("idServiceParameterDirection", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameterName {
            get {
                return GetResourceString("idServiceParameterName", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameterOptionality {
            get {
                return GetResourceString("idServiceParameterOptionality", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameterRepeatability {
            get {
                return GetResourceString("idServiceParameterRepeatability", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceParameterValueType {
            get {
                return GetResourceString("idServiceParameterValueType", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceResourceIdentifier {
            get {
                return GetResourceString("idServiceResourceIdentifier", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceType {
            get {
                return GetResourceString("idServiceType", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceTypeVersion {
            get {
                return GetResourceString("idServiceTypeVersion", System.Array.Empty<string>());
            }
        }
        
        public static string idServiceType_codespace {
            get {
                return GetResourceString("idServiceType_codespace", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_AssociationTypeCode_001 {
            get {
                return GetResourceString("CODE_DS_AssociationTypeCode_001", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_AssociationTypeCode_002 {
            get {
                return GetResourceString("CODE_DS_AssociationTypeCode_002", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_AssociationTypeCode_003 {
            get {
                return GetResourceString("CODE_DS_AssociationTypeCode_003", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_AssociationTypeCode_004 {
            get {
                return GetResourceString("CODE_DS_AssociationTypeCode_004", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_AssociationTypeCode_005 {
            get {
                return GetResourceString("CODE_DS_AssociationTypeCode_005", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_AssociationTypeCode_006 {
            get {
                return GetResourceString("CODE_DS_AssociationTypeCode_006", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_001 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_001", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_002 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_002", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_003 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_003", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_004 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_004", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_005 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_005", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_006 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_006", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_007 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_007", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_008 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_008", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_009 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_009", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_010 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_010", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_011 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_011", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_012 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_012", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_013 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_013", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_014 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_014", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_DS_InitiativeTypeCode_015 {
            get {
                return GetResourceString("CODE_DS_InitiativeTypeCode_015", System.Array.Empty<string>());
            }
        }
        
        public static string idCountryName_BES {
            get {
                return GetResourceString("idCountryName_BES", System.Array.Empty<string>());
            }
        }
        
        public static string idCountryName_CUW {
            get {
                return GetResourceString("idCountryName_CUW", System.Array.Empty<string>());
            }
        }
        
        public static string idCountryName_SXM {
            get {
                return GetResourceString("idCountryName_SXM", System.Array.Empty<string>());
            }
        }
        
        public static string idExtentEast_ItemDescription {
            get {
                return GetResourceString("idExtentEast_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idExtentNorth_ItemDescription {
            get {
                return GetResourceString("idExtentNorth_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idExtentSouth_ItemDescription {
            get {
                return GetResourceString("idExtentSouth_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idExtentWest_ItemDescription {
            get {
                return GetResourceString("idExtentWest_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idExtent_ItemDescription {
            get {
                return GetResourceString("idExtent_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idNoExtentForItem {
            get {
                return GetResourceString("idNoExtentForItem", System.Array.Empty<string>());
            }
        }
        
        public static string idNoScaleRangeForItem {
            get {
                return GetResourceString("idNoScaleRangeForItem", System.Array.Empty<string>());
            }
        }
        
        public static string idScaleRangeMax_ItemDescription {
            get {
                return GetResourceString("idScaleRangeMax_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idScaleRangeMin_ItemDescription {
            get {
                return GetResourceString("idScaleRangeMin_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idScaleRange_ItemDescription {
            get {
                return GetResourceString("idScaleRange_ItemDescription", System.Array.Empty<string>());
            }
        }
        
        public static string idTopArcGISTooltip {
            get {
                return GetResourceString("idTopArcGISTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string idTopFGDCTooltip {
            get {
                return GetResourceString("idTopFGDCTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string idAggregateIdentifier {
            get {
                return GetResourceString("idAggregateIdentifier", System.Array.Empty<string>());
            }
        }
        
        public static string idAggregateInfo {
            get {
                return GetResourceString("idAggregateInfo", System.Array.Empty<string>());
            }
        }
        
        public static string idAggregateName {
            get {
                return GetResourceString("idAggregateName", System.Array.Empty<string>());
            }
        }
        
        public static string idAssociationType {
            get {
                return GetResourceString("idAssociationType", System.Array.Empty<string>());
            }
        }
        
        public static string idInitiativeType {
            get {
                return GetResourceString("idInitiativeType", System.Array.Empty<string>());
            }
        }
        
        public static string itemLocationLinkage {
            get {
                return GetResourceString("itemLocationLinkage", System.Array.Empty<string>());
            }
        }
        
        public static string itemLocationProtocol {
            get {
                return GetResourceString("itemLocationProtocol", System.Array.Empty<string>());
            }
        }
        
        public static string Base64 {
            get {
                return GetResourceString("Base64", System.Array.Empty<string>());
            }
        }
        
        public static string detailed {
            get {
                return GetResourceString("detailed", System.Array.Empty<string>());
            }
        }
        
        public static string enttypt {
            get {
                return GetResourceString("enttypt", System.Array.Empty<string>());
            }
        }
        
        public static string subtypeNoDefaultValue {
            get {
                return GetResourceString("subtypeNoDefaultValue", System.Array.Empty<string>());
            }
        }
        
        public static string ThumbnailType {
            get {
                return GetResourceString("ThumbnailType", System.Array.Empty<string>());
            }
        }
        
        public static string addressType {
            get {
                return GetResourceString("addressType", System.Array.Empty<string>());
            }
        }
        
        public static string CitationContacts {
            get {
                return GetResourceString("CitationContacts", System.Array.Empty<string>());
            }
        }
        
        public static string Indref {
            get {
                return GetResourceString("Indref", System.Array.Empty<string>());
            }
        }
        
        public static string planAvTmPd {
            get {
                return GetResourceString("planAvTmPd", System.Array.Empty<string>());
            }
        }
        
        public static string tddttyNum {
            get {
                return GetResourceString("tddttyNum", System.Array.Empty<string>());
            }
        }
        
        public static string TopicsAndKeywords {
            get {
                return GetResourceString("TopicsAndKeywords", System.Array.Empty<string>());
            }
        }
        
        public static string units {
            get {
                return GetResourceString("units", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_AddressType_Both {
            get {
                return GetResourceString("CODE_AddressType_Both", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_AddressType_Physical {
            get {
                return GetResourceString("CODE_AddressType_Physical", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_AddressType_Postal {
            get {
                return GetResourceString("CODE_AddressType_Postal", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Atlas {
            get {
                return GetResourceString("CODE_Presentation_Atlas", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Audio {
            get {
                return GetResourceString("CODE_Presentation_Audio", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Diagram {
            get {
                return GetResourceString("CODE_Presentation_Diagram", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Document {
            get {
                return GetResourceString("CODE_Presentation_Document", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Globe {
            get {
                return GetResourceString("CODE_Presentation_Globe", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Map {
            get {
                return GetResourceString("CODE_Presentation_Map", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Model {
            get {
                return GetResourceString("CODE_Presentation_Model", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Multimedia_Presentation {
            get {
                return GetResourceString("CODE_Presentation_Multimedia_Presentation", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Profile {
            get {
                return GetResourceString("CODE_Presentation_Profile", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Raster_Digital_Data {
            get {
                return GetResourceString("CODE_Presentation_Raster_Digital_Data", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Remote_Sensing_Image {
            get {
                return GetResourceString("CODE_Presentation_Remote_Sensing_Image", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Section {
            get {
                return GetResourceString("CODE_Presentation_Section", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Spreadsheet {
            get {
                return GetResourceString("CODE_Presentation_Spreadsheet", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Tabular_Digital_Data {
            get {
                return GetResourceString("CODE_Presentation_Tabular_Digital_Data", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Vector_Digital_Data {
            get {
                return GetResourceString("CODE_Presentation_Vector_Digital_Data", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_Video {
            get {
                return GetResourceString("CODE_Presentation_Video", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_Presentation_View {
            get {
                return GetResourceString("CODE_Presentation_View", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Afghani {
            get {
                return GetResourceString("CODE_MON_Afghani", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Euro {
            get {
                return GetResourceString("CODE_MON_Euro", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Lek {
            get {
                return GetResourceString("CODE_MON_Lek", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Algerian_Dinar {
            get {
                return GetResourceString("CODE_MON_Algerian_Dinar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_US_Dollar {
            get {
                return GetResourceString("CODE_MON_US_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Kwanza {
            get {
                return GetResourceString("CODE_MON_Kwanza", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_East_Caribbean_Dollar {
            get {
                return GetResourceString("CODE_MON_East_Caribbean_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_No_universal_currency {
            get {
                return GetResourceString("CODE_MON_No_universal_currency", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Argentine_Peso {
            get {
                return GetResourceString("CODE_MON_Argentine_Peso", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Armenian_Dram {
            get {
                return GetResourceString("CODE_MON_Armenian_Dram", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Aruban_Guilder {
            get {
                return GetResourceString("CODE_MON_Aruban_Guilder", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Australian_Dollar {
            get {
                return GetResourceString("CODE_MON_Australian_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Azerbaijanian_Manat {
            get {
                return GetResourceString("CODE_MON_Azerbaijanian_Manat", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Bahamian_Dollar {
            get {
                return GetResourceString("CODE_MON_Bahamian_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Bahraini_Dinar {
            get {
                return GetResourceString("CODE_MON_Bahraini_Dinar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Taka {
            get {
                return GetResourceString("CODE_MON_Taka", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Barbados_Dollar {
            get {
                return GetResourceString("CODE_MON_Barbados_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Belarussian_Ruble {
            get {
                return GetResourceString("CODE_MON_Belarussian_Ruble", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Belize_Dollar {
            get {
                return GetResourceString("CODE_MON_Belize_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_CFA_Franc_BCEAO {
            get {
                return GetResourceString("CODE_MON_CFA_Franc_BCEAO", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Bermudian_Dollar {
            get {
                return GetResourceString("CODE_MON_Bermudian_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Indian_Rupee {
            get {
                return GetResourceString("CODE_MON_Indian_Rupee", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Ngultrum {
            get {
                return GetResourceString("CODE_MON_Ngultrum", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Boliviano {
            get {
                return GetResourceString("CODE_MON_Boliviano", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Mvdol {
            get {
                return GetResourceString("CODE_MON_Mvdol", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Convertible_Mark {
            get {
                return GetResourceString("CODE_MON_Convertible_Mark", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Pula {
            get {
                return GetResourceString("CODE_MON_Pula", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Norwegian_Krone {
            get {
                return GetResourceString("CODE_MON_Norwegian_Krone", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Brazilian_Real {
            get {
                return GetResourceString("CODE_MON_Brazilian_Real", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Brunei_Dollar {
            get {
                return GetResourceString("CODE_MON_Brunei_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Bulgarian_Lev {
            get {
                return GetResourceString("CODE_MON_Bulgarian_Lev", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Burundi_Franc {
            get {
                return GetResourceString("CODE_MON_Burundi_Franc", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Riel {
            get {
                return GetResourceString("CODE_MON_Riel", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_CFA_Franc_BEAC {
            get {
                return GetResourceString("CODE_MON_CFA_Franc_BEAC", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Canadian_Dollar {
            get {
                return GetResourceString("CODE_MON_Canadian_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Cape_Verde_Escudo {
            get {
                return GetResourceString("CODE_MON_Cape_Verde_Escudo", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Cayman_Islands_Dollar {
            get {
                return GetResourceString("CODE_MON_Cayman_Islands_Dollar", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Chilean_Peso {
            get {
                return GetResourceString("CODE_MON_Chilean_Peso", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Unidades_de_fomento {
            get {
                return GetResourceString("CODE_MON_Unidades_de_fomento", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Yuan_Renminbi {
            get {
                return GetResourceString("CODE_MON_Yuan_Renminbi", System.Array.Empty<string>());
            }
        }
        
        public static string CODE_MON_Colombian_Peso {
            get {
                return GetResourceString("CODE_MON_Colombian_Peso", System.Array.Empty<string>());
            }
        }
    }
}
