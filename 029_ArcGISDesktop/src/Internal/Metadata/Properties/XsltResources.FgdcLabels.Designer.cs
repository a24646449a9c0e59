namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    using System;
    
    
    internal partial class XsltResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Scope of updates.
        /// </summary>
        public static string idScopeOfUpdates {
            get {
                return GetResourceString("idScopeOfUpdates", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data quality scope.
        /// </summary>
        public static string IDScopeQuality {
            get {
                return GetResourceString("IDScopeQuality", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        public static string idSec {
            get {
                return GetResourceString("idSec", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security classification and handling control.
        /// </summary>
        public static string idSecConst {
            get {
                return GetResourceString("idSecConst", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sequence identifier.
        /// </summary>
        public static string IDsequenceIdentifier {
            get {
                return GetResourceString("IDsequenceIdentifier", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Series.
        /// </summary>
        public static string IDSeries {
            get {
                return GetResourceString("IDSeries", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short name.
        /// </summary>
        public static string IDshortName {
            get {
                return GetResourceString("IDshortName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short wave length (W.m&lt;sup&gt;-2&lt;/sup&gt;.sr&lt;sup&gt;-1&lt;/sup&gt;.nm&lt;sup&gt;-1&lt;/sup&gt;).
        /// </summary>
        public static string IDShortWaveLength {
            get {
                return GetResourceString("IDShortWaveLength", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software reference file type.
        /// </summary>
        public static string IDsoftwareDevelopmentFile {
            get {
                return GetResourceString("IDsoftwareDevelopmentFile", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software development file format.
        /// </summary>
        public static string IDsoftwareDevelopmentFileFormat {
            get {
                return GetResourceString("IDsoftwareDevelopmentFileFormat", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Citation.
        /// </summary>
        public static string IDsourceCitation {
            get {
                return GetResourceString("IDsourceCitation", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference system.
        /// </summary>
        public static string IDsourceReferenceSystem {
            get {
                return GetResourceString("IDsourceReferenceSystem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to South bound latitude.
        /// </summary>
        public static string IDsouthBoundLatitude {
            get {
                return GetResourceString("IDsouthBoundLatitude", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial extent.
        /// </summary>
        public static string IDspatialExtent {
            get {
                return GetResourceString("IDspatialExtent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial resolution of the fastest sensor (secondary component if given).
        /// </summary>
        public static string idSpatialRes {
            get {
                return GetResourceString("idSpatialRes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial representation type.
        /// </summary>
        public static string idSpatRepType {
            get {
                return GetResourceString("idSpatRepType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specification.
        /// </summary>
        public static string IDspecification {
            get {
                return GetResourceString("IDspecification", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specification.
        /// </summary>
        public static string IDspecification2 {
            get {
                return GetResourceString("IDspecification2", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to statement.
        /// </summary>
        public static string IDstatement {
            get {
                return GetResourceString("IDstatement", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stratum keywords.
        /// </summary>
        public static string idStrKeywords {
            get {
                return GetResourceString("idStrKeywords", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data set language and character sets.
        /// </summary>
        public static string idSubInfo {
            get {
                return GetResourceString("idSubInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporal information.
        /// </summary>
        public static string idTempKeywords {
            get {
                return GetResourceString("idTempKeywords", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Theme.
        /// </summary>
        public static string idThemeCatRes {
            get {
                return GetResourceString("idThemeCatRes", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Theme keywords.
        /// </summary>
        public static string idThemeKeywords {
            get {
                return GetResourceString("idThemeKeywords", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thesaurus name.
        /// </summary>
        public static string IDthesaurusName {
            get {
                return GetResourceString("IDthesaurusName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporal indicator.
        /// </summary>
        public static string idTimeInd {
            get {
                return GetResourceString("idTimeInd", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time period between updates.
        /// </summary>
        public static string idTimePerBtwUpdate {
            get {
                return GetResourceString("idTimePerBtwUpdate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time period of content.
        /// </summary>
        public static string idTimePerDes {
            get {
                return GetResourceString("idTimePerDes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time position.
        /// </summary>
        public static string IDtimePosition {
            get {
                return GetResourceString("IDtimePosition", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string IDTitle {
            get {
                return GetResourceString("IDTitle", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tone gradation.
        /// </summary>
        public static string IDtoneGradation {
            get {
                return GetResourceString("IDtoneGradation", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topological Level.
        /// </summary>
        public static string IDtopologyLevel {
            get {
                return GetResourceString("IDtopologyLevel", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer size.
        /// </summary>
        public static string IDtransferSize {
            get {
                return GetResourceString("IDtransferSize", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units of distribution.
        /// </summary>
        public static string IDunitsOfDistribution {
            get {
                return GetResourceString("IDunitsOfDistribution", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformation parameter available for definition of the [affine] transformation.
        /// </summary>
        public static string IDtransformationDimensionDescription {
            get {
                return GetResourceString("IDtransformationDimensionDescription", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Affine] transformation target dimension description.
        /// </summary>
        public static string IDtransformationDimensionMapping {
            get {
                return GetResourceString("IDtransformationDimensionMapping", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangulation indicator.
        /// </summary>
        public static string IDtriangulationIndicator {
            get {
                return GetResourceString("IDtriangulationIndicator", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turnaround.
        /// </summary>
        public static string IDturnaround {
            get {
                return GetResourceString("IDturnaround", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content type.
        /// </summary>
        public static string IDTypeofContent {
            get {
                return GetResourceString("IDTypeofContent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string IDunits {
            get {
                return GetResourceString("IDunits", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string IDUnits2 {
            get {
                return GetResourceString("IDUnits2", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update frequency.
        /// </summary>
        public static string idUpdateFreq {
            get {
                return GetResourceString("idUpdateFreq", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URI/Network node where the external content information resides.
        /// </summary>
        public static string idURIDataDesc {
            get {
                return GetResourceString("idURIDataDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use constraint.
        /// </summary>
        public static string idUseConst {
            get {
                return GetResourceString("idUseConst", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string IDValue {
            get {
                return GetResourceString("IDValue", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value type.
        /// </summary>
        public static string IDvalueType {
            get {
                return GetResourceString("IDvalueType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value unit.
        /// </summary>
        public static string IDvalueUnit {
            get {
                return GetResourceString("IDvalueUnit", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version of metadata standard.
        /// </summary>
        public static string idVerMDStand {
            get {
                return GetResourceString("idVerMDStand", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string idVersion {
            get {
                return GetResourceString("idVersion", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Voice.
        /// </summary>
        public static string IDVoice {
            get {
                return GetResourceString("IDVoice", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volumes.
        /// </summary>
        public static string IDvolumes {
            get {
                return GetResourceString("IDvolumes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to West bound longitude.
        /// </summary>
        public static string IDwestBoundLongitude {
            get {
                return GetResourceString("IDwestBoundLongitude", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In years.
        /// </summary>
        public static string idYrs {
            get {
                return GetResourceString("idYrs", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pixel centre divided by the nearest integer (e.g.: pixel is centered).
        /// </summary>
        public static string pointInPixel {
            get {
                return GetResourceString("pointInPixel", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No transformation parameter available between identified referenced system and [specify other referenced system].
        /// </summary>
        public static string transformationParameterAvailability {
            get {
                return GetResourceString("transformationParameterAvailability", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application schema information.
        /// </summary>
        public static string IDAppSchInfo {
            get {
                return GetResourceString("IDAppSchInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Schema Information (2).
        /// </summary>
        public static string IDAppSchInfo2 {
            get {
                return GetResourceString("IDAppSchInfo2", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Schema Name.
        /// </summary>
        public static string IDAppSchInfoSchema {
            get {
                return GetResourceString("IDAppSchInfoSchema", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to top.
        /// </summary>
        public static string IDBackToTop {
            get {
                return GetResourceString("IDBackToTop", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature catalogue.
        /// </summary>
        public static string IDCatalogue {
            get {
                return GetResourceString("IDCatalogue", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact.
        /// </summary>
        public static string IDContact {
            get {
                return GetResourceString("IDContact", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content information.
        /// </summary>
        public static string IDContentInfo {
            get {
                return GetResourceString("IDContentInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content information.
        /// </summary>
        public static string IDContInfo {
            get {
                return GetResourceString("IDContInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content information (Feature catalogue description).
        /// </summary>
        public static string IDContInfoFeatCatDesc {
            get {
                return GetResourceString("IDContInfoFeatCatDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content information (Feature coverage description).
        /// </summary>
        public static string IDContInfoFeatCovDesc {
            get {
                return GetResourceString("IDContInfoFeatCovDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content information (Image description).
        /// </summary>
        public static string IDContInfoImgDesc {
            get {
                return GetResourceString("IDContInfoImgDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data quality details.
        /// </summary>
        public static string IDDataQualDesc {
            get {
                return GetResourceString("IDDataQualDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data quality information.
        /// </summary>
        public static string IDDataQualInfo {
            get {
                return GetResourceString("IDDataQualInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data quality information.
        /// </summary>
        public static string IDDataQualInfo2 {
            get {
                return GetResourceString("IDDataQualInfo2", Array.Empty<string>());
            }
        }
        
        public static string IDDataQuality {
            get {
                return GetResourceString("IDDataQuality", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string IDDate {
            get {
                return GetResourceString("IDDate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string IDDescription3 {
            get {
                return GetResourceString("IDDescription3", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribution / Contact.
        /// </summary>
        public static string IDDist {
            get {
                return GetResourceString("IDDist", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribution / Contact.
        /// </summary>
        public static string IDDistInfo {
            get {
                return GetResourceString("IDDistInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribution information.
        /// </summary>
        public static string IDDistInfo2 {
            get {
                return GetResourceString("IDDistInfo2", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographic extent.
        /// </summary>
        public static string IDExtension {
            get {
                return GetResourceString("IDExtension", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source extent description.
        /// </summary>
        public static string IDExtSrc {
            get {
                return GetResourceString("IDExtSrc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO 19139 metadata content.
        /// </summary>
        public static string IDISO19139MetaDataCnt {
            get {
                return GetResourceString("IDISO19139MetaDataCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata Author/Resource Contact.
        /// </summary>
        public static string IDMetadataContact {
            get {
                return GetResourceString("IDMetadataContact", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata extensions.
        /// </summary>
        public static string IDMetadataExtInfo {
            get {
                return GetResourceString("IDMetadataExtInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata format.
        /// </summary>
        public static string IDMetadataFormat19139 {
            get {
                return GetResourceString("IDMetadataFormat19139", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extended information.
        /// </summary>
        public static string IDMetaExtInfo {
            get {
                return GetResourceString("IDMetaExtInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata information.
        /// </summary>
        public static string IDMetaInfo {
            get {
                return GetResourceString("IDMetaInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Party.
        /// </summary>
        public static string IDPartyUsRes {
            get {
                return GetResourceString("IDPartyUsRes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port catalog reference.
        /// </summary>
        public static string IDPorCatRef {
            get {
                return GetResourceString("IDPorCatRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portrayal catalog reference.
        /// </summary>
        public static string IDPortCatRef {
            get {
                return GetResourceString("IDPortCatRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process contact.
        /// </summary>
        public static string IDPrcCnt {
            get {
                return GetResourceString("IDPrcCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point of contact.
        /// </summary>
        public static string IDPtOfCnt {
            get {
                return GetResourceString("IDPtOfCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference system information.
        /// </summary>
        public static string IDRefSys {
            get {
                return GetResourceString("IDRefSys", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference system information.
        /// </summary>
        public static string IDRefSysInfo {
            get {
                return GetResourceString("IDRefSysInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference system information.
        /// </summary>
        public static string IDRefSysinfo2 {
            get {
                return GetResourceString("IDRefSysinfo2", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference system.
        /// </summary>
        public static string IDRefSysInfoSys {
            get {
                return GetResourceString("IDRefSysInfoSys", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial representation type.
        /// </summary>
        public static string idRepresentation {
            get {
                return GetResourceString("idRepresentation", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identification description.
        /// </summary>
        public static string idResIdInfo {
            get {
                return GetResourceString("idResIdInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identification.
        /// </summary>
        public static string IDResIdInfo2 {
            get {
                return GetResourceString("IDResIdInfo2", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identification information (resource Information).
        /// </summary>
        public static string IDResIdInfoRes {
            get {
                return GetResourceString("IDResIdInfoRes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resource format.
        /// </summary>
        public static string idResource {
            get {
                return GetResourceString("idResource", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Responsible organization/person.
        /// </summary>
        public static string IDResParty {
            get {
                return GetResourceString("IDResParty", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application schema information.
        /// </summary>
        public static string IDSchema {
            get {
                return GetResourceString("IDSchema", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial reference grid.
        /// </summary>
        public static string IDSpatRefGrid {
            get {
                return GetResourceString("IDSpatRefGrid", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Georectified.
        /// </summary>
        public static string IDSpatRepGeorec {
            get {
                return GetResourceString("IDSpatRepGeorec", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Georeferenced.
        /// </summary>
        public static string IDSpatRepGeoRef {
            get {
                return GetResourceString("IDSpatRepGeoRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial representation.
        /// </summary>
        public static string idSpatRepInfo {
            get {
                return GetResourceString("idSpatRepInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature geometry.
        /// </summary>
        public static string IDSpatRepVec {
            get {
                return GetResourceString("IDSpatRepVec", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Identification.
        /// </summary>
        public static string idIdent {
            get {
                return GetResourceString("idIdent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Quality Assessment.
        /// </summary>
        public static string idDataQual {
            get {
                return GetResourceString("idDataQual", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Data Organization.
        /// </summary>
        public static string idSpaDataOrg {
            get {
                return GetResourceString("idSpaDataOrg", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Reference.
        /// </summary>
        public static string idSpaRef {
            get {
                return GetResourceString("idSpaRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity and Attribute Information.
        /// </summary>
        public static string idEntsAndAttribs {
            get {
                return GetResourceString("idEntsAndAttribs", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide metadata.
        /// </summary>
        public static string idHide {
            get {
                return GetResourceString("idHide", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribution.
        /// </summary>
        public static string idDistInfo_FGDC {
            get {
                return GetResourceString("idDistInfo_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata Reference.
        /// </summary>
        public static string idMetaRef {
            get {
                return GetResourceString("idMetaRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abstract.
        /// </summary>
        public static string idAbstract {
            get {
                return GetResourceString("idAbstract", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplemental information.
        /// </summary>
        public static string idSupplInfo {
            get {
                return GetResourceString("idSupplInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Period of Content.
        /// </summary>
        public static string idTimePerOfContent {
            get {
                return GetResourceString("idTimePerOfContent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currentness Reference.
        /// </summary>
        public static string idCurrRef {
            get {
                return GetResourceString("idCurrRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Progress.
        /// </summary>
        public static string idProgress {
            get {
                return GetResourceString("idProgress", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maintenance and Update Frequency.
        /// </summary>
        public static string idMaintAndUpdateFreq {
            get {
                return GetResourceString("idMaintAndUpdateFreq", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Domain.
        /// </summary>
        public static string idSpaDomain {
            get {
                return GetResourceString("idSpaDomain", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bounding Coordinates.
        /// </summary>
        public static string idBoundCoords {
            get {
                return GetResourceString("idBoundCoords", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to West Bounding Coordinate.
        /// </summary>
        public static string idWestBoundCoord {
            get {
                return GetResourceString("idWestBoundCoord", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to East Bounding Coordinate.
        /// </summary>
        public static string idEastBoundCoord {
            get {
                return GetResourceString("idEastBoundCoord", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to North Bounding Coordinate.
        /// </summary>
        public static string idNorthBoundCoord {
            get {
                return GetResourceString("idNorthBoundCoord", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to South Bounding Coordinate.
        /// </summary>
        public static string idSouthBoundCoord {
            get {
                return GetResourceString("idSouthBoundCoord", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bounding Polygon.
        /// </summary>
        public static string idDatasetGPoly {
            get {
                return GetResourceString("idDatasetGPoly", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outer ring.
        /// </summary>
        public static string idDatasetGPolyOuterGRing {
            get {
                return GetResourceString("idDatasetGPolyOuterGRing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclusion ring.
        /// </summary>
        public static string idDatasetGPolyExclGRing {
            get {
                return GetResourceString("idDatasetGPolyExclGRing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keywords.
        /// </summary>
        public static string idKeywds {
            get {
                return GetResourceString("idKeywds", Array.Empty<string>());
            }
        }
        
        public static string idTheme {
            get {
                return GetResourceString("idTheme", Array.Empty<string>());
            }
        }
        
        public static string idThemeKeywdThes {
            get {
                return GetResourceString("idThemeKeywdThes", Array.Empty<string>());
            }
        }
        
        public static string idThemeKeywd {
            get {
                return GetResourceString("idThemeKeywd", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place.
        /// </summary>
        public static string idPlace {
            get {
                return GetResourceString("idPlace", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place keywords.
        /// </summary>
        public static string idPlaceKeywdThes {
            get {
                return GetResourceString("idPlaceKeywdThes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place keyword.
        /// </summary>
        public static string idPlaceKeywd {
            get {
                return GetResourceString("idPlaceKeywd", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stratum.
        /// </summary>
        public static string idStratum {
            get {
                return GetResourceString("idStratum", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stratum keywords.
        /// </summary>
        public static string idStratumKeywdThes {
            get {
                return GetResourceString("idStratumKeywdThes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stratum keyword.
        /// </summary>
        public static string idStratumKeywd {
            get {
                return GetResourceString("idStratumKeywd", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporal.
        /// </summary>
        public static string idTemporal {
            get {
                return GetResourceString("idTemporal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporal keywords.
        /// </summary>
        public static string idTemporalKeywdThes {
            get {
                return GetResourceString("idTemporalKeywdThes", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporal keyword.
        /// </summary>
        public static string idTemporalKeywd {
            get {
                return GetResourceString("idTemporalKeywd", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access constraint.
        /// </summary>
        public static string idAccessConst {
            get {
                return GetResourceString("idAccessConst", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point of Contact.
        /// </summary>
        public static string idPointOfContact {
            get {
                return GetResourceString("idPointOfContact", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse Graphic.
        /// </summary>
        public static string idBrowseGraphic {
            get {
                return GetResourceString("idBrowseGraphic", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File name.
        /// </summary>
        public static string idBrowseGraphicFN {
            get {
                return GetResourceString("idBrowseGraphicFN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File description.
        /// </summary>
        public static string idBrowseGraphicFDesc {
            get {
                return GetResourceString("idBrowseGraphicFDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File type.
        /// </summary>
        public static string idBrowseGraphicFType {
            get {
                return GetResourceString("idBrowseGraphicFType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data set credit.
        /// </summary>
        public static string idDatasetCredit {
            get {
                return GetResourceString("idDatasetCredit", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security information.
        /// </summary>
        public static string idSecInfo {
            get {
                return GetResourceString("idSecInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classification system.
        /// </summary>
        public static string idSecClassSys {
            get {
                return GetResourceString("idSecClassSys", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security classification.
        /// </summary>
        public static string idSecClass {
            get {
                return GetResourceString("idSecClass", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security handling description.
        /// </summary>
        public static string idSecHandlingDesc {
            get {
                return GetResourceString("idSecHandlingDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Native dataset environment.
        /// </summary>
        public static string idNaticeDatasetEnv {
            get {
                return GetResourceString("idNaticeDatasetEnv", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cross reference.
        /// </summary>
        public static string idCrossRef {
            get {
                return GetResourceString("idCrossRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Attribute accuracy information
        /// </summary>
        public static string idAttribAcc {
            get {
                return GetResourceString("idAttribAcc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Attribute accuracy report
        /// </summary>
        public static string idAttribAccRep {
            get {
                return GetResourceString("idAttribAccRep", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Quantitive attribute accuracy assessment
        /// </summary>
        public static string idQuantAttribAccAssess {
            get {
                return GetResourceString("idQuantAttribAccAssess", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Attribute accuracy value
        /// </summary>
        public static string idAttribAccVal {
            get {
                return GetResourceString("idAttribAccVal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Attribute accuracy explanation
        /// </summary>
        public static string idAttribAccExpl {
            get {
                return GetResourceString("idAttribAccExpl", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Logical consistency report
        /// </summary>
        public static string idLogConsistRep {
            get {
                return GetResourceString("idLogConsistRep", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Completeness report
        /// </summary>
        public static string idCompleteRep {
            get {
                return GetResourceString("idCompleteRep", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Positional accuracy
        /// </summary>
        public static string idPosAcc {
            get {
                return GetResourceString("idPosAcc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Horizonatal positional accuracy
        /// </summary>
        public static string idHorizPosAcc {
            get {
                return GetResourceString("idHorizPosAcc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Horizonatal positional accuracy report
        /// </summary>
        public static string idHorizPosAccRep {
            get {
                return GetResourceString("idHorizPosAccRep", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Quantitative horizontal positional accuracy assessment
        /// </summary>
        public static string idQuantHorizPosAccAssess {
            get {
                return GetResourceString("idQuantHorizPosAccAssess", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Horizonatal positional accuracy value
        /// </summary>
        public static string idHorizPosAccVal {
            get {
                return GetResourceString("idHorizPosAccVal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Horizonatal positional accuracy explanation
        /// </summary>
        public static string idHorizPosAccExpl {
            get {
                return GetResourceString("idHorizPosAccExpl", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Vertical positional accuracy
        /// </summary>
        public static string idVertPosAcc {
            get {
                return GetResourceString("idVertPosAcc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Vertical positional accuracy report
        /// </summary>
        public static string idVertPosAccRep {
            get {
                return GetResourceString("idVertPosAccRep", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Quantitative vertical positional accuracy assessment
        /// </summary>
        public static string idQuantVertPosAccAssess {
            get {
                return GetResourceString("idQuantVertPosAccAssess", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Vertical positional accuracy value
        /// </summary>
        public static string idVertPosAccVal {
            get {
                return GetResourceString("idVertPosAccVal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Vertical positional accuracy explanation
        /// </summary>
        public static string idVertPosAccExpl {
            get {
                return GetResourceString("idVertPosAccExpl", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Lineage
        /// </summary>
        public static string idLineage {
            get {
                return GetResourceString("idLineage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source information
        /// </summary>
        public static string idSrcInfo {
            get {
                return GetResourceString("idSrcInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source citation
        /// </summary>
        public static string idSrcCitation {
            get {
                return GetResourceString("idSrcCitation", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source scale denominator
        /// </summary>
        public static string idSrcScaleDenom {
            get {
                return GetResourceString("idSrcScaleDenom", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Type of source media
        /// </summary>
        public static string idTypeSrcMedia {
            get {
                return GetResourceString("idTypeSrcMedia", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source time period of content
        /// </summary>
        public static string idSrcTimePrdContent {
            get {
                return GetResourceString("idSrcTimePrdContent", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source currentness reference
        /// </summary>
        public static string idSrcCurrRef {
            get {
                return GetResourceString("idSrcCurrRef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source citation abbreviation
        /// </summary>
        public static string idSrcCitationAbbrev {
            get {
                return GetResourceString("idSrcCitationAbbrev", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source contribution
        /// </summary>
        public static string idSrcContrib {
            get {
                return GetResourceString("idSrcContrib", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Process step
        /// </summary>
        public static string idProcStep {
            get {
                return GetResourceString("idProcStep", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Process description
        /// </summary>
        public static string idProcDesc {
            get {
                return GetResourceString("idProcDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source used citation abbreviation
        /// </summary>
        public static string idSrcUsedCitationAbbrev {
            get {
                return GetResourceString("idSrcUsedCitationAbbrev", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Process date
        /// </summary>
        public static string idProcDate {
            get {
                return GetResourceString("idProcDate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Process time
        /// </summary>
        public static string idProcTime {
            get {
                return GetResourceString("idProcTime", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Source product citation abbreviation
        /// </summary>
        public static string idSrcProdCitationAbbrev {
            get {
                return GetResourceString("idSrcProdCitationAbbrev", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Process contact
        /// </summary>
        public static string idProcContact {
            get {
                return GetResourceString("idProcContact", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cloud cover percentage
        /// </summary>
        public static string idCloudCover {
            get {
                return GetResourceString("idCloudCover", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Indirect spatial reference method information
        /// </summary>
        public static string idIndirectSpaRefMethod {
            get {
                return GetResourceString("idIndirectSpaRefMethod", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Direct spatial reference method information
        /// </summary>
        public static string idDirectSpaRefMethod {
            get {
                return GetResourceString("idDirectSpaRefMethod", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Point  and vector object information
        /// </summary>
        public static string idPtVecObjInfo {
            get {
                return GetResourceString("idPtVecObjInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to SDTS terms description
        /// </summary>
        public static string idSdtsTermsDesc {
            get {
                return GetResourceString("idSdtsTermsDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to SDTS point and vector object type
        /// </summary>
        public static string idSdtsPtVecObjType {
            get {
                return GetResourceString("idSdtsPtVecObjType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Point and vector object count
        /// </summary>
        public static string idPtVecObjCnt {
            get {
                return GetResourceString("idPtVecObjCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Point and vector object count
        /// </summary>
        public static string idPtVecObjCnt_FGDC {
            get {
                return GetResourceString("idPtVecObjCnt_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to VPF terms description
        /// </summary>
        public static string idVpfTermsDesc {
            get {
                return GetResourceString("idVpfTermsDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to VPF topology level
        /// </summary>
        public static string idVpfTopoLvl {
            get {
                return GetResourceString("idVpfTopoLvl", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to VPF point and vector object information
        /// </summary>
        public static string idVpfPtVecObjInfo {
            get {
                return GetResourceString("idVpfPtVecObjInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to VPF point and vector object type
        /// </summary>
        public static string idVpfPtVecObjType {
            get {
                return GetResourceString("idVpfPtVecObjType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Raster object information
        /// </summary>
        public static string idRasterObjInfo {
            get {
                return GetResourceString("idRasterObjInfo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Raster object type
        /// </summary>
        public static string idRasterObjType {
            get {
                return GetResourceString("idRasterObjType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Row count
        /// </summary>
        public static string idRowCnt {
            get {
                return GetResourceString("idRowCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Column count
        /// </summary>
        public static string idColCnt {
            get {
                return GetResourceString("idColCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Vertical count
        /// </summary>
        public static string idVertCnt {
            get {
                return GetResourceString("idVertCnt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Horizontal coordinate system definition
        /// </summary>
        public static string idHorizCoordSysDef {
            get {
                return GetResourceString("idHorizCoordSysDef", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Geographic
        /// </summary>
        public static string idGeographic {
            get {
                return GetResourceString("idGeographic", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Latitude resolution
        /// </summary>
        public static string idLatRez {
            get {
                return GetResourceString("idLatRez", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Longitude resolution
        /// </summary>
        public static string idLongRez {
            get {
                return GetResourceString("idLongRez", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Geographic coordinate units
        /// </summary>
        public static string idGeoCoordUnits {
            get {
                return GetResourceString("idGeoCoordUnits", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Planar
        /// </summary>
        public static string idPlanar {
            get {
                return GetResourceString("idPlanar", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Map projection
        /// </summary>
        public static string idMapProj {
            get {
                return GetResourceString("idMapProj", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Map projection name
        /// </summary>
        public static string idMapProjName {
            get {
                return GetResourceString("idMapProjName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Albers conical equal area
        /// </summary>
        public static string idAlbersConicEqArea {
            get {
                return GetResourceString("idAlbersConicEqArea", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Azimuthal equidistant
        /// </summary>
        public static string idAzimuthEquidist {
            get {
                return GetResourceString("idAzimuthEquidist", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Azimuthal equidistant
        /// </summary>
        public static string idAzimuthEquidist_FGDC {
            get {
                return GetResourceString("idAzimuthEquidist_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Equidistant conic
        /// </summary>
        public static string idEquidistConic {
            get {
                return GetResourceString("idEquidistConic", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Equirectangular
        /// </summary>
        public static string idEquirect {
            get {
                return GetResourceString("idEquirect", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Equirectangular
        /// </summary>
        public static string idEquirect_FGDC {
            get {
                return GetResourceString("idEquirect_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to General vertical near-sided perspective
        /// </summary>
        public static string idGenVertNearsidePerspective {
            get {
                return GetResourceString("idGenVertNearsidePerspective", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Gnomonic
        /// </summary>
        public static string idGnomonic {
            get {
                return GetResourceString("idGnomonic", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Lambert azimuthal equal area
        /// </summary>
        public static string idLambertAzimuthEqArea {
            get {
                return GetResourceString("idLambertAzimuthEqArea", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Mercator
        /// </summary>
        public static string idMercator {
            get {
                return GetResourceString("idMercator", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Modified stereographic for Alaska
        /// </summary>
        public static string idModStereoAlaska {
            get {
                return GetResourceString("idModStereoAlaska", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Miller cylindrical
        /// </summary>
        public static string idMillerCylind {
            get {
                return GetResourceString("idMillerCylind", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Oblique mercator
        /// </summary>
        public static string idObliqueMercator {
            get {
                return GetResourceString("idObliqueMercator", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Oblique mercator
        /// </summary>
        public static string idObliqueMercator_FGDC {
            get {
                return GetResourceString("idObliqueMercator_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Orthographic
        /// </summary>
        public static string idOrtho {
            get {
                return GetResourceString("idOrtho", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Polar stereographic
        /// </summary>
        public static string idPolarStereo {
            get {
                return GetResourceString("idPolarStereo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Polar stereographic
        /// </summary>
        public static string idPolarStereo_FGDC {
            get {
                return GetResourceString("idPolarStereo_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Polyconic
        /// </summary>
        public static string idPolyconic {
            get {
                return GetResourceString("idPolyconic", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Polyconic
        /// </summary>
        public static string idPolyconic_FGDC {
            get {
                return GetResourceString("idPolyconic_FGDC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Robinson
        /// </summary>
        public static string idRobinson {
            get {
                return GetResourceString("idRobinson", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Sinusoidal
        /// </summary>
        public static string idSinusoidal {
            get {
                return GetResourceString("idSinusoidal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Space oblique mercator (Landsat)
        /// </summary>
        public static string idSpaceObliqueMercatorLandsat {
            get {
                return GetResourceString("idSpaceObliqueMercatorLandsat", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Stereographic
        /// </summary>
        public static string idStereo {
            get {
                return GetResourceString("idStereo", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Transverse mercator
        /// </summary>
        public static string idXverseMercator {
            get {
                return GetResourceString("idXverseMercator", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Transverse mercator
        /// </summary>
        public static string idXverseMercator_FGDC {
            get {
                return GetResourceString("idXverseMercator_FGDC", Array.Empty<string>());
            }
        }
    }
}
