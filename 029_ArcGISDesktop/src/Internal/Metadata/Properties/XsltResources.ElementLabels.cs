/*
 * Exposes read-only static string properties. Each one forwards a fixed key to the class's
 * GetResourceString helper and returns that helper's result unchanged. Every getter in this part
 * passes a key literal spelled exactly like its own property name, along with an empty string
 * array as the second argument. Nothing is computed or cached here: each read is a fresh call, the
 * properties share no state, and they need no order of access. Callers may read any of them at any
 * time, in any order, as often as they like.
 */
namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class XsltResources {
        
        /// <summary>
        /// The key is a plain string literal rather than nameof(idInitiative). Renaming this
        /// property with a refactoring tool therefore leaves the lookup key unchanged. The literal
        /// is what must keep matching the resource entry, while the property name is only what
        /// callers compile against. Every property below follows the same pattern, so the same care
        /// applies when renaming any of them.
        /// </summary>
        public static string idInitiative {
            get {
                // Array.Empty<string>() supplies one shared zero-length array, so repeated reads
                // do not allocate a new array each time. The helper receives no extra strings
                // alongside the key. There is no try/catch and no null check, so any exception
                // from the lookup reaches the caller directly, and a null result is returned as
                // is.
                return GetResourceString("idInitiative", Array.Empty<string>());
            }
        }
        
        public static string idOtherAggregate {
            get {
                return GetResourceString("idOtherAggregate", Array.Empty<string>());
            }
        }
        
        public static string idPlatformSeries {
            get {
                return GetResourceString("idPlatformSeries", Array.Empty<string>());
            }
        }
        
        public static string idProductionSeries {
            get {
                return GetResourceString("idProductionSeries", Array.Empty<string>());
            }
        }
        
        public static string idSensorSeries {
            get {
                return GetResourceString("idSensorSeries", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The underscore is part of the literal, so the helper is asked for exactly
        /// "idSensor_scope". A resource entry spelled without the underscore would not be the one
        /// requested here. The same holds for idStereomate_scope below.
        /// </summary>
        public static string idSensor_scope {
            get {
                return GetResourceString("idSensor_scope", Array.Empty<string>());
            }
        }
        
        public static string idStereomate_scope {
            get {
                return GetResourceString("idStereomate_scope", Array.Empty<string>());
            }
        }
        
        public static string idTransferAggregate {
            get {
                return GetResourceString("idTransferAggregate", Array.Empty<string>());
            }
        }
        
        public static string idSidePanelIllus {
            get {
                return GetResourceString("idSidePanelIllus", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This key has no id prefix, unlike the properties around it, yet the getter treats it the
        /// same way. The prefix matters only to how the key is spelled, not to how the value is
        /// fetched or returned.
        /// </summary>
        public static string SourceMetadataSchema {
            get {
                return GetResourceString("SourceMetadataSchema", Array.Empty<string>());
            }
        }
        
        public static string toolThumbnail {
            get {
                return GetResourceString("toolThumbnail", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The result is a string like every other property here. Any caller that needs another
        /// type from this value has to convert the text itself and handle text that does not
        /// convert.
        /// </summary>
        public static string LatestWKID {
            get {
                return GetResourceString("LatestWKID", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The key is long and carries an underscore. It is still passed verbatim, with no
        /// trimming, splitting or case change applied by this getter.
        /// </summary>
        public static string idHelpMoreMetadata_ItemDescription {
            get {
                return GetResourceString("idHelpMoreMetadata_ItemDescription", Array.Empty<string>());
            }
        }
        
        public static string formatInfo {
            get {
                return GetResourceString("formatInfo", Array.Empty<string>());
            }
        }
        
        public static string formatTech {
            get {
                return GetResourceString("formatTech", Array.Empty<string>());
            }
        }
        
        public static string itemType {
            get {
                return GetResourceString("itemType", Array.Empty<string>());
            }
        }
        
        public static string createdBy {
            get {
                return GetResourceString("createdBy", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The key starts with several capital letters. No case folding happens in this getter, so
        /// the literal is handed over exactly as written.
        /// </summary>
        public static string ESRINetworkDiagram {
            get {
                return GetResourceString("ESRINetworkDiagram", Array.Empty<string>());
            }
        }
        
        public static string lastUpdatedBy {
            get {
                return GetResourceString("lastUpdatedBy", Array.Empty<string>());
            }
        }
        
        public static string templateName {
            get {
                return GetResourceString("templateName", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This property begins a run of keys ending in "Display". Each is an independent lookup,
        /// and this code does not relate one to another or require them to be read together.
        /// </summary>
        public static string idBiotaDisplay {
            get {
                return GetResourceString("idBiotaDisplay", Array.Empty<string>());
            }
        }
        
        public static string idBoundsDisplay {
            get {
                return GetResourceString("idBoundsDisplay", Array.Empty<string>());
            }
        }
        
        public static string idCMADisplay {
            get {
                return GetResourceString("idCMADisplay", Array.Empty<string>());
            }
        }
        
        public static string idEconDisplay {
            get {
                return GetResourceString("idEconDisplay", Array.Empty<string>());
            }
        }
        
        public static string idElevDisplay {
            get {
                return GetResourceString("idElevDisplay", Array.Empty<string>());
            }
        }
        
        public static string idEnvDisplay {
            get {
                return GetResourceString("idEnvDisplay", Array.Empty<string>());
            }
        }
        
        public static string idFarmingDisplay {
            get {
                return GetResourceString("idFarmingDisplay", Array.Empty<string>());
            }
        }
        
        public static string idGSIDisplay {
            get {
                return GetResourceString("idGSIDisplay", Array.Empty<string>());
            }
        }
        
        public static string idHealthDisplay {
            get {
                return GetResourceString("idHealthDisplay", Array.Empty<string>());
            }
        }
        
        public static string idImageryBMECDisplay {
            get {
                return GetResourceString("idImageryBMECDisplay", Array.Empty<string>());
            }
        }
        
        public static string idInlandwatersDisplay {
            get {
                return GetResourceString("idInlandwatersDisplay", Array.Empty<string>());
            }
        }
        
        public static string idIntelMilDisplay {
            get {
                return GetResourceString("idIntelMilDisplay", Array.Empty<string>());
            }
        }
        
        public static string idLocationDisplay {
            get {
                return GetResourceString("idLocationDisplay", Array.Empty<string>());
            }
        }
        
        public static string idOceansDisplay {
            get {
                return GetResourceString("idOceansDisplay", Array.Empty<string>());
            }
        }
        
        public static string idPlancadastreDisplay {
            get {
                return GetResourceString("idPlancadastreDisplay", Array.Empty<string>());
            }
        }
        
        public static string idSocietyDisplay {
            get {
                return GetResourceString("idSocietyDisplay", Array.Empty<string>());
            }
        }
        
        public static string idStructureDisplay {
            get {
                return GetResourceString("idStructureDisplay", Array.Empty<string>());
            }
        }
        
        public static string idTransportationDisplay {
            get {
                return GetResourceString("idTransportationDisplay", Array.Empty<string>());
            }
        }
        
        public static string idUtilsCommDisplay {
            get {
                return GetResourceString("idUtilsCommDisplay", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// From here the keys switch to lower camel case. Because each literal is passed exactly as
        /// written, keys that differ only by letter case elsewhere in this list remain distinct
        /// strings at the call. Whether such keys resolve to different entries is decided by the
        /// helper, not by this getter.
        /// </summary>
        public static string reportAbstract {
            get {
                return GetResourceString("reportAbstract", Array.Empty<string>());
            }
        }
        
        public static string additionalDoc {
            get {
                return GetResourceString("additionalDoc", Array.Empty<string>());
            }
        }
        
        public static string addressee {
            get {
                return GetResourceString("addressee", Array.Empty<string>());
            }
        }
        
        public static string altMdReference {
            get {
                return GetResourceString("altMdReference", Array.Empty<string>());
            }
        }
        
        public static string applicationScope {
            get {
                return GetResourceString("applicationScope", Array.Empty<string>());
            }
        }
        
        public static string associatedReportType {
            get {
                return GetResourceString("associatedReportType", Array.Empty<string>());
            }
        }
        
        public static string bgConsts {
            get {
                return GetResourceString("bgConsts", Array.Empty<string>());
            }
        }
        
        public static string bgLinkage {
            get {
                return GetResourceString("bgLinkage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// boundMaxVal and boundMinVal are fetched separately. No ordering or consistency between
        /// the two values is checked here; each read returns whatever the helper gives for its own
        /// key.
        /// </summary>
        public static string boundMaxVal {
            get {
                return GetResourceString("boundMaxVal", Array.Empty<string>());
            }
        }
        
        public static string boundMinVal {
            get {
                return GetResourceString("boundMinVal", Array.Empty<string>());
            }
        }
        
        public static string boundValUnit {
            get {
                return GetResourceString("boundValUnit", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The property is named className but is a static string property, so it does not conflict
        /// with any member of object. Reading it returns the resource text for the "className" key,
        /// not the name of any type.
        /// </summary>
        public static string className {
            get {
                return GetResourceString("className", Array.Empty<string>());
            }
        }
        
        public static string conceptId {
            get {
                return GetResourceString("conceptId", Array.Empty<string>());
            }
        }
        
        public static string constRespParty {
            get {
                return GetResourceString("constRespParty", Array.Empty<string>());
            }
        }
        
        public static string constsGraphic {
            get {
                return GetResourceString("constsGraphic", Array.Empty<string>());
            }
        }
        
        public static string contactType {
            get {
                return GetResourceString("contactType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This key begins with a capital letter, unlike its lower-camel neighbours. The getter
        /// does not care about the case and passes the literal unchanged.
        /// </summary>
        public static string CoverageResult {
            get {
                return GetResourceString("CoverageResult", Array.Empty<string>());
            }
        }
        
        public static string dataCentreKeys {
            get {
                return GetResourceString("dataCentreKeys", Array.Empty<string>());
            }
        }
        
        public static string dateInfo {
            get {
                return GetResourceString("dateInfo", Array.Empty<string>());
            }
        }
        
        public static string deductiveSource {
            get {
                return GetResourceString("deductiveSource", Array.Empty<string>());
            }
        }
        
        public static string derivedElement {
            get {
                return GetResourceString("derivedElement", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// DescResultStatement and DescriptiveResult are two different keys, each fetched on its
        /// own. Reading one has no effect on the other.
        /// </summary>
        public static string DescResultStatement {
            get {
                return GetResourceString("DescResultStatement", Array.Empty<string>());
            }
        }
        
        public static string DescriptiveResult {
            get {
                return GetResourceString("DescriptiveResult", Array.Empty<string>());
            }
        }
        
        public static string dimDescription {
            get {
                return GetResourceString("dimDescription", Array.Empty<string>());
            }
        }
        
        public static string dimTitle {
            get {
                return GetResourceString("dimTitle", Array.Empty<string>());
            }
        }
        
        public static string disseminationConsts {
            get {
                return GetResourceString("disseminationConsts", Array.Empty<string>());
            }
        }
        
        public static string distDescription {
            get {
                return GetResourceString("distDescription", Array.Empty<string>());
            }
        }
        
        public static string distributionDate {
            get {
                return GetResourceString("distributionDate", Array.Empty<string>());
            }
        }
        
        public static string elementReport {
            get {
                return GetResourceString("elementReport", Array.Empty<string>());
            }
        }
        
        public static string evalReferenceDoc {
            get {
                return GetResourceString("evalReferenceDoc", Array.Empty<string>());
            }
        }
        
        public static string expiryDate {
            get {
                return GetResourceString("expiryDate", Array.Empty<string>());
            }
        }
        
        public static string extraAddress {
            get {
                return GetResourceString("extraAddress", Array.Empty<string>());
            }
        }
        
        public static string extraCntInfo {
            get {
                return GetResourceString("extraCntInfo", Array.Empty<string>());
            }
        }
        
        public static string extraIndividual {
            get {
                return GetResourceString("extraIndividual", Array.Empty<string>());
            }
        }
        
        public static string extraOrg {
            get {
                return GetResourceString("extraOrg", Array.Empty<string>());
            }
        }
        
        public static string featureTypeKeys {
            get {
                return GetResourceString("featureTypeKeys", Array.Empty<string>());
            }
        }
        
        public static string fmtSpecCitation {
            get {
                return GetResourceString("fmtSpecCitation", Array.Empty<string>());
            }
        }
        
        public static string graFileOnline {
            get {
                return GetResourceString("graFileOnline", Array.Empty<string>());
            }
        }
        
        public static string indirectInfo {
            get {
                return GetResourceString("indirectInfo", Array.Empty<string>());
            }
        }
        
        public static string individual {
            get {
                return GetResourceString("individual", Array.Empty<string>());
            }
        }
        
        public static string infoScope {
            get {
                return GetResourceString("infoScope", Array.Empty<string>());
            }
        }
        
        public static string inspectionType {
            get {
                return GetResourceString("inspectionType", Array.Empty<string>());
            }
        }
        
        public static string instrumentKeys {
            get {
                return GetResourceString("instrumentKeys", Array.Empty<string>());
            }
        }
        
        public static string keywordClass {
            get {
                return GetResourceString("keywordClass", Array.Empty<string>());
            }
        }
        
        public static string lastRevisionDate {
            get {
                return GetResourceString("lastRevisionDate", Array.Empty<string>());
            }
        }
        
        public static string lastUpdateDate {
            get {
                return GetResourceString("lastUpdateDate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This key is a short, common word. The getter still treats it as an opaque key, and the
        /// returned string is whatever text the helper associates with it.
        /// </summary>
        public static string logo {
            get {
                return GetResourceString("logo", Array.Empty<string>());
            }
        }
        
        public static string lotDescription {
            get {
                return GetResourceString("lotDescription", Array.Empty<string>());
            }
        }
        
        public static string lvlScope {
            get {
                return GetResourceString("lvlScope", Array.Empty<string>());
            }
        }
        
        public static string maintDate {
            get {
                return GetResourceString("maintDate", Array.Empty<string>());
            }
        }
        
        public static string maintScpExt {
            get {
                return GetResourceString("maintScpExt", Array.Empty<string>());
            }
        }
        
        public static string mdLinkage {
            get {
                return GetResourceString("mdLinkage", Array.Empty<string>());
            }
        }
        
        public static string meanVal {
            get {
                return GetResourceString("meanVal", Array.Empty<string>());
            }
        }
        
        public static string measResult {
            get {
                return GetResourceString("measResult", Array.Empty<string>());
            }
        }
        
        public static string medCitation {
            get {
                return GetResourceString("medCitation", Array.Empty<string>());
            }
        }
        
        public static string medId {
            get {
                return GetResourceString("medId", Array.Empty<string>());
            }
        }
        
        public static string medium {
            get {
                return GetResourceString("medium", Array.Empty<string>());
            }
        }
        
        public static string metadataID {
            get {
                return GetResourceString("metadataID", Array.Empty<string>());
            }
        }
        
        public static string metadataRef {
            get {
                return GetResourceString("metadataRef", Array.Empty<string>());
            }
        }
        
        public static string mxFeatType {
            get {
                return GetResourceString("mxFeatType", Array.Empty<string>());
            }
        }
        
        public static string mxFileDesc {
            get {
                return GetResourceString("mxFileDesc", Array.Empty<string>());
            }
        }
        
        public static string mxFileFormat {
            get {
                return GetResourceString("mxFileFormat", Array.Empty<string>());
            }
        }
        
        public static string mxFileName {
            get {
                return GetResourceString("mxFileName", Array.Empty<string>());
            }
        }
        
        public static string mxFileType {
            get {
                return GetResourceString("mxFileType", Array.Empty<string>());
            }
        }
        
        public static string mxMimeType {
            get {
                return GetResourceString("mxMimeType", Array.Empty<string>());
            }
        }
        
        public static string nextUpdateDate {
            get {
                return GetResourceString("nextUpdateDate", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// noMaxScaleValue and noMinScaleValue, like the bound pair above, are independent lookups.
        /// Neither value is derived from the other.
        /// </summary>
        public static string noMaxScaleValue {
            get {
                return GetResourceString("noMaxScaleValue", Array.Empty<string>());
            }
        }
        
        public static string noMinScaleValue {
            get {
                return GetResourceString("noMinScaleValue", Array.Empty<string>());
            }
        }
        
        public static string numberOfValues {
            get {
                return GetResourceString("numberOfValues", Array.Empty<string>());
            }
        }
        
        public static string ontology {
            get {
                return GetResourceString("ontology", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// order is not a C# keyword, so it needs no @ prefix as a property name. Callers reference
        /// it as XsltResources.order, and the key passed is the same five letters.
        /// </summary>
        public static string order {
            get {
                return GetResourceString("order", Array.Empty<string>());
            }
        }
        
        public static string ordOptionsType {
            get {
                return GetResourceString("ordOptionsType", Array.Empty<string>());
            }
        }
        
        public static string ordOptionsVal {
            get {
                return GetResourceString("ordOptionsVal", Array.Empty<string>());
            }
        }
        
        public static string otherPropertyType {
            get {
                return GetResourceString("otherPropertyType", Array.Empty<string>());
            }
        }
        
        public static string otherPropertyVal {
            get {
                return GetResourceString("otherPropertyVal", Array.Empty<string>());
            }
        }
        
        public static string parentMdCit {
            get {
                return GetResourceString("parentMdCit", Array.Empty<string>());
            }
        }
        
        public static string partyExt {
            get {
                return GetResourceString("partyExt", Array.Empty<string>());
            }
        }
        
        public static string partyId {
            get {
                return GetResourceString("partyId", Array.Empty<string>());
            }
        }
        
        public static string platformKeys {
            get {
                return GetResourceString("platformKeys", Array.Empty<string>());
            }
        }
        
        public static string processKeys {
            get {
                return GetResourceString("processKeys", Array.Empty<string>());
            }
        }
        
        public static string projectKeys {
            get {
                return GetResourceString("projectKeys", Array.Empty<string>());
            }
        }
        
        public static string protocolRequest {
            get {
                return GetResourceString("protocolRequest", Array.Empty<string>());
            }
        }
        
        public static string referenceDoc {
            get {
                return GetResourceString("referenceDoc", Array.Empty<string>());
            }
        }
        
        public static string refSysType {
            get {
                return GetResourceString("refSysType", Array.Empty<string>());
            }
        }
        
        public static string relatedElement {
            get {
                return GetResourceString("relatedElement", Array.Empty<string>());
            }
        }
        
        public static string relatedElementUUIDref {
            get {
                return GetResourceString("relatedElementUUIDref", Array.Empty<string>());
            }
        }
        
        public static string releasability {
            get {
                return GetResourceString("releasability", Array.Empty<string>());
            }
        }
        
        public static string releasabilityStatement {
            get {
                return GetResourceString("releasabilityStatement", Array.Empty<string>());
            }
        }
        
        public static string releasedDate {
            get {
                return GetResourceString("releasedDate", Array.Empty<string>());
            }
        }
        
        public static string reportDateTime {
            get {
                return GetResourceString("reportDateTime", Array.Empty<string>());
            }
        }
        
        public static string reportID {
            get {
                return GetResourceString("reportID", Array.Empty<string>());
            }
        }
        
        public static string reportReference {
            get {
                return GetResourceString("reportReference", Array.Empty<string>());
            }
        }
        
        public static string resultDateTime {
            get {
                return GetResourceString("resultDateTime", Array.Empty<string>());
            }
        }
        
        public static string resultFile {
            get {
                return GetResourceString("resultFile", Array.Empty<string>());
            }
        }
        
        public static string resultFormat {
            get {
                return GetResourceString("resultFormat", Array.Empty<string>());
            }
        }
        
        public static string resultScope {
            get {
                return GetResourceString("resultScope", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Sample starts with a capital letter, while sampleInspection below does not. They are
        /// separate literals and therefore separate requests to the helper.
        /// </summary>
        public static string Sample {
            get {
                return GetResourceString("Sample", Array.Empty<string>());
            }
        }
        
        public static string sampleInspection {
            get {
                return GetResourceString("sampleInspection", Array.Empty<string>());
            }
        }
        
        public static string samplingRatio {
            get {
                return GetResourceString("samplingRatio", Array.Empty<string>());
            }
        }
        
        public static string samplingScheme {
            get {
                return GetResourceString("samplingScheme", Array.Empty<string>());
            }
        }
        
        public static string serviceKeys {
            get {
                return GetResourceString("serviceKeys", Array.Empty<string>());
            }
        }
        
        public static string smsNum {
            get {
                return GetResourceString("smsNum", Array.Empty<string>());
            }
        }
        
        public static string srcMetadata {
            get {
                return GetResourceString("srcMetadata", Array.Empty<string>());
            }
        }
        
        public static string srcRefSysType {
            get {
                return GetResourceString("srcRefSysType", Array.Empty<string>());
            }
        }
        
        public static string srcResol {
            get {
                return GetResourceString("srcResol", Array.Empty<string>());
            }
        }
        
        public static string standaloneQualityReportDetails {
            get {
                return GetResourceString("standaloneQualityReportDetails", Array.Empty<string>());
            }
        }
        
        public static string standaloneReport {
            get {
                return GetResourceString("standaloneReport", Array.Empty<string>());
            }
        }
        
        public static string stdDeviation {
            get {
                return GetResourceString("stdDeviation", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// stepDateTimePeriod and stepDateTmGml differ in more than a suffix. Each literal must
        /// match its own resource entry exactly, so copying one key to build another would request
        /// the wrong entry.
        /// </summary>
        public static string stepDateTimePeriod {
            get {
                return GetResourceString("stepDateTimePeriod", Array.Empty<string>());
            }
        }
        
        public static string stepDateTmGml {
            get {
                return GetResourceString("stepDateTmGml", Array.Empty<string>());
            }
        }
        
        public static string svChainDesc {
            get {
                return GetResourceString("svChainDesc", Array.Empty<string>());
            }
        }
        
        public static string svChainName {
            get {
                return GetResourceString("svChainName", Array.Empty<string>());
            }
        }
        
        public static string svOperChain {
            get {
                return GetResourceString("svOperChain", Array.Empty<string>());
            }
        }
        
        public static string svOperDataset {
            get {
                return GetResourceString("svOperDataset", Array.Empty<string>());
            }
        }
        
        public static string svOperDefinition {
            get {
                return GetResourceString("svOperDefinition", Array.Empty<string>());
            }
        }
        
        public static string svOperOrdered {
            get {
                return GetResourceString("svOperOrdered", Array.Empty<string>());
            }
        }
        
        public static string svProfile {
            get {
                return GetResourceString("svProfile", Array.Empty<string>());
            }
        }
        
        public static string svResourceRef {
            get {
                return GetResourceString("svResourceRef", Array.Empty<string>());
            }
        }
        
        public static string svStandard {
            get {
                return GetResourceString("svStandard", Array.Empty<string>());
            }
        }
        
        public static string swFileOnline {
            get {
                return GetResourceString("swFileOnline", Array.Empty<string>());
            }
        }
        
        public static string taxonKeys {
            get {
                return GetResourceString("taxonKeys", Array.Empty<string>());
            }
        }
        
        public static string transFreq {
            get {
                return GetResourceString("transFreq", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// usageDateGml and usageDateTime form another pair of independent lookups. The getter does
        /// not pick between them; the caller chooses which property to read.
        /// </summary>
        public static string usageDateGml {
            get {
                return GetResourceString("usageDateGml", Array.Empty<string>());
            }
        }
        
        public static string usageDateTime {
            get {
                return GetResourceString("usageDateTime", Array.Empty<string>());
            }
        }
        
        public static string usrIssues {
            get {
                return GetResourceString("usrIssues", Array.Empty<string>());
            }
        }
        
        public static string usrResponse {
            get {
                return GetResourceString("usrResponse", Array.Empty<string>());
            }
        }
        
        public static string validityBeginsDate {
            get {
                return GetResourceString("validityBeginsDate", Array.Empty<string>());
            }
        }
        
        public static string validityExpiresDate {
            get {
                return GetResourceString("validityExpiresDate", Array.Empty<string>());
            }
        }
        
        public static string angularDist {
            get {
                return GetResourceString("angularDist", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This property starts a run of keys that begin with a capital letter or with "DQ". They
        /// follow the same rule as all the others: a verbatim key and a shared empty array, with
        /// the result returned unchanged.
        /// </summary>
        public static string DataQualityEvaluationMethod {
            get {
                return GetResourceString("DataQualityEvaluationMethod", Array.Empty<string>());
            }
        }
        
        public static string DataQualityMeasure {
            get {
                return GetResourceString("DataQualityMeasure", Array.Empty<string>());
            }
        }
        
        public static string DQAggregationDerivation {
            get {
                return GetResourceString("DQAggregationDerivation", Array.Empty<string>());
            }
        }
        
        public static string DQConfidence {
            get {
                return GetResourceString("DQConfidence", Array.Empty<string>());
            }
        }
        
        public static string DQDataInspection {
            get {
                return GetResourceString("DQDataInspection", Array.Empty<string>());
            }
        }
        
        public static string DQEvaluationMethod {
            get {
                return GetResourceString("DQEvaluationMethod", Array.Empty<string>());
            }
        }
        
        public static string DQFullInspection {
            get {
                return GetResourceString("DQFullInspection", Array.Empty<string>());
            }
        }
        
        public static string DQHomogeneity {
            get {
                return GetResourceString("DQHomogeneity", Array.Empty<string>());
            }
        }
        
        public static string DQIndirectEvaluation {
            get {
                return GetResourceString("DQIndirectEvaluation", Array.Empty<string>());
            }
        }
        
        public static string DQRepresentativity {
            get {
                return GetResourceString("DQRepresentativity", Array.Empty<string>());
            }
        }
        
        public static string DQSampleBasedInspection {
            get {
                return GetResourceString("DQSampleBasedInspection", Array.Empty<string>());
            }
        }
        
        public static string DQUsabilityEle {
            get {
                return GetResourceString("DQUsabilityEle", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This property begins the long run of id-prefixed keys that continues to the end of the
        /// class. Each getter is self-contained, so inserting or removing one property here does
        /// not change what any other returns.
        /// </summary>
        public static string idAccepted {
            get {
                return GetResourceString("idAccepted", Array.Empty<string>());
            }
        }
        
        public static string idAggregateScope {
            get {
                return GetResourceString("idAggregateScope", Array.Empty<string>());
            }
        }
        
        public static string idApplicationScope {
            get {
                return GetResourceString("idApplicationScope", Array.Empty<string>());
            }
        }
        
        public static string idAuxilliaryInformation {
            get {
                return GetResourceString("idAuxilliaryInformation", Array.Empty<string>());
            }
        }
        
        public static string idBiennially {
            get {
                return GetResourceString("idBiennially", Array.Empty<string>());
            }
        }
        
        public static string idBrowseGraphicFunction {
            get {
                return GetResourceString("idBrowseGraphicFunction", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The idCmpd family differs only in suffixes such as Para, Temp and Vert. A one-letter
        /// slip in any literal would send a different key, so edits to these lines need
        /// character-by-character care.
        /// </summary>
        public static string idCmpdEngPara {
            get {
                return GetResourceString("idCmpdEngPara", Array.Empty<string>());
            }
        }
        
        public static string idCmpdEngParaTemp {
            get {
                return GetResourceString("idCmpdEngParaTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdEngTemp {
            get {
                return GetResourceString("idCmpdEngTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdEngVert {
            get {
                return GetResourceString("idCmpdEngVert", Array.Empty<string>());
            }
        }
        
        public static string idCmpdEngVertTemp {
            get {
                return GetResourceString("idCmpdEngVertTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdGeo2DPara {
            get {
                return GetResourceString("idCmpdGeo2DPara", Array.Empty<string>());
            }
        }
        
        public static string idCmpdGeo2DParaTemp {
            get {
                return GetResourceString("idCmpdGeo2DParaTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdGeo2DTemp {
            get {
                return GetResourceString("idCmpdGeo2DTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdGeo2DVert {
            get {
                return GetResourceString("idCmpdGeo2DVert", Array.Empty<string>());
            }
        }
        
        public static string idCmpdGeo2DVertTemp {
            get {
                return GetResourceString("idCmpdGeo2DVertTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdGeo3DTemp {
            get {
                return GetResourceString("idCmpdGeo3DTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdPrj2DPara {
            get {
                return GetResourceString("idCmpdPrj2DPara", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This literal ends in "1", unlike the matching idCmpdEngParaTemp and idCmpdGeo2DParaTemp
        /// keys. The getter passes it exactly as written, so the resource entry must carry the same
        /// trailing digit.
        /// </summary>
        public static string idCmpdPrj2DParaTemp1 {
            get {
                return GetResourceString("idCmpdPrj2DParaTemp1", Array.Empty<string>());
            }
        }
        
        public static string idCmpdPrj2DTemp {
            get {
                return GetResourceString("idCmpdPrj2DTemp", Array.Empty<string>());
            }
        }
        
        public static string idCmpdPrj2DVert {
            get {
                return GetResourceString("idCmpdPrj2DVert", Array.Empty<string>());
            }
        }
        
        public static string idCmpdPrj2DVertTemp {
            get {
                return GetResourceString("idCmpdPrj2DVertTemp", Array.Empty<string>());
            }
        }
        
        public static string idCoAuthor {
            get {
                return GetResourceString("idCoAuthor", Array.Empty<string>());
            }
        }
        
        public static string idCollectionScope {
            get {
                return GetResourceString("idCollectionScope", Array.Empty<string>());
            }
        }
        
        public static string idCollectiveTitleCode {
            get {
                return GetResourceString("idCollectiveTitleCode", Array.Empty<string>());
            }
        }
        
        public static string idCompleteMetadata {
            get {
                return GetResourceString("idCompleteMetadata", Array.Empty<string>());
            }
        }
        
        public static string idContributor {
            get {
                return GetResourceString("idContributor", Array.Empty<string>());
            }
        }
        
        public static string idCoordinate {
            get {
                return GetResourceString("idCoordinate", Array.Empty<string>());
            }
        }
        
        public static string idCoverageScope {
            get {
                return GetResourceString("idCoverageScope", Array.Empty<string>());
            }
        }
        
        public static string idDcpFtp {
            get {
                return GetResourceString("idDcpFtp", Array.Empty<string>());
            }
        }
        
        public static string idDcpHttp {
            get {
                return GetResourceString("idDcpHttp", Array.Empty<string>());
            }
        }
        
        public static string idDcpSoap {
            get {
                return GetResourceString("idDcpSoap", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Digits inside the key are part of the literal and are passed through unchanged. The same
        /// applies to the 2D and 3D keys elsewhere in this list.
        /// </summary>
        public static string idDcpZ3950 {
            get {
                return GetResourceString("idDcpZ3950", Array.Empty<string>());
            }
        }
        
        public static string idDependency {
            get {
                return GetResourceString("idDependency", Array.Empty<string>());
            }
        }
        
        public static string idDeprecated {
            get {
                return GetResourceString("idDeprecated", Array.Empty<string>());
            }
        }
        
        public static string idDisaster {
            get {
                return GetResourceString("idDisaster", Array.Empty<string>());
            }
        }
        
        public static string idDocumentScope {
            get {
                return GetResourceString("idDocumentScope", Array.Empty<string>());
            }
        }
        
        public static string idEng {
            get {
                return GetResourceString("idEng", Array.Empty<string>());
            }
        }
        
        public static string idEngDesign {
            get {
                return GetResourceString("idEngDesign", Array.Empty<string>());
            }
        }
        
        public static string idEngImage {
            get {
                return GetResourceString("idEngImage", Array.Empty<string>());
            }
        }
        
        public static string idExtraTerrestrial {
            get {
                return GetResourceString("idExtraTerrestrial", Array.Empty<string>());
            }
        }
        
        public static string idFinal {
            get {
                return GetResourceString("idFinal", Array.Empty<string>());
            }
        }
        
        public static string idFunder {
            get {
                return GetResourceString("idFunder", Array.Empty<string>());
            }
        }
        
        public static string idGeodeticGeocentric {
            get {
                return GetResourceString("idGeodeticGeocentric", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// idGeodeticGeographic2D and idGeodeticGeographic3D differ by a single character. They are
        /// separate keys, and each read returns only the text for its own literal.
        /// </summary>
        public static string idGeodeticGeographic2D {
            get {
                return GetResourceString("idGeodeticGeographic2D", Array.Empty<string>());
            }
        }
        
        public static string idGeodeticGeographic3D {
            get {
                return GetResourceString("idGeodeticGeographic3D", Array.Empty<string>());
            }
        }
        
        public static string idGeographicID {
            get {
                return GetResourceString("idGeographicID", Array.Empty<string>());
            }
        }
        
        public static string idInConfidence {
            get {
                return GetResourceString("idInConfidence", Array.Empty<string>());
            }
        }
        
        public static string idLimitedDistribution {
            get {
                return GetResourceString("idLimitedDistribution", Array.Empty<string>());
            }
        }
        
        public static string idLinear {
            get {
                return GetResourceString("idLinear", Array.Empty<string>());
            }
        }
        
        public static string idMetadataScope {
            get {
                return GetResourceString("idMetadataScope", Array.Empty<string>());
            }
        }
        
        public static string idModelResult {
            get {
                return GetResourceString("idModelResult", Array.Empty<string>());
            }
        }
        
        public static string idNotAccepted {
            get {
                return GetResourceString("idNotAccepted", Array.Empty<string>());
            }
        }
        
        public static string idParametric {
            get {
                return GetResourceString("idParametric", Array.Empty<string>());
            }
        }
        
        public static string idPending {
            get {
                return GetResourceString("idPending", Array.Empty<string>());
            }
        }
        
        public static string idPeriodic {
            get {
                return GetResourceString("idPeriodic", Array.Empty<string>());
            }
        }
        
        public static string idPhysicalObject {
            get {
                return GetResourceString("idPhysicalObject", Array.Empty<string>());
            }
        }
        
        public static string idProductScope {
            get {
                return GetResourceString("idProductScope", Array.Empty<string>());
            }
        }
        
        public static string idProjected {
            get {
                return GetResourceString("idProjected", Array.Empty<string>());
            }
        }
        
        public static string idProtected {
            get {
                return GetResourceString("idProtected", Array.Empty<string>());
            }
        }
        
        public static string idQualityInformation {
            get {
                return GetResourceString("idQualityInformation", Array.Empty<string>());
            }
        }
        
        public static string idReferenceInformation {
            get {
                return GetResourceString("idReferenceInformation", Array.Empty<string>());
            }
        }
        
        public static string idRepositoryScope {
            get {
                return GetResourceString("idRepositoryScope", Array.Empty<string>());
            }
        }
        
        public static string idRetired {
            get {
                return GetResourceString("idRetired", Array.Empty<string>());
            }
        }
        
        public static string idRevisionOf {
            get {
                return GetResourceString("idRevisionOf", Array.Empty<string>());
            }
        }
        
        public static string idSampleScope {
            get {
                return GetResourceString("idSampleScope", Array.Empty<string>());
            }
        }
        
        public static string idSeriesAssociation {
            get {
                return GetResourceString("idSeriesAssociation", Array.Empty<string>());
            }
        }
        
        public static string idSponsor {
            get {
                return GetResourceString("idSponsor", Array.Empty<string>());
            }
        }
        
        public static string idStakeholder {
            get {
                return GetResourceString("idStakeholder", Array.Empty<string>());
            }
        }
        
        public static string idStratumGeom {
            get {
                return GetResourceString("idStratumGeom", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Like every property before it, this last getter calls the helper on each read and keeps
        /// nothing between reads. Whatever the helper returns at that moment is what the caller
        /// receives.
        /// </summary>
        public static string idSuperseded {
            get {
                return GetResourceString("idSuperseded", Array.Empty<string>());
            }
        }
    }
}
