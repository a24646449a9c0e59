namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    using System;
    
    
    internal partial class XsltResources {
        
        public static string evalMethType {
            get {
                return GetResourceString("evalMethType", Array.Empty<string>());
            }
        }
        
        public static string evalProc {
            get {
                return GetResourceString("evalProc", Array.Empty<string>());
            }
        }
        
        public static string exDesc {
            get {
                return GetResourceString("exDesc", Array.Empty<string>());
            }
        }
        
        public static string exSpat {
            get {
                return GetResourceString("exSpat", Array.Empty<string>());
            }
        }
        
        public static string extDomCode {
            get {
                return GetResourceString("extDomCode", Array.Empty<string>());
            }
        }
        
        public static string extEleCond {
            get {
                return GetResourceString("extEleCond", Array.Empty<string>());
            }
        }
        
        public static string extEleDef {
            get {
                return GetResourceString("extEleDef", Array.Empty<string>());
            }
        }
        
        public static string extEleDomVal {
            get {
                return GetResourceString("extEleDomVal", Array.Empty<string>());
            }
        }
        
        public static string extEleInfo {
            get {
                return GetResourceString("extEleInfo", Array.Empty<string>());
            }
        }
        
        public static string extEleMxOc {
            get {
                return GetResourceString("extEleMxOc", Array.Empty<string>());
            }
        }
        
        public static string extEleName {
            get {
                return GetResourceString("extEleName", Array.Empty<string>());
            }
        }
        
        public static string extEleOb {
            get {
                return GetResourceString("extEleOb", Array.Empty<string>());
            }
        }
        
        public static string extEleParEnt {
            get {
                return GetResourceString("extEleParEnt", Array.Empty<string>());
            }
        }
        
        public static string extEleRat {
            get {
                return GetResourceString("extEleRat", Array.Empty<string>());
            }
        }
        
        public static string extEleRule {
            get {
                return GetResourceString("extEleRule", Array.Empty<string>());
            }
        }
        
        public static string extEleSrc {
            get {
                return GetResourceString("extEleSrc", Array.Empty<string>());
            }
        }
        
        public static string exTemp {
            get {
                return GetResourceString("exTemp", Array.Empty<string>());
            }
        }
        
        public static string extent {
            get {
                return GetResourceString("extent", Array.Empty<string>());
            }
        }
        
        public static string extOnRes {
            get {
                return GetResourceString("extOnRes", Array.Empty<string>());
            }
        }
        
        public static string extShortName {
            get {
                return GetResourceString("extShortName", Array.Empty<string>());
            }
        }
        
        public static string exTypeCode {
            get {
                return GetResourceString("exTypeCode", Array.Empty<string>());
            }
        }
        
        public static string exTypeCode1 {
            get {
                return GetResourceString("exTypeCode1", Array.Empty<string>());
            }
        }
        
        public static string exTypeCode2 {
            get {
                return GetResourceString("exTypeCode2", Array.Empty<string>());
            }
        }
        
        public static string Fallback {
            get {
                return GetResourceString("Fallback", Array.Empty<string>());
            }
        }
        
        public static string faxNum {
            get {
                return GetResourceString("faxNum", Array.Empty<string>());
            }
        }
        
        public static string fcname {
            get {
                return GetResourceString("fcname", Array.Empty<string>());
            }
        }
        
        public static string featCatSup {
            get {
                return GetResourceString("featCatSup", Array.Empty<string>());
            }
        }
        
        public static string featdesc {
            get {
                return GetResourceString("featdesc", Array.Empty<string>());
            }
        }
        
        public static string featTypeList {
            get {
                return GetResourceString("featTypeList", Array.Empty<string>());
            }
        }
        
        public static string FeatureClass {
            get {
                return GetResourceString("FeatureClass", Array.Empty<string>());
            }
        }
        
        public static string Field {
            get {
                return GetResourceString("Field", Array.Empty<string>());
            }
        }
        
        public static string Fields {
            get {
                return GetResourceString("Fields", Array.Empty<string>());
            }
        }
        
        public static string fileDecmTech {
            get {
                return GetResourceString("fileDecmTech", Array.Empty<string>());
            }
        }
        
        public static string FileMAT {
            get {
                return GetResourceString("FileMAT", Array.Empty<string>());
            }
        }
        
        public static string FileSTN {
            get {
                return GetResourceString("FileSTN", Array.Empty<string>());
            }
        }
        
        public static string filmDistInAv {
            get {
                return GetResourceString("filmDistInAv", Array.Empty<string>());
            }
        }
        
        public static string formatAmdNum {
            get {
                return GetResourceString("formatAmdNum", Array.Empty<string>());
            }
        }
        
        public static string formatName {
            get {
                return GetResourceString("formatName", Array.Empty<string>());
            }
        }
        
        public static string formatSpec {
            get {
                return GetResourceString("formatSpec", Array.Empty<string>());
            }
        }
        
        public static string formatVer {
            get {
                return GetResourceString("formatVer", Array.Empty<string>());
            }
        }
        
        public static string General {
            get {
                return GetResourceString("General", Array.Empty<string>());
            }
        }
        
        public static string GeoBndBox {
            get {
                return GetResourceString("GeoBndBox", Array.Empty<string>());
            }
        }
        
        public static string GeoDesc {
            get {
                return GetResourceString("GeoDesc", Array.Empty<string>());
            }
        }
        
        public static string geoEle {
            get {
                return GetResourceString("geoEle", Array.Empty<string>());
            }
        }
        
        public static string geogcsn {
            get {
                return GetResourceString("geogcsn", Array.Empty<string>());
            }
        }
        
        public static string geoId {
            get {
                return GetResourceString("geoId", Array.Empty<string>());
            }
        }
        
        public static string geometObjs {
            get {
                return GetResourceString("geometObjs", Array.Empty<string>());
            }
        }
        
        public static string geoObjCnt {
            get {
                return GetResourceString("geoObjCnt", Array.Empty<string>());
            }
        }
        
        public static string geoObjTyp {
            get {
                return GetResourceString("geoObjTyp", Array.Empty<string>());
            }
        }
        
        public static string georefPars {
            get {
                return GetResourceString("georefPars", Array.Empty<string>());
            }
        }
        
        public static string idCitation {
            get {
                return GetResourceString("idCitation", Array.Empty<string>());
            }
        }
        
        public static string identAuth {
            get {
                return GetResourceString("identAuth", Array.Empty<string>());
            }
        }
        
        public static string identCode {
            get {
                return GetResourceString("identCode", Array.Empty<string>());
            }
        }
        
        public static string Identifier {
            get {
                return GetResourceString("Identifier", Array.Empty<string>());
            }
        }
        
        public static string idPoC {
            get {
                return GetResourceString("idPoC", Array.Empty<string>());
            }
        }
        
        public static string illAziAng {
            get {
                return GetResourceString("illAziAng", Array.Empty<string>());
            }
        }
        
        public static string illElevAng {
            get {
                return GetResourceString("illElevAng", Array.Empty<string>());
            }
        }
        
        public static string imagCond {
            get {
                return GetResourceString("imagCond", Array.Empty<string>());
            }
        }
        
        public static string Image {
            get {
                return GetResourceString("Image", Array.Empty<string>());
            }
        }
        
        public static string imagQuCode {
            get {
                return GetResourceString("imagQuCode", Array.Empty<string>());
            }
        }
        
        public static string imsContentType {
            get {
                return GetResourceString("imsContentType", Array.Empty<string>());
            }
        }
        
        public static string incWithDS {
            get {
                return GetResourceString("incWithDS", Array.Empty<string>());
            }
        }
        
        public static string InForce {
            get {
                return GetResourceString("InForce", Array.Empty<string>());
            }
        }
        
        public static string InputFields {
            get {
                return GetResourceString("InputFields", Array.Empty<string>());
            }
        }
        
        public static string IntFileMAT {
            get {
                return GetResourceString("IntFileMAT", Array.Empty<string>());
            }
        }
        
        public static string IntFileSTN {
            get {
                return GetResourceString("IntFileSTN", Array.Empty<string>());
            }
        }
        
        public static string isbn {
            get {
                return GetResourceString("isbn", Array.Empty<string>());
            }
        }
        
        public static string issId {
            get {
                return GetResourceString("issId", Array.Empty<string>());
            }
        }
        
        public static string issn {
            get {
                return GetResourceString("issn", Array.Empty<string>());
            }
        }
        
        public static string itemName {
            get {
                return GetResourceString("itemName", Array.Empty<string>());
            }
        }
        
        public static string itemProps {
            get {
                return GetResourceString("itemProps", Array.Empty<string>());
            }
        }
        
        public static string itemSize {
            get {
                return GetResourceString("itemSize", Array.Empty<string>());
            }
        }
        
        public static string junctid {
            get {
                return GetResourceString("junctid", Array.Empty<string>());
            }
        }
        
        public static string junctst {
            get {
                return GetResourceString("junctst", Array.Empty<string>());
            }
        }
        
        public static string lensDistInAv {
            get {
                return GetResourceString("lensDistInAv", Array.Empty<string>());
            }
        }
        
        public static string linkage {
            get {
                return GetResourceString("linkage", Array.Empty<string>());
            }
        }
        
        public static string linrefer {
            get {
                return GetResourceString("linrefer", Array.Empty<string>());
            }
        }
        
        public static string maxErrors {
            get {
                return GetResourceString("maxErrors", Array.Empty<string>());
            }
        }
        
        public static string maxVal {
            get {
                return GetResourceString("maxVal", Array.Empty<string>());
            }
        }
        
        public static string mdContact {
            get {
                return GetResourceString("mdContact", Array.Empty<string>());
            }
        }
        
        public static string MdCoRefSys1 {
            get {
                return GetResourceString("MdCoRefSys1", Array.Empty<string>());
            }
        }
        
        public static string measDateTm {
            get {
                return GetResourceString("measDateTm", Array.Empty<string>());
            }
        }
        
        public static string measDesc {
            get {
                return GetResourceString("measDesc", Array.Empty<string>());
            }
        }
        
        public static string measId {
            get {
                return GetResourceString("measId", Array.Empty<string>());
            }
        }
        
        public static string measName {
            get {
                return GetResourceString("measName", Array.Empty<string>());
            }
        }
        
        public static string medDensity {
            get {
                return GetResourceString("medDensity", Array.Empty<string>());
            }
        }
        
        public static string medDenUnits {
            get {
                return GetResourceString("medDenUnits", Array.Empty<string>());
            }
        }
        
        public static string medFormat {
            get {
                return GetResourceString("medFormat", Array.Empty<string>());
            }
        }
        
        public static string medName {
            get {
                return GetResourceString("medName", Array.Empty<string>());
            }
        }
        
        public static string medNote {
            get {
                return GetResourceString("medNote", Array.Empty<string>());
            }
        }
        
        public static string medVol {
            get {
                return GetResourceString("medVol", Array.Empty<string>());
            }
        }
        
        public static string minVal {
            get {
                return GetResourceString("minVal", Array.Empty<string>());
            }
        }
        
        public static string ModDate {
            get {
                return GetResourceString("ModDate", Array.Empty<string>());
            }
        }
        
        public static string mrgtype {
            get {
                return GetResourceString("mrgtype", Array.Empty<string>());
            }
        }
        
        public static string nativeExtBox {
            get {
                return GetResourceString("nativeExtBox", Array.Empty<string>());
            }
        }
        
        public static string nettype {
            get {
                return GetResourceString("nettype", Array.Empty<string>());
            }
        }
        
        public static string netwrole {
            get {
                return GetResourceString("netwrole", Array.Empty<string>());
            }
        }
        
        public static string northBL {
            get {
                return GetResourceString("northBL", Array.Empty<string>());
            }
        }
        
        public static string NotAvailable {
            get {
                return GetResourceString("NotAvailable", Array.Empty<string>());
            }
        }
        
        public static string notTrusted {
            get {
                return GetResourceString("notTrusted", Array.Empty<string>());
            }
        }
        
        public static string numDims {
            get {
                return GetResourceString("numDims", Array.Empty<string>());
            }
        }
        
        public static string offLineMed {
            get {
                return GetResourceString("offLineMed", Array.Empty<string>());
            }
        }
        
        public static string offset {
            get {
                return GetResourceString("offset", Array.Empty<string>());
            }
        }
        
        public static string onLineRes {
            get {
                return GetResourceString("onLineRes", Array.Empty<string>());
            }
        }
        
        public static string onLineSrc {
            get {
                return GetResourceString("onLineSrc", Array.Empty<string>());
            }
        }
        
        public static string orDesc {
            get {
                return GetResourceString("orDesc", Array.Empty<string>());
            }
        }
        
        public static string ordInstr {
            get {
                return GetResourceString("ordInstr", Array.Empty<string>());
            }
        }
        
        public static string ordTurn {
            get {
                return GetResourceString("ordTurn", Array.Empty<string>());
            }
        }
        
        public static string orFunct {
            get {
                return GetResourceString("orFunct", Array.Empty<string>());
            }
        }
        
        public static string orieParaAv {
            get {
                return GetResourceString("orieParaAv", Array.Empty<string>());
            }
        }
        
        public static string orieParaDs {
            get {
                return GetResourceString("orieParaDs", Array.Empty<string>());
            }
        }
        
        public static string OriginalFileName {
            get {
                return GetResourceString("OriginalFileName", Array.Empty<string>());
            }
        }
        
        public static string orName {
            get {
                return GetResourceString("orName", Array.Empty<string>());
            }
        }
        
        public static string otfc {
            get {
                return GetResourceString("otfc", Array.Empty<string>());
            }
        }
        
        public static string otfcfkey {
            get {
                return GetResourceString("otfcfkey", Array.Empty<string>());
            }
        }
        
        public static string otfcname {
            get {
                return GetResourceString("otfcname", Array.Empty<string>());
            }
        }
        
        public static string otfcpkey {
            get {
                return GetResourceString("otfcpkey", Array.Empty<string>());
            }
        }
        
        public static string otherCitDet {
            get {
                return GetResourceString("otherCitDet", Array.Empty<string>());
            }
        }
        
        public static string paraCit {
            get {
                return GetResourceString("paraCit", Array.Empty<string>());
            }
        }
        
        public static string ParticipatesIn {
            get {
                return GetResourceString("ParticipatesIn", Array.Empty<string>());
            }
        }
        
        public static string partTopoRules {
            get {
                return GetResourceString("partTopoRules", Array.Empty<string>());
            }
        }
        
        public static string peXml {
            get {
                return GetResourceString("peXml", Array.Empty<string>());
            }
        }
        
        public static string Picture {
            get {
                return GetResourceString("Picture", Array.Empty<string>());
            }
        }
        
        public static string pkResp {
            get {
                return GetResourceString("pkResp", Array.Empty<string>());
            }
        }
        
        public static string planAvDtTm {
            get {
                return GetResourceString("planAvDtTm", Array.Empty<string>());
            }
        }
        
        public static string polygonCoordinates {
            get {
                return GetResourceString("polygonCoordinates", Array.Empty<string>());
            }
        }
        
        public static string polygonMdCoRefSys {
            get {
                return GetResourceString("polygonMdCoRefSys", Array.Empty<string>());
            }
        }
        
        public static string portCatCit {
            get {
                return GetResourceString("portCatCit", Array.Empty<string>());
            }
        }
        
        public static string postCode {
            get {
                return GetResourceString("postCode", Array.Empty<string>());
            }
        }
        
        public static string prcStep {
            get {
                return GetResourceString("prcStep", Array.Empty<string>());
            }
        }
        
        public static string prcTypCde {
            get {
                return GetResourceString("prcTypCde", Array.Empty<string>());
            }
        }
        
        public static string presForm {
            get {
                return GetResourceString("presForm", Array.Empty<string>());
            }
        }
        
        public static string Process {
            get {
                return GetResourceString("Process", Array.Empty<string>());
            }
        }
        
        public static string ProcessCommandIssued {
            get {
                return GetResourceString("ProcessCommandIssued", Array.Empty<string>());
            }
        }
        
        public static string ProcessDate {
            get {
                return GetResourceString("ProcessDate", Array.Empty<string>());
            }
        }
        
        public static string ProcessName {
            get {
                return GetResourceString("ProcessName", Array.Empty<string>());
            }
        }
        
        public static string ProcessTime {
            get {
                return GetResourceString("ProcessTime", Array.Empty<string>());
            }
        }
        
        public static string ProcessToolLocation {
            get {
                return GetResourceString("ProcessToolLocation", Array.Empty<string>());
            }
        }
        
        public static string projcsn {
            get {
                return GetResourceString("projcsn", Array.Empty<string>());
            }
        }
        
        public static string Properties {
            get {
                return GetResourceString("Properties", Array.Empty<string>());
            }
        }
        
        public static string protocol {
            get {
                return GetResourceString("protocol", Array.Empty<string>());
            }
        }
        
        public static string Publication {
            get {
                return GetResourceString("Publication", Array.Empty<string>());
            }
        }
        
        public static string PublishedDocID {
            get {
                return GetResourceString("PublishedDocID", Array.Empty<string>());
            }
        }
        
        public static string PublishStatus {
            get {
                return GetResourceString("PublishStatus", Array.Empty<string>());
            }
        }
        
        public static string QuanResult {
            get {
                return GetResourceString("QuanResult", Array.Empty<string>());
            }
        }
        
        public static string quanValPrecision {
            get {
                return GetResourceString("quanValPrecision", Array.Empty<string>());
            }
        }
        
        public static string quanValType {
            get {
                return GetResourceString("quanValType", Array.Empty<string>());
            }
        }
        
        public static string quanValue {
            get {
                return GetResourceString("quanValue", Array.Empty<string>());
            }
        }
        
        public static string quanValUnit {
            get {
                return GetResourceString("quanValUnit", Array.Empty<string>());
            }
        }
        
        public static string radCalDatAv {
            get {
                return GetResourceString("radCalDatAv", Array.Empty<string>());
            }
        }
        
        public static string RangeDim {
            get {
                return GetResourceString("RangeDim", Array.Empty<string>());
            }
        }
        
        public static string RangeOtherwise {
            get {
                return GetResourceString("RangeOtherwise", Array.Empty<string>());
            }
        }
        
        public static string rdom {
            get {
                return GetResourceString("rdom", Array.Empty<string>());
            }
        }
        
        public static string rdommax {
            get {
                return GetResourceString("rdommax", Array.Empty<string>());
            }
        }
        
        public static string rdommean {
            get {
                return GetResourceString("rdommean", Array.Empty<string>());
            }
        }
        
        public static string rdommin {
            get {
                return GetResourceString("rdommin", Array.Empty<string>());
            }
        }
        
        public static string rdomstdv {
            get {
                return GetResourceString("rdomstdv", Array.Empty<string>());
            }
        }
        
        public static string refSysID {
            get {
                return GetResourceString("refSysID", Array.Empty<string>());
            }
        }
        
        public static string refSysName {
            get {
                return GetResourceString("refSysName", Array.Empty<string>());
            }
        }
        
        public static string relattr {
            get {
                return GetResourceString("relattr", Array.Empty<string>());
            }
        }
        
        public static string relblab {
            get {
                return GetResourceString("relblab", Array.Empty<string>());
            }
        }
        
        public static string relcard {
            get {
                return GetResourceString("relcard", Array.Empty<string>());
            }
        }
        
        public static string relcomp {
            get {
                return GetResourceString("relcomp", Array.Empty<string>());
            }
        }
        
        public static string reldesc {
            get {
                return GetResourceString("reldesc", Array.Empty<string>());
            }
        }
        
        public static string relflab {
            get {
                return GetResourceString("relflab", Array.Empty<string>());
            }
        }
        
        public static string relnodir {
            get {
                return GetResourceString("relnodir", Array.Empty<string>());
            }
        }
        
        public static string resAltTitle {
            get {
                return GetResourceString("resAltTitle", Array.Empty<string>());
            }
        }
        
        public static string resEd {
            get {
                return GetResourceString("resEd", Array.Empty<string>());
            }
        }
        
        public static string resEdDate {
            get {
                return GetResourceString("resEdDate", Array.Empty<string>());
            }
        }
        
        public static string resFees {
            get {
                return GetResourceString("resFees", Array.Empty<string>());
            }
        }
        
        public static string resTitle {
            get {
                return GetResourceString("resTitle", Array.Empty<string>());
            }
        }
        
        public static string Result {
            get {
                return GetResourceString("Result", Array.Empty<string>());
            }
        }
        
        public static string Revision {
            get {
                return GetResourceString("Revision", Array.Empty<string>());
            }
        }
        
        public static string role {
            get {
                return GetResourceString("role", Array.Empty<string>());
            }
        }
        
        public static string RowCount {
            get {
                return GetResourceString("RowCount", Array.Empty<string>());
            }
        }
        
        public static string rpCntInfo {
            get {
                return GetResourceString("rpCntInfo", Array.Empty<string>());
            }
        }
        
        public static string rpIndName {
            get {
                return GetResourceString("rpIndName", Array.Empty<string>());
            }
        }
        
        public static string rpOrgName {
            get {
                return GetResourceString("rpOrgName", Array.Empty<string>());
            }
        }
        
        public static string rpPosName {
            get {
                return GetResourceString("rpPosName", Array.Empty<string>());
            }
        }
        
        public static string RuleBases {
            get {
                return GetResourceString("RuleBases", Array.Empty<string>());
            }
        }
        
        public static string rulecat {
            get {
                return GetResourceString("rulecat", Array.Empty<string>());
            }
        }
        
        public static string ruledjid {
            get {
                return GetResourceString("ruledjid", Array.Empty<string>());
            }
        }
        
        public static string ruledjst {
            get {
                return GetResourceString("ruledjst", Array.Empty<string>());
            }
        }
        
        public static string ruleeid {
            get {
                return GetResourceString("ruleeid", Array.Empty<string>());
            }
        }
        
        public static string ruleemnc {
            get {
                return GetResourceString("ruleemnc", Array.Empty<string>());
            }
        }
        
        public static string ruleemxc {
            get {
                return GetResourceString("ruleemxc", Array.Empty<string>());
            }
        }
        
        public static string ruleest {
            get {
                return GetResourceString("ruleest", Array.Empty<string>());
            }
        }
        
        public static string rulefeid {
            get {
                return GetResourceString("rulefeid", Array.Empty<string>());
            }
        }
        
        public static string rulefest {
            get {
                return GetResourceString("rulefest", Array.Empty<string>());
            }
        }
        
        public static string rulehelp {
            get {
                return GetResourceString("rulehelp", Array.Empty<string>());
            }
        }
        
        public static string rulejid {
            get {
                return GetResourceString("rulejid", Array.Empty<string>());
            }
        }
        
        public static string rulejmnc {
            get {
                return GetResourceString("rulejmnc", Array.Empty<string>());
            }
        }
        
        public static string rulejmxc {
            get {
                return GetResourceString("rulejmxc", Array.Empty<string>());
            }
        }
        
        public static string rulejst {
            get {
                return GetResourceString("rulejst", Array.Empty<string>());
            }
        }
        
        public static string rulejunc {
            get {
                return GetResourceString("rulejunc", Array.Empty<string>());
            }
        }
        
        public static string ruleteid {
            get {
                return GetResourceString("ruleteid", Array.Empty<string>());
            }
        }
        
        public static string ruletest {
            get {
                return GetResourceString("ruletest", Array.Empty<string>());
            }
        }
        
        public static string ruletype {
            get {
                return GetResourceString("ruletype", Array.Empty<string>());
            }
        }
        
        public static string sclFac {
            get {
                return GetResourceString("sclFac", Array.Empty<string>());
            }
        }
        
        public static string scope {
            get {
                return GetResourceString("scope", Array.Empty<string>());
            }
        }
        
        public static string scpExt {
            get {
                return GetResourceString("scpExt", Array.Empty<string>());
            }
        }
        
        public static string scpLvl {
            get {
                return GetResourceString("scpLvl", Array.Empty<string>());
            }
        }
        
        public static string seqID {
            get {
                return GetResourceString("seqID", Array.Empty<string>());
            }
        }
        
        public static string seriesName {
            get {
                return GetResourceString("seriesName", Array.Empty<string>());
            }
        }
        
        public static string Server {
            get {
                return GetResourceString("Server", Array.Empty<string>());
            }
        }
        
        public static string Service {
            get {
                return GetResourceString("Service", Array.Empty<string>());
            }
        }
        
        public static string ServiceFCName {
            get {
                return GetResourceString("ServiceFCName", Array.Empty<string>());
            }
        }
        
        public static string ServiceFCType {
            get {
                return GetResourceString("ServiceFCType", Array.Empty<string>());
            }
        }
        
        public static string ServiceInfo {
            get {
                return GetResourceString("ServiceInfo", Array.Empty<string>());
            }
        }
        
        public static string ServiceType {
            get {
                return GetResourceString("ServiceType", Array.Empty<string>());
            }
        }
        
        public static string source {
            get {
                return GetResourceString("source", Array.Empty<string>());
            }
        }
        
        public static string SourceMetadata {
            get {
                return GetResourceString("SourceMetadata", Array.Empty<string>());
            }
        }
        
        public static string southBL {
            get {
                return GetResourceString("southBL", Array.Empty<string>());
            }
        }
        
        public static string spatObj {
            get {
                return GetResourceString("spatObj", Array.Empty<string>());
            }
        }
        
        public static string spatSchName {
            get {
                return GetResourceString("spatSchName", Array.Empty<string>());
            }
        }
        
        public static string SpatTempEx {
            get {
                return GetResourceString("SpatTempEx", Array.Empty<string>());
            }
        }
        
        public static string spindex {
            get {
                return GetResourceString("spindex", Array.Empty<string>());
            }
        }
        
        public static string splttype {
            get {
                return GetResourceString("splttype", Array.Empty<string>());
            }
        }
        
        public static string srcCitatn {
            get {
                return GetResourceString("srcCitatn", Array.Empty<string>());
            }
        }
        
        public static string srcDesc {
            get {
                return GetResourceString("srcDesc", Array.Empty<string>());
            }
        }
        
        public static string srcExt {
            get {
                return GetResourceString("srcExt", Array.Empty<string>());
            }
        }
        
        public static string srcRefSys {
            get {
                return GetResourceString("srcRefSys", Array.Empty<string>());
            }
        }
        
        public static string statement {
            get {
                return GetResourceString("statement", Array.Empty<string>());
            }
        }
        
        public static string stcode {
            get {
                return GetResourceString("stcode", Array.Empty<string>());
            }
        }
        
        public static string stDomain {
            get {
                return GetResourceString("stDomain", Array.Empty<string>());
            }
        }
        
        public static string stepDateTm {
            get {
                return GetResourceString("stepDateTm", Array.Empty<string>());
            }
        }
        
        public static string stepDesc {
            get {
                return GetResourceString("stepDesc", Array.Empty<string>());
            }
        }
        
        public static string stepProc {
            get {
                return GetResourceString("stepProc", Array.Empty<string>());
            }
        }
        
        public static string stepRat {
            get {
                return GetResourceString("stepRat", Array.Empty<string>());
            }
        }
        
        public static string stname {
            get {
                return GetResourceString("stname", Array.Empty<string>());
            }
        }
        
        public static string Style {
            get {
                return GetResourceString("Style", Array.Empty<string>());
            }
        }
        
        public static string subtype {
            get {
                return GetResourceString("subtype", Array.Empty<string>());
            }
        }
        
        public static string subtypeDefaultValue {
            get {
                return GetResourceString("subtypeDefaultValue", Array.Empty<string>());
            }
        }
        
        public static string subtypeName {
            get {
                return GetResourceString("subtypeName", Array.Empty<string>());
            }
        }
        
        public static string Superseded {
            get {
                return GetResourceString("Superseded", Array.Empty<string>());
            }
        }
        
        public static string Sync {
            get {
                return GetResourceString("Sync", Array.Empty<string>());
            }
        }
        
        public static string SyncDate {
            get {
                return GetResourceString("SyncDate", Array.Empty<string>());
            }
        }
        
        public static string SyncOnce {
            get {
                return GetResourceString("SyncOnce", Array.Empty<string>());
            }
        }
        
        public static string SyncWhenViewing {
            get {
                return GetResourceString("SyncWhenViewing", Array.Empty<string>());
            }
        }
        
        public static string tagsForSearching {
            get {
                return GetResourceString("tagsForSearching", Array.Empty<string>());
            }
        }
        
        public static string TempExtent {
            get {
                return GetResourceString("TempExtent", Array.Empty<string>());
            }
        }
        
        public static string thesaName {
            get {
                return GetResourceString("thesaName", Array.Empty<string>());
            }
        }
        
        public static string Thumbnail {
            get {
                return GetResourceString("Thumbnail", Array.Empty<string>());
            }
        }
        
        public static string toneGrad {
            get {
                return GetResourceString("toneGrad", Array.Empty<string>());
            }
        }
        
        public static string topLvl {
            get {
                return GetResourceString("topLvl", Array.Empty<string>());
            }
        }
        
        public static string topoName {
            get {
                return GetResourceString("topoName", Array.Empty<string>());
            }
        }
        
        public static string topoRule {
            get {
                return GetResourceString("topoRule", Array.Empty<string>());
            }
        }
        
        public static string topoRuleDest {
            get {
                return GetResourceString("topoRuleDest", Array.Empty<string>());
            }
        }
        
        public static string topoRuleID {
            get {
                return GetResourceString("topoRuleID", Array.Empty<string>());
            }
        }
        
        public static string topoRuleName {
            get {
                return GetResourceString("topoRuleName", Array.Empty<string>());
            }
        }
        
        public static string topoRuleOrigin {
            get {
                return GetResourceString("topoRuleOrigin", Array.Empty<string>());
            }
        }
        
        public static string topoRuleType {
            get {
                return GetResourceString("topoRuleType", Array.Empty<string>());
            }
        }
        
        public static string topoWeight {
            get {
                return GetResourceString("topoWeight", Array.Empty<string>());
            }
        }
        
        public static string totalPts {
            get {
                return GetResourceString("totalPts", Array.Empty<string>());
            }
        }
        
        public static string transSize {
            get {
                return GetResourceString("transSize", Array.Empty<string>());
            }
        }
        
        public static string trianInd {
            get {
                return GetResourceString("trianInd", Array.Empty<string>());
            }
        }
        
        public static string trustedPolygon {
            get {
                return GetResourceString("trustedPolygon", Array.Empty<string>());
            }
        }
        
        public static string type {
            get {
                return GetResourceString("type", Array.Empty<string>());
            }
        }
        
        public static string udom {
            get {
                return GetResourceString("udom", Array.Empty<string>());
            }
        }
        
        public static string udomDesc {
            get {
                return GetResourceString("udomDesc", Array.Empty<string>());
            }
        }
        
        public static string unitsODist {
            get {
                return GetResourceString("unitsODist", Array.Empty<string>());
            }
        }
        
        public static string usrCntInfo {
            get {
                return GetResourceString("usrCntInfo", Array.Empty<string>());
            }
        }
        
        public static string validateEvents {
            get {
                return GetResourceString("validateEvents", Array.Empty<string>());
            }
        }
        
        public static string valUnit {
            get {
                return GetResourceString("valUnit", Array.Empty<string>());
            }
        }
        
        public static string vertEle {
            get {
                return GetResourceString("vertEle", Array.Empty<string>());
            }
        }
        
        public static string vertMaxVal {
            get {
                return GetResourceString("vertMaxVal", Array.Empty<string>());
            }
        }
        
        public static string vertMinVal {
            get {
                return GetResourceString("vertMinVal", Array.Empty<string>());
            }
        }
        
        public static string vertUoM {
            get {
                return GetResourceString("vertUoM", Array.Empty<string>());
            }
        }
        
        public static string voiceNum {
            get {
                return GetResourceString("voiceNum", Array.Empty<string>());
            }
        }
        
        public static string westBL {
            get {
                return GetResourceString("westBL", Array.Empty<string>());
            }
        }
        
        public static string XYRank {
            get {
                return GetResourceString("XYRank", Array.Empty<string>());
            }
        }
        
        public static string ZRank {
            get {
                return GetResourceString("ZRank", Array.Empty<string>());
            }
        }
        
        public static string cellGeometry {
            get {
                return GetResourceString("cellGeometry", Array.Empty<string>());
            }
        }
        
        public static string idAbst {
            get {
                return GetResourceString("idAbst", Array.Empty<string>());
            }
        }
    }
}
