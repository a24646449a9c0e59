namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    internal partial class XsltResources {
        public static string idOwner {
            get {
                return GetResourceString("idOwner", System.Array.Empty<string>());
            }
        }
        
        public static string idUser {
            get {
                return GetResourceString("idUser", System.Array.Empty<string>());
            }
        }
        
        public static string idDistrib_codelists {
            get {
                return GetResourceString("idDistrib_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idOrigin {
            get {
                return GetResourceString("idOrigin", System.Array.Empty<string>());
            }
        }
        
        public static string idPtContact {
            get {
                return GetResourceString("idPtContact", System.Array.Empty<string>());
            }
        }
        
        public static string idPrincipalInvestigator {
            get {
                return GetResourceString("idPrincipalInvestigator", System.Array.Empty<string>());
            }
        }
        
        public static string idProcessor {
            get {
                return GetResourceString("idProcessor", System.Array.Empty<string>());
            }
        }
        
        public static string idPublisher_codelists {
            get {
                return GetResourceString("idPublisher_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idAuthor {
            get {
                return GetResourceString("idAuthor", System.Array.Empty<string>());
            }
        }
        
        public static string idDirectInternal {
            get {
                return GetResourceString("idDirectInternal", System.Array.Empty<string>());
            }
        }
        
        public static string idDirectExternal {
            get {
                return GetResourceString("idDirectExternal", System.Array.Empty<string>());
            }
        }
        
        public static string idIndirect {
            get {
                return GetResourceString("idIndirect", System.Array.Empty<string>());
            }
        }
        
        public static string idCrossRef_codelists {
            get {
                return GetResourceString("idCrossRef_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idLargerWorkCitation_codelists {
            get {
                return GetResourceString("idLargerWorkCitation_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idPartSeamlessDb {
            get {
                return GetResourceString("idPartSeamlessDb", System.Array.Empty<string>());
            }
        }
        
        public static string idSrc {
            get {
                return GetResourceString("idSrc", System.Array.Empty<string>());
            }
        }
        
        public static string idStereoMate {
            get {
                return GetResourceString("idStereoMate", System.Array.Empty<string>());
            }
        }
        
        public static string idCampaign {
            get {
                return GetResourceString("idCampaign", System.Array.Empty<string>());
            }
        }
        
        public static string idColl {
            get {
                return GetResourceString("idColl", System.Array.Empty<string>());
            }
        }
        
        public static string idEx {
            get {
                return GetResourceString("idEx", System.Array.Empty<string>());
            }
        }
        
        public static string idExperiment {
            get {
                return GetResourceString("idExperiment", System.Array.Empty<string>());
            }
        }
        
        public static string idInvestigation {
            get {
                return GetResourceString("idInvestigation", System.Array.Empty<string>());
            }
        }
        
        public static string idMission {
            get {
                return GetResourceString("idMission", System.Array.Empty<string>());
            }
        }
        
        public static string idSensor {
            get {
                return GetResourceString("idSensor", System.Array.Empty<string>());
            }
        }
        
        public static string idOperation {
            get {
                return GetResourceString("idOperation", System.Array.Empty<string>());
            }
        }
        
        public static string idPlatform {
            get {
                return GetResourceString("idPlatform", System.Array.Empty<string>());
            }
        }
        
        public static string idProc {
            get {
                return GetResourceString("idProc", System.Array.Empty<string>());
            }
        }
        
        public static string idProg {
            get {
                return GetResourceString("idProg", System.Array.Empty<string>());
            }
        }
        
        public static string idProj {
            get {
                return GetResourceString("idProj", System.Array.Empty<string>());
            }
        }
        
        public static string idStudy {
            get {
                return GetResourceString("idStudy", System.Array.Empty<string>());
            }
        }
        
        public static string idTask {
            get {
                return GetResourceString("idTask", System.Array.Empty<string>());
            }
        }
        
        public static string idTrial {
            get {
                return GetResourceString("idTrial", System.Array.Empty<string>());
            }
        }
        
        public static string idPt {
            get {
                return GetResourceString("idPt", System.Array.Empty<string>());
            }
        }
        
        public static string idArea {
            get {
                return GetResourceString("idArea", System.Array.Empty<string>());
            }
        }
        
        public static string idUCS2 {
            get {
                return GetResourceString("idUCS2", System.Array.Empty<string>());
            }
        }
        
        public static string idUCS4 {
            get {
                return GetResourceString("idUCS4", System.Array.Empty<string>());
            }
        }
        
        public static string idUTF7 {
            get {
                return GetResourceString("idUTF7", System.Array.Empty<string>());
            }
        }
        
        public static string idUTF8 {
            get {
                return GetResourceString("idUTF8", System.Array.Empty<string>());
            }
        }
        
        public static string idUTF16 {
            get {
                return GetResourceString("idUTF16", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p1 {
            get {
                return GetResourceString("id8859p1", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p2 {
            get {
                return GetResourceString("id8859p2", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p3 {
            get {
                return GetResourceString("id8859p3", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p4 {
            get {
                return GetResourceString("id8859p4", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p5 {
            get {
                return GetResourceString("id8859p5", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p6 {
            get {
                return GetResourceString("id8859p6", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p7 {
            get {
                return GetResourceString("id8859p7", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p8 {
            get {
                return GetResourceString("id8859p8", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p9 {
            get {
                return GetResourceString("id8859p9", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p10 {
            get {
                return GetResourceString("id8859p10", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p11 {
            get {
                return GetResourceString("id8859p11", System.Array.Empty<string>());
            }
        }
        
        public static string idReservedFutureUse {
            get {
                return GetResourceString("idReservedFutureUse", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p13 {
            get {
                return GetResourceString("id8859p13", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p14 {
            get {
                return GetResourceString("id8859p14", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p15 {
            get {
                return GetResourceString("id8859p15", System.Array.Empty<string>());
            }
        }
        
        public static string id8859p16 {
            get {
                return GetResourceString("id8859p16", System.Array.Empty<string>());
            }
        }
        
        public static string idJIS {
            get {
                return GetResourceString("idJIS", System.Array.Empty<string>());
            }
        }
        
        public static string idShiftJIS {
            get {
                return GetResourceString("idShiftJIS", System.Array.Empty<string>());
            }
        }
        
        public static string idEUCJP {
            get {
                return GetResourceString("idEUCJP", System.Array.Empty<string>());
            }
        }
        
        public static string idUSASCII {
            get {
                return GetResourceString("idUSASCII", System.Array.Empty<string>());
            }
        }
        
        public static string idebcdic {
            get {
                return GetResourceString("idebcdic", System.Array.Empty<string>());
            }
        }
        
        public static string idEUCKR {
            get {
                return GetResourceString("idEUCKR", System.Array.Empty<string>());
            }
        }
        
        public static string idBIG5 {
            get {
                return GetResourceString("idBIG5", System.Array.Empty<string>());
            }
        }
        
        public static string idGB2312 {
            get {
                return GetResourceString("idGB2312", System.Array.Empty<string>());
            }
        }
        
        public static string idUnclass {
            get {
                return GetResourceString("idUnclass", System.Array.Empty<string>());
            }
        }
        
        public static string idRestr {
            get {
                return GetResourceString("idRestr", System.Array.Empty<string>());
            }
        }
        
        public static string idConfid {
            get {
                return GetResourceString("idConfid", System.Array.Empty<string>());
            }
        }
        
        public static string idSecret {
            get {
                return GetResourceString("idSecret", System.Array.Empty<string>());
            }
        }
        
        public static string idTopSecret {
            get {
                return GetResourceString("idTopSecret", System.Array.Empty<string>());
            }
        }
        
        public static string idImg {
            get {
                return GetResourceString("idImg", System.Array.Empty<string>());
            }
        }
        
        public static string idThematicClass {
            get {
                return GetResourceString("idThematicClass", System.Array.Empty<string>());
            }
        }
        
        public static string idPhysMeas {
            get {
                return GetResourceString("idPhysMeas", System.Array.Empty<string>());
            }
        }
        
        public static string idClass {
            get {
                return GetResourceString("idClass", System.Array.Empty<string>());
            }
        }
        
        public static string idCodelist {
            get {
                return GetResourceString("idCodelist", System.Array.Empty<string>());
            }
        }
        
        public static string idEnum {
            get {
                return GetResourceString("idEnum", System.Array.Empty<string>());
            }
        }
        
        public static string idCodelistElem {
            get {
                return GetResourceString("idCodelistElem", System.Array.Empty<string>());
            }
        }
        
        public static string idAbstractClass {
            get {
                return GetResourceString("idAbstractClass", System.Array.Empty<string>());
            }
        }
        
        public static string idAggregateClass {
            get {
                return GetResourceString("idAggregateClass", System.Array.Empty<string>());
            }
        }
        
        public static string idSpecClass {
            get {
                return GetResourceString("idSpecClass", System.Array.Empty<string>());
            }
        }
        
        public static string idDatatypeClass {
            get {
                return GetResourceString("idDatatypeClass", System.Array.Empty<string>());
            }
        }
        
        public static string idInterfaceClass {
            get {
                return GetResourceString("idInterfaceClass", System.Array.Empty<string>());
            }
        }
        
        public static string idUnionClass {
            get {
                return GetResourceString("idUnionClass", System.Array.Empty<string>());
            }
        }
        
        public static string idMetaClass {
            get {
                return GetResourceString("idMetaClass", System.Array.Empty<string>());
            }
        }
        
        public static string idTypeClass {
            get {
                return GetResourceString("idTypeClass", System.Array.Empty<string>());
            }
        }
        
        public static string idCharString {
            get {
                return GetResourceString("idCharString", System.Array.Empty<string>());
            }
        }
        
        public static string idInt {
            get {
                return GetResourceString("idInt", System.Array.Empty<string>());
            }
        }
        
        public static string idAssoc {
            get {
                return GetResourceString("idAssoc", System.Array.Empty<string>());
            }
        }
        
        public static string idRowYaxis {
            get {
                return GetResourceString("idRowYaxis", System.Array.Empty<string>());
            }
        }
        
        public static string idColXaxis {
            get {
                return GetResourceString("idColXaxis", System.Array.Empty<string>());
            }
        }
        
        public static string idVertZaxis {
            get {
                return GetResourceString("idVertZaxis", System.Array.Empty<string>());
            }
        }
        
        public static string idTrack {
            get {
                return GetResourceString("idTrack", System.Array.Empty<string>());
            }
        }
        
        public static string idCrossTrack {
            get {
                return GetResourceString("idCrossTrack", System.Array.Empty<string>());
            }
        }
        
        public static string idSensorScanLine {
            get {
                return GetResourceString("idSensorScanLine", System.Array.Empty<string>());
            }
        }
        
        public static string idSampleAlongScanLine {
            get {
                return GetResourceString("idSampleAlongScanLine", System.Array.Empty<string>());
            }
        }
        
        public static string idTimeDur {
            get {
                return GetResourceString("idTimeDur", System.Array.Empty<string>());
            }
        }
        
        public static string idComplex {
            get {
                return GetResourceString("idComplex", System.Array.Empty<string>());
            }
        }

        public static string idComposite {
            get {
                return GetResourceString("idComposite", System.Array.Empty<string>());
            }
        }

        public static string idCurve {
            get {
                return GetResourceString("idCurve", System.Array.Empty<string>());
            }
        }
        
        public static string idPoint {
            get {
                return GetResourceString("idPoint", System.Array.Empty<string>());
            }
        }
        
        public static string idSolid {
            get {
                return GetResourceString("idSolid", System.Array.Empty<string>());
            }
        }
        
        public static string idSurface {
            get {
                return GetResourceString("idSurface", System.Array.Empty<string>());
            }
        }
        
        public static string idBlurredImg {
            get {
                return GetResourceString("idBlurredImg", System.Array.Empty<string>());
            }
        }
        
        public static string idCloud {
            get {
                return GetResourceString("idCloud", System.Array.Empty<string>());
            }
        }
        
        public static string idDegradingObliquity {
            get {
                return GetResourceString("idDegradingObliquity", System.Array.Empty<string>());
            }
        }
        
        public static string idFog {
            get {
                return GetResourceString("idFog", System.Array.Empty<string>());
            }
        }
        
        public static string idHeavySmokeDust {
            get {
                return GetResourceString("idHeavySmokeDust", System.Array.Empty<string>());
            }
        }
        
        public static string idNight {
            get {
                return GetResourceString("idNight", System.Array.Empty<string>());
            }
        }
        
        public static string idRain {
            get {
                return GetResourceString("idRain", System.Array.Empty<string>());
            }
        }
        
        public static string idSemidark {
            get {
                return GetResourceString("idSemidark", System.Array.Empty<string>());
            }
        }
        
        public static string idShadow {
            get {
                return GetResourceString("idShadow", System.Array.Empty<string>());
            }
        }
        
        public static string idSnow {
            get {
                return GetResourceString("idSnow", System.Array.Empty<string>());
            }
        }
        
        public static string idTerrainMask {
            get {
                return GetResourceString("idTerrainMask", System.Array.Empty<string>());
            }
        }
        
        public static string idDiscipline {
            get {
                return GetResourceString("idDiscipline", System.Array.Empty<string>());
            }
        }
        
        public static string idPlace_codelists {
            get {
                return GetResourceString("idPlace_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idStratum_codelists {
            get {
                return GetResourceString("idStratum_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idTemporal_codelists {
            get {
                return GetResourceString("idTemporal_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idTheme_codelists {
            get {
                return GetResourceString("idTheme_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idCont {
            get {
                return GetResourceString("idCont", System.Array.Empty<string>());
            }
        }
        
        public static string idDaily {
            get {
                return GetResourceString("idDaily", System.Array.Empty<string>());
            }
        }
        
        public static string idWeekly {
            get {
                return GetResourceString("idWeekly", System.Array.Empty<string>());
            }
        }
        
        public static string idFortnightly {
            get {
                return GetResourceString("idFortnightly", System.Array.Empty<string>());
            }
        }
        
        public static string idMonthly {
            get {
                return GetResourceString("idMonthly", System.Array.Empty<string>());
            }
        }
        
        public static string idQuarterly {
            get {
                return GetResourceString("idQuarterly", System.Array.Empty<string>());
            }
        }
        
        public static string idBiannually {
            get {
                return GetResourceString("idBiannually", System.Array.Empty<string>());
            }
        }
        
        public static string idAnnually {
            get {
                return GetResourceString("idAnnually", System.Array.Empty<string>());
            }
        }
        
        public static string idAsNeeded {
            get {
                return GetResourceString("idAsNeeded", System.Array.Empty<string>());
            }
        }
        
        public static string idIrregular {
            get {
                return GetResourceString("idIrregular", System.Array.Empty<string>());
            }
        }
        
        public static string idNotPlanned {
            get {
                return GetResourceString("idNotPlanned", System.Array.Empty<string>());
            }
        }
        
        public static string idUnkn {
            get {
                return GetResourceString("idUnkn", System.Array.Empty<string>());
            }
        }
        
        public static string idCpio {
            get {
                return GetResourceString("idCpio", System.Array.Empty<string>());
            }
        }
        
        public static string idTar {
            get {
                return GetResourceString("idTar", System.Array.Empty<string>());
            }
        }
        
        public static string idHighSierraFileSys {
            get {
                return GetResourceString("idHighSierraFileSys", System.Array.Empty<string>());
            }
        }
        
        public static string idIso9660Cdrom {
            get {
                return GetResourceString("idIso9660Cdrom", System.Array.Empty<string>());
            }
        }
        
        public static string idIso9660RockRidgeUnix {
            get {
                return GetResourceString("idIso9660RockRidgeUnix", System.Array.Empty<string>());
            }
        }
        
        public static string idIso9660AppleHfs {
            get {
                return GetResourceString("idIso9660AppleHfs", System.Array.Empty<string>());
            }
        }
        
        public static string idCdrom {
            get {
                return GetResourceString("idCdrom", System.Array.Empty<string>());
            }
        }
        
        public static string idDvd {
            get {
                return GetResourceString("idDvd", System.Array.Empty<string>());
            }
        }
        
        public static string idDvdrom {
            get {
                return GetResourceString("idDvdrom", System.Array.Empty<string>());
            }
        }
        
        public static string id35InFDD {
            get {
                return GetResourceString("id35InFDD", System.Array.Empty<string>());
            }
        }
        
        public static string id525InFDD {
            get {
                return GetResourceString("id525InFDD", System.Array.Empty<string>());
            }
        }
        
        public static string id7TrackTape {
            get {
                return GetResourceString("id7TrackTape", System.Array.Empty<string>());
            }
        }
        
        public static string id9TrackTape {
            get {
                return GetResourceString("id9TrackTape", System.Array.Empty<string>());
            }
        }
        
        public static string id3480CartridgeTape {
            get {
                return GetResourceString("id3480CartridgeTape", System.Array.Empty<string>());
            }
        }
        
        public static string id3490CartridgeTape {
            get {
                return GetResourceString("id3490CartridgeTape", System.Array.Empty<string>());
            }
        }
        
        public static string id3580CartridgeTape {
            get {
                return GetResourceString("id3580CartridgeTape", System.Array.Empty<string>());
            }
        }
        
        public static string id4mmCartridgeTape {
            get {
                return GetResourceString("id4mmCartridgeTape", System.Array.Empty<string>());
            }
        }
        
        public static string id8mmCartridgeTape {
            get {
                return GetResourceString("id8mmCartridgeTape", System.Array.Empty<string>());
            }
        }
        
        public static string id025InCartridgeTape {
            get {
                return GetResourceString("id025InCartridgeTape", System.Array.Empty<string>());
            }
        }
        
        public static string idDigitalLinearTape {
            get {
                return GetResourceString("idDigitalLinearTape", System.Array.Empty<string>());
            }
        }
        
        public static string idOnlineLink {
            get {
                return GetResourceString("idOnlineLink", System.Array.Empty<string>());
            }
        }
        
        public static string idSatLink {
            get {
                return GetResourceString("idSatLink", System.Array.Empty<string>());
            }
        }
        
        public static string idTelephoneLink {
            get {
                return GetResourceString("idTelephoneLink", System.Array.Empty<string>());
            }
        }
        
        public static string idHardcopy {
            get {
                return GetResourceString("idHardcopy", System.Array.Empty<string>());
            }
        }
        
        public static string idMandatory {
            get {
                return GetResourceString("idMandatory", System.Array.Empty<string>());
            }
        }
        
        public static string idOptional {
            get {
                return GetResourceString("idOptional", System.Array.Empty<string>());
            }
        }
        
        public static string idConditional {
            get {
                return GetResourceString("idConditional", System.Array.Empty<string>());
            }
        }
        
        public static string idCenter {
            get {
                return GetResourceString("idCenter", System.Array.Empty<string>());
            }
        }
        
        public static string idLowerLeft {
            get {
                return GetResourceString("idLowerLeft", System.Array.Empty<string>());
            }
        }
        
        public static string idLowerRight {
            get {
                return GetResourceString("idLowerRight", System.Array.Empty<string>());
            }
        }
        
        public static string idUpperRight {
            get {
                return GetResourceString("idUpperRight", System.Array.Empty<string>());
            }
        }
        
        public static string idUpperLeft {
            get {
                return GetResourceString("idUpperLeft", System.Array.Empty<string>());
            }
        }
        
        public static string idCompleted {
            get {
                return GetResourceString("idCompleted", System.Array.Empty<string>());
            }
        }
        
        public static string idHistArchive {
            get {
                return GetResourceString("idHistArchive", System.Array.Empty<string>());
            }
        }
        
        public static string idObsolete {
            get {
                return GetResourceString("idObsolete", System.Array.Empty<string>());
            }
        }
        
        public static string idOngoing {
            get {
                return GetResourceString("idOngoing", System.Array.Empty<string>());
            }
        }
        
        public static string idPlanned {
            get {
                return GetResourceString("idPlanned", System.Array.Empty<string>());
            }
        }
        
        public static string idReqd {
            get {
                return GetResourceString("idReqd", System.Array.Empty<string>());
            }
        }
        
        public static string idUnderDev {
            get {
                return GetResourceString("idUnderDev", System.Array.Empty<string>());
            }
        }
        
        public static string idCopyright {
            get {
                return GetResourceString("idCopyright", System.Array.Empty<string>());
            }
        }
        
        public static string idPatent {
            get {
                return GetResourceString("idPatent", System.Array.Empty<string>());
            }
        }
        
        public static string idPatentPending {
            get {
                return GetResourceString("idPatentPending", System.Array.Empty<string>());
            }
        }
        
        public static string idTrademark {
            get {
                return GetResourceString("idTrademark", System.Array.Empty<string>());
            }
        }
        
        public static string idLicense {
            get {
                return GetResourceString("idLicense", System.Array.Empty<string>());
            }
        }
        
        public static string idIntellectualPropRights {
            get {
                return GetResourceString("idIntellectualPropRights", System.Array.Empty<string>());
            }
        }
        
        public static string idRestr_codelists {
            get {
                return GetResourceString("idRestr_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idOtherRestr {
            get {
                return GetResourceString("idOtherRestr", System.Array.Empty<string>());
            }
        }
        
        public static string idAttrib_codelists {
            get {
                return GetResourceString("idAttrib_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idAttribType {
            get {
                return GetResourceString("idAttribType", System.Array.Empty<string>());
            }
        }
        
        public static string idCollHw {
            get {
                return GetResourceString("idCollHw", System.Array.Empty<string>());
            }
        }
        
        public static string idCollSession {
            get {
                return GetResourceString("idCollSession", System.Array.Empty<string>());
            }
        }
        
        public static string idDataset {
            get {
                return GetResourceString("idDataset", System.Array.Empty<string>());
            }
        }
        
        public static string idSeries_codelists {
            get {
                return GetResourceString("idSeries_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idNongeoDataset {
            get {
                return GetResourceString("idNongeoDataset", System.Array.Empty<string>());
            }
        }
        
        public static string idDimGrp {
            get {
                return GetResourceString("idDimGrp", System.Array.Empty<string>());
            }
        }
        
        public static string idFeature {
            get {
                return GetResourceString("idFeature", System.Array.Empty<string>());
            }
        }
        
        public static string idFeatureType {
            get {
                return GetResourceString("idFeatureType", System.Array.Empty<string>());
            }
        }
        
        public static string idPropType {
            get {
                return GetResourceString("idPropType", System.Array.Empty<string>());
            }
        }
        
        public static string idFieldSession {
            get {
                return GetResourceString("idFieldSession", System.Array.Empty<string>());
            }
        }
        
        public static string idSw {
            get {
                return GetResourceString("idSw", System.Array.Empty<string>());
            }
        }
        
        public static string idService {
            get {
                return GetResourceString("idService", System.Array.Empty<string>());
            }
        }
        
        public static string idModel {
            get {
                return GetResourceString("idModel", System.Array.Empty<string>());
            }
        }
        
        public static string idTile {
            get {
                return GetResourceString("idTile", System.Array.Empty<string>());
            }
        }
        
        public static string idVec {
            get {
                return GetResourceString("idVec", System.Array.Empty<string>());
            }
        }
        
        public static string idGrid {
            get {
                return GetResourceString("idGrid", System.Array.Empty<string>());
            }
        }
        
        public static string idTextTable {
            get {
                return GetResourceString("idTextTable", System.Array.Empty<string>());
            }
        }
        
        public static string idTin {
            get {
                return GetResourceString("idTin", System.Array.Empty<string>());
            }
        }
        
        public static string idStereoModel {
            get {
                return GetResourceString("idStereoModel", System.Array.Empty<string>());
            }
        }
        
        public static string idVid {
            get {
                return GetResourceString("idVid", System.Array.Empty<string>());
            }
        }
        
        public static string idFarming {
            get {
                return GetResourceString("idFarming", System.Array.Empty<string>());
            }
        }
        
        public static string idBiota {
            get {
                return GetResourceString("idBiota", System.Array.Empty<string>());
            }
        }
        
        public static string idBounds {
            get {
                return GetResourceString("idBounds", System.Array.Empty<string>());
            }
        }
        
        public static string idCMA {
            get {
                return GetResourceString("idCMA", System.Array.Empty<string>());
            }
        }
        
        public static string idEcon {
            get {
                return GetResourceString("idEcon", System.Array.Empty<string>());
            }
        }
        
        public static string idElev {
            get {
                return GetResourceString("idElev", System.Array.Empty<string>());
            }
        }
        
        public static string idEnv {
            get {
                return GetResourceString("idEnv", System.Array.Empty<string>());
            }
        }
        
        public static string idGSI {
            get {
                return GetResourceString("idGSI", System.Array.Empty<string>());
            }
        }
        
        public static string idHealth {
            get {
                return GetResourceString("idHealth", System.Array.Empty<string>());
            }
        }
        
        public static string idImageryBMEC {
            get {
                return GetResourceString("idImageryBMEC", System.Array.Empty<string>());
            }
        }
        
        public static string idIntelMil {
            get {
                return GetResourceString("idIntelMil", System.Array.Empty<string>());
            }
        }
        
        public static string idInlandwaters {
            get {
                return GetResourceString("idInlandwaters", System.Array.Empty<string>());
            }
        }
        
        public static string idLocation {
            get {
                return GetResourceString("idLocation", System.Array.Empty<string>());
            }
        }
        
        public static string idOceans {
            get {
                return GetResourceString("idOceans", System.Array.Empty<string>());
            }
        }
        
        public static string idPlancadastre {
            get {
                return GetResourceString("idPlancadastre", System.Array.Empty<string>());
            }
        }
        
        public static string idSociety {
            get {
                return GetResourceString("idSociety", System.Array.Empty<string>());
            }
        }
        
        public static string idStructure {
            get {
                return GetResourceString("idStructure", System.Array.Empty<string>());
            }
        }
        
        public static string idTransportation {
            get {
                return GetResourceString("idTransportation", System.Array.Empty<string>());
            }
        }
        
        public static string idUtilsComm {
            get {
                return GetResourceString("idUtilsComm", System.Array.Empty<string>());
            }
        }
        
        public static string idFarming_arcgis {
            get {
                return GetResourceString("idFarming_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idBiota_arcgis {
            get {
                return GetResourceString("idBiota_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idBounds_arcgis {
            get {
                return GetResourceString("idBounds_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idCMA_arcgis {
            get {
                return GetResourceString("idCMA_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idEcon_arcgis {
            get {
                return GetResourceString("idEcon_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idElev_arcgis {
            get {
                return GetResourceString("idElev_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idEnv_arcgis {
            get {
                return GetResourceString("idEnv_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idGSI_arcgis {
            get {
                return GetResourceString("idGSI_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idHealth_arcgis {
            get {
                return GetResourceString("idHealth_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idImageryBMEC_arcgis {
            get {
                return GetResourceString("idImageryBMEC_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idIntelMil_arcgis {
            get {
                return GetResourceString("idIntelMil_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idInlandwaters_arcgis {
            get {
                return GetResourceString("idInlandwaters_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idLocation_arcgis {
            get {
                return GetResourceString("idLocation_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idOceans_arcgis {
            get {
                return GetResourceString("idOceans_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idPlancadastre_arcgis {
            get {
                return GetResourceString("idPlancadastre_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idSociety_arcgis {
            get {
                return GetResourceString("idSociety_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idStructure_arcgis {
            get {
                return GetResourceString("idStructure_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idTransportation_arcgis {
            get {
                return GetResourceString("idTransportation_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idUtilsComm_arcgis {
            get {
                return GetResourceString("idUtilsComm_arcgis", System.Array.Empty<string>());
            }
        }
        
        public static string idGeoOnly {
            get {
                return GetResourceString("idGeoOnly", System.Array.Empty<string>());
            }
        }
        
        public static string idTopo1d {
            get {
                return GetResourceString("idTopo1d", System.Array.Empty<string>());
            }
        }
        
        public static string idPlanarGraph {
            get {
                return GetResourceString("idPlanarGraph", System.Array.Empty<string>());
            }
        }
        
        public static string idFullPlanarGraph {
            get {
                return GetResourceString("idFullPlanarGraph", System.Array.Empty<string>());
            }
        }
        
        public static string idSurfaceGraph {
            get {
                return GetResourceString("idSurfaceGraph", System.Array.Empty<string>());
            }
        }
        
        public static string idFullSurfaceGraph {
            get {
                return GetResourceString("idFullSurfaceGraph", System.Array.Empty<string>());
            }
        }
        
        public static string idTopo3d {
            get {
                return GetResourceString("idTopo3d", System.Array.Empty<string>());
            }
        }
        
        public static string idFullTopo3d {
            get {
                return GetResourceString("idFullTopo3d", System.Array.Empty<string>());
            }
        }
        
        public static string idAbstract_codelists {
            get {
                return GetResourceString("idAbstract_codelists", System.Array.Empty<string>());
            }
        }
        
        public static string idLiveDataMaps {
            get {
                return GetResourceString("idLiveDataMaps", System.Array.Empty<string>());
            }
        }
        
        public static string idDlData {
            get {
                return GetResourceString("idDlData", System.Array.Empty<string>());
            }
        }
        
        public static string idOfflineData {
            get {
                return GetResourceString("idOfflineData", System.Array.Empty<string>());
            }
        }
        
        public static string idStaticMapImages {
            get {
                return GetResourceString("idStaticMapImages", System.Array.Empty<string>());
            }
        }
        
        public static string idOtherDocs {
            get {
                return GetResourceString("idOtherDocs", System.Array.Empty<string>());
            }
        }
        
        public static string idApps {
            get {
                return GetResourceString("idApps", System.Array.Empty<string>());
            }
        }
        
        public static string idGeoSvcs {
            get {
                return GetResourceString("idGeoSvcs", System.Array.Empty<string>());
            }
        }
        
        public static string idClearinghouses {
            get {
                return GetResourceString("idClearinghouses", System.Array.Empty<string>());
            }
        }
        
        public static string idMapFiles {
            get {
                return GetResourceString("idMapFiles", System.Array.Empty<string>());
            }
        }
        
        public static string idGeoActivities {
            get {
                return GetResourceString("idGeoActivities", System.Array.Empty<string>());
            }
        }
        
        public static string idPixDepth {
            get {
                return GetResourceString("idPixDepth", System.Array.Empty<string>());
            }
        }
        
        public static string idHasColmap {
            get {
                return GetResourceString("idHasColmap", System.Array.Empty<string>());
            }
        }
        
        public static string idCompressionType {
            get {
                return GetResourceString("idCompressionType", System.Array.Empty<string>());
            }
        }
        
        public static string idNumBands {
            get {
                return GetResourceString("idNumBands", System.Array.Empty<string>());
            }
        }
    }
}
