#pragma warning disable 1591

namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources {
    internal partial class SaModelsResources {
        
        /// <summary>
        /// Every getter below follows one pattern: the string literal alone selects the returned
        /// text, and the property name plays no part in the lookup. Renaming a property through a
        /// refactoring leaves its literal unchanged, so the name and the key then differ unless the
        /// literal is edited too. Changing only the literal silently switches which entry callers
        /// receive, with no change at any call site.
        /// </summary>
        public static string ContFuncLinear {
            get {
                return GetResourceString("ContFuncLinear");
            }
        }
        
        public static string ContFuncSymLinear {
            get {
                return GetResourceString("ContFuncSymLinear");
            }
        }
        
        public static string ContFuncExpo {
            get {
                return GetResourceString("ContFuncExpo");
            }
        }
        
        public static string ContFuncLog {
            get {
                return GetResourceString("ContFuncLog");
            }
        }
        
        public static string ContFuncPower {
            get {
                return GetResourceString("ContFuncPower");
            }
        }
        
        public static string ContFuncLogGrow {
            get {
                return GetResourceString("ContFuncLogGrow");
            }
        }
        
        public static string ContFuncLogDecay {
            get {
                return GetResourceString("ContFuncLogDecay");
            }
        }
        
        public static string QueryLyrName {
            get {
                return GetResourceString("QueryLyrName");
            }
        }
        
        public static string SuitLyrName {
            get {
                return GetResourceString("SuitLyrName");
            }
        }
        
        public static string LocateLyrName {
            get {
                return GetResourceString("LocateLyrName");
            }
        }
        
        public static string XfmLyrName {
            get {
                return GetResourceString("XfmLyrName");
            }
        }
        
        public static string AddLayers {
            get {
                return GetResourceString("AddLayers");
            }
        }
        
        /// <summary>
        /// The EnvCat getters are independent lookups. Nothing here groups them, orders them or
        /// links one to another. Any grouping a caller builds from them comes from the order in
        /// which that caller reads the properties.
        /// </summary>
        public static string EnvCatWorkspace {
            get {
                return GetResourceString("EnvCatWorkspace");
            }
        }
        
        public static string EnvCatScWorkspace {
            get {
                return GetResourceString("EnvCatScWorkspace");
            }
        }
        
        public static string EnvCatOutCoordSys {
            get {
                return GetResourceString("EnvCatOutCoordSys");
            }
        }
        
        public static string EnvCatProcExtent {
            get {
                return GetResourceString("EnvCatProcExtent");
            }
        }
        
        public static string EnvCatParProc {
            get {
                return GetResourceString("EnvCatParProc");
            }
        }
        
        public static string EnvCatRasAnalysis {
            get {
                return GetResourceString("EnvCatRasAnalysis");
            }
        }
        
        public static string EnvCatGeoDB {
            get {
                return GetResourceString("EnvCatGeoDB");
            }
        }
        
        public static string EnvCatGeoDBAdv {
            get {
                return GetResourceString("EnvCatGeoDBAdv");
            }
        }
        
        public static string EnvCatFields {
            get {
                return GetResourceString("EnvCatFields");
            }
        }
        
        public static string EnvCatXYVals {
            get {
                return GetResourceString("EnvCatXYVals");
            }
        }
        
        public static string EnvCatMVals {
            get {
                return GetResourceString("EnvCatMVals");
            }
        }
        
        public static string EnvCatZVals {
            get {
                return GetResourceString("EnvCatZVals");
            }
        }
        
        public static string EnvRandNums {
            get {
                return GetResourceString("EnvRandNums");
            }
        }
        
        public static string EnvCatCarto {
            get {
                return GetResourceString("EnvCatCarto");
            }
        }
        
        public static string EnvCatCover {
            get {
                return GetResourceString("EnvCatCover");
            }
        }
        
        public static string EnvCatRasStor {
            get {
                return GetResourceString("EnvCatRasStor");
            }
        }
        
        public static string EnvCatTerrDS {
            get {
                return GetResourceString("EnvCatTerrDS");
            }
        }
        
        public static string EnvCatTIN {
            get {
                return GetResourceString("EnvCatTIN");
            }
        }
        
        public static string EnvCatGeoStat {
            get {
                return GetResourceString("EnvCatGeoStat");
            }
        }
        
        public static string EnvCatProcTyp {
            get {
                return GetResourceString("EnvCatProcTyp");
            }
        }
        
        public static string SuitEnvTitle {
            get {
                return GetResourceString("SuitEnvTitle");
            }
        }
        
        public static string MVTopRight {
            get {
                return GetResourceString("MVTopRight");
            }
        }
        
        public static string MVBottomLeft {
            get {
                return GetResourceString("MVBottomLeft");
            }
        }
        
        public static string MVBottomRight {
            get {
                return GetResourceString("MVBottomRight");
            }
        }
        
        public static string SAMContItemType {
            get {
                return GetResourceString("SAMContItemType");
            }
        }
        
        public static string SAMPrjItemType {
            get {
                return GetResourceString("SAMPrjItemType");
            }
        }
        
        public static string SACContItemType {
            get {
                return GetResourceString("SACContItemType");
            }
        }
        
        public static string SACPrjItemType {
            get {
                return GetResourceString("SACPrjItemType");
            }
        }
        
        public static string IsAllNodata {
            get {
                return GetResourceString("IsAllNodata");
            }
        }
        
        public static string IsFullresSuit {
            get {
                return GetResourceString("IsFullresSuit");
            }
        }
        
        public static string QueryConjAnd {
            get {
                return GetResourceString("QueryConjAnd");
            }
        }
        
        public static string QueryConjOr {
            get {
                return GetResourceString("QueryConjOr");
            }
        }
        
        public static string EnvShowGroups {
            get {
                return GetResourceString("EnvShowGroups");
            }
        }
        
        public static string EnvExpandGroups {
            get {
                return GetResourceString("EnvExpandGroups");
            }
        }
        
        public static string BrowseSuitRas {
            get {
                return GetResourceString("BrowseSuitRas");
            }
        }
        
        public static string BrowseSumRep {
            get {
                return GetResourceString("BrowseSumRep");
            }
        }
        
        public static string InvalidTransformParam {
            get {
                return GetResourceString("InvalidTransformParam");
            }
        }
        
        public static string InvalidTransformParamGen {
            get {
                return GetResourceString("InvalidTransformParamGen");
            }
        }
        
        public static string UniqueWithFloatWarning {
            get {
                return GetResourceString("UniqueWithFloatWarning");
            }
        }
        
        public static string PctToMultWarning {
            get {
                return GetResourceString("PctToMultWarning");
            }
        }
        
        public static string InvalidFieldValues {
            get {
                return GetResourceString("InvalidFieldValues");
            }
        }
        
        public static string InvalidParameterValue {
            get {
                return GetResourceString("InvalidParameterValue");
            }
        }
        
        /// <summary>
        /// Phrase1 to Phrase3 and Operator1 to Operator3 each read a separate key. This class does
        /// not concatenate them, check that they fit together, or enforce any order between them.
        /// Any text assembled from these pieces depends entirely on how the caller combines the
        /// returned strings.
        /// </summary>
        public static string Phrase1 {
            get {
                return GetResourceString("Phrase1");
            }
        }
        
        public static string Phrase2 {
            get {
                return GetResourceString("Phrase2");
            }
        }
        
        public static string Phrase3 {
            get {
                return GetResourceString("Phrase3");
            }
        }
        
        public static string Operator1 {
            get {
                return GetResourceString("Operator1");
            }
        }
        
        public static string Operator2 {
            get {
                return GetResourceString("Operator2");
            }
        }
        
        public static string Operator3 {
            get {
                return GetResourceString("Operator3");
            }
        }
        
        public static string RemoveCriterion {
            get {
                return GetResourceString("RemoveCriterion");
            }
        }
        
        public static string SuitabilityStatusTip {
            get {
                return GetResourceString("SuitabilityStatusTip");
            }
        }
        
        public static string LocateStatusTip {
            get {
                return GetResourceString("LocateStatusTip");
            }
        }
        
        public static string CannotRunSuitNoXfm {
            get {
                return GetResourceString("CannotRunSuitNoXfm");
            }
        }
        
        public static string PrepSuitServ {
            get {
                return GetResourceString("PrepSuitServ");
            }
        }
        
        public static string ComputeFunChain {
            get {
                return GetResourceString("ComputeFunChain");
            }
        }
        
        public static string CreateServiceItm {
            get {
                return GetResourceString("CreateServiceItm");
            }
        }
        
        public static string CreateImgService {
            get {
                return GetResourceString("CreateImgService");
            }
        }
        
        public static string CreateService {
            get {
                return GetResourceString("CreateService");
            }
        }
        
        public static string CreateServiceFail {
            get {
                return GetResourceString("CreateServiceFail");
            }
        }
        
        public static string ServiceSubmit {
            get {
                return GetResourceString("ServiceSubmit");
            }
        }
        
        public static string ServiceToComp {
            get {
                return GetResourceString("ServiceToComp");
            }
        }
        
        public static string WaitFor {
            get {
                return GetResourceString("WaitFor");
            }
        }
        
        public static string UpdService {
            get {
                return GetResourceString("UpdService");
            }
        }
        
        public static string ErrAddService {
            get {
                return GetResourceString("ErrAddService");
            }
        }
        
        public static string CritNotService {
            get {
                return GetResourceString("CritNotService");
            }
        }
        
        public static string ClassifyLabel {
            get {
                return GetResourceString("ClassifyLabel");
            }
        }
        
        public static string ClassifyValuesTip {
            get {
                return GetResourceString("ClassifyValuesTip");
            }
        }
        
        public static string OkTip {
            get {
                return GetResourceString("OkTip");
            }
        }
        
        public static string RangeClassifyTitle {
            get {
                return GetResourceString("RangeClassifyTitle");
            }
        }
        
        public static string NoContValidStats {
            get {
                return GetResourceString("NoContValidStats");
            }
        }
        
        public static string SourcesTab {
            get {
                return GetResourceString("SourcesTab");
            }
        }
        
        public static string SourcesSelData {
            get {
                return GetResourceString("SourcesSelData");
            }
        }
        
        public static string SourcesShrData {
            get {
                return GetResourceString("SourcesShrData");
            }
        }
        
        /// <summary>
        /// The criteria and submodels header getters are interleaved by number, and each number is
        /// its own key with no arithmetic behind it. A header for a new position therefore takes a
        /// new getter with its own literal. Nothing here derives the key from an index.
        /// </summary>
        public static string SourcesCriteriaHdr1 {
            get {
                return GetResourceString("SourcesCriteriaHdr1");
            }
        }
        
        public static string SourcesSubmodelsHdr1 {
            get {
                return GetResourceString("SourcesSubmodelsHdr1");
            }
        }
        
        public static string SourcesCriteriaHdr2 {
            get {
                return GetResourceString("SourcesCriteriaHdr2");
            }
        }
        
        public static string SourcesSubmodelsHdr2 {
            get {
                return GetResourceString("SourcesSubmodelsHdr2");
            }
        }
        
        public static string SourcesCriteriaHdr3 {
            get {
                return GetResourceString("SourcesCriteriaHdr3");
            }
        }
        
        public static string SourcesSubmodelsHdr3 {
            get {
                return GetResourceString("SourcesSubmodelsHdr3");
            }
        }
        
        public static string SourcesCriteriaHdr4 {
            get {
                return GetResourceString("SourcesCriteriaHdr4");
            }
        }
        
        public static string SourcesCriteriaHdr5 {
            get {
                return GetResourceString("SourcesCriteriaHdr5");
            }
        }
        
        public static string SourcesSubmodelsHdr5 {
            get {
                return GetResourceString("SourcesSubmodelsHdr5");
            }
        }
        
        public static string PublishErr {
            get {
                return GetResourceString("PublishErr");
            }
        }
        
        public static string OutputType1 {
            get {
                return GetResourceString("OutputType1");
            }
        }
        
        public static string OutputType2 {
            get {
                return GetResourceString("OutputType2");
            }
        }
        
        public static string OutputTypeDesc1 {
            get {
                return GetResourceString("OutputTypeDesc1");
            }
        }
        
        public static string OutputTypeDesc2 {
            get {
                return GetResourceString("OutputTypeDesc2");
            }
        }
        
        public static string SuitWebFail {
            get {
                return GetResourceString("SuitWebFail");
            }
        }
        
        public static string LocateWebFail {
            get {
                return GetResourceString("LocateWebFail");
            }
        }
        
        public static string MissingFinalSMAPSVC {
            get {
                return GetResourceString("MissingFinalSMAPSVC");
            }
        }
        
        public static string SMAPNotService {
            get {
                return GetResourceString("SMAPNotService");
            }
        }
        
        public static string RunLocateOnPortal {
            get {
                return GetResourceString("RunLocateOnPortal");
            }
        }
        
        public static string BuildSVCItem {
            get {
                return GetResourceString("BuildSVCItem");
            }
        }
        
        public static string WarnMosaic {
            get {
                return GetResourceString("WarnMosaic");
            }
        }
        
        public static string OutputType {
            get {
                return GetResourceString("OutputType");
            }
        }
        
        public static string OutputTypeTip {
            get {
                return GetResourceString("OutputTypeTip");
            }
        }
        
        public static string ContinueYN {
            get {
                return GetResourceString("ContinueYN");
            }
        }

        public static string WarnChangeSource1 {
            get {
                return GetResourceString("WarnChangeSource1");
            }
        }
        
        public static string WarnChangeSource2 {
            get {
                return GetResourceString("WarnChangeSource2");
            }
        }
        
        public static string WarnChangeSource3 {
            get {
                return GetResourceString("WarnChangeSource3");
            }
        }
        
        public static string WarnNoOverlap {
            get {
                return GetResourceString("WarnNoOverlap");
            }
        }
        
        public static string WarnRangeDiff {
            get {
                return GetResourceString("WarnRangeDiff");
            }
        }
        
        public static string WarnCont2Int {
            get {
                return GetResourceString("WarnCont2Int");
            }
        }
        
        public static string WarnInt2Cont {
            get {
                return GetResourceString("WarnInt2Cont");
            }
        }
        
        public static string WarnNoApplyInt {
            get {
                return GetResourceString("WarnNoApplyInt");
            }
        }
        
        public static string WarnMoreCats {
            get {
                return GetResourceString("WarnMoreCats");
            }
        }
        
        public static string WarnRangeNoField {
            get {
                return GetResourceString("WarnRangeNoField");
            }
        }
        
        public static string WarnNewExtent {
            get {
                return GetResourceString("WarnNewExtent");
            }
        }
        
        public static string SuitServStart {
            get {
                return GetResourceString("SuitServStart");
            }
        }
        
        public static string ServiceComplete {
            get {
                return GetResourceString("ServiceComplete");
            }
        }
        
        public static string ServiceFail {
            get {
                return GetResourceString("ServiceFail");
            }
        }
        
        public static string LocateServStart {
            get {
                return GetResourceString("LocateServStart");
            }
        }
        
        public static string SpecField {
            get {
                return GetResourceString("SpecField");
            }
        }
        
        public static string Field {
            get {
                return GetResourceString("Field");
            }
        }
        
        public static string GettingProps {
            get {
                return GetResourceString("GettingProps");
            }
        }
        
        public static string WarnChangeType1 {
            get {
                return GetResourceString("WarnChangeType1");
            }
        }
        
        public static string WarnChangeType2 {
            get {
                return GetResourceString("WarnChangeType2");
            }
        }
        
        public static string WarnChangeInput1 {
            get {
                return GetResourceString("WarnChangeInput1");
            }
        }
        
        public static string WarnChangeInput2 {
            get {
                return GetResourceString("WarnChangeInput2");
            }
        }
        
        public static string Submodels {
            get {
                return GetResourceString("Submodels");
            }
        }
        
        public static string WtApproach {
            get {
                return GetResourceString("WtApproach");
            }
        }
        
        public static string WtdSum {
            get {
                return GetResourceString("WtdSum");
            }
        }
        
        public static string WtdSumPair {
            get {
                return GetResourceString("WtdSumPair");
            }
        }
        
        public static string LinearReg {
            get {
                return GetResourceString("LinearReg");
            }
        }
        
        public static string LogisticReg {
            get {
                return GetResourceString("LogisticReg");
            }
        }
        
        public static string ModelInput {
            get {
                return GetResourceString("ModelInput");
            }
        }

        public static string ProgressSuit {
            get {
                return GetResourceString("ProgressSuit");
            }
        }
        
        public static string ProgressSuitSubmodels {
            get {
                return GetResourceString("ProgressSuitSubmodels");
            }
        }
        
        public static string ErrorUpdateSuitSubs {
            get {
                return GetResourceString("ErrorUpdateSuitSubs");
            }
        }
        
        public static string ItemDetails {
            get {
                return GetResourceString("ItemDetails");
            }
        }
        
        public static string ShareName {
            get {
                return GetResourceString("ShareName");
            }
        }
        
        public static string ShareSumry {
            get {
                return GetResourceString("ShareSumry");
            }
        }
        
        public static string ShareTags {
            get {
                return GetResourceString("ShareTags");
            }
        }
        
        public static string ShareLocation {
            get {
                return GetResourceString("ShareLocation");
            }
        }
        
        public static string ShareFolder {
            get {
                return GetResourceString("ShareFolder");
            }
        }
        
        public static string ShareLevel {
            get {
                return GetResourceString("ShareLevel");
            }
        }

        public static string ShareLevelOwner {
            get {
                return GetResourceString("ShareLevelOwner");
            }
        }
        
        public static string ShareOwnerInfo {
            get {
                return GetResourceString("ShareOwnerInfo");
            }
        }
        
        public static string ShareOwnerTip {
            get {
                return GetResourceString("ShareOwnerTip");
            }
        }
        
        public static string ShareLevelOrganization {
            get {
                return GetResourceString("ShareLevelOrganization");
            }
        }
        
        public static string ShareOrganizationInfo {
            get {
                return GetResourceString("ShareOrganizationInfo");
            }
        }
        
        public static string ShareOrganizationTip {
            get {
                return GetResourceString("ShareOrganizationTip");
            }
        }
        
        public static string ShareLevelEveryone {
            get {
                return GetResourceString("ShareLevelEveryone");
            }
        }
        
        public static string ShareEveryoneInfo {
            get {
                return GetResourceString("ShareEveryoneInfo");
            }
        }
        
        public static string ShareEveryoneTip {
            get {
                return GetResourceString("ShareEveryoneTip");
            }
        }
        
        public static string ShareWithGroupsTip {
            get {
                return GetResourceString("ShareWithGroupsTip");
            }
        }
        
        public static string NoValidGroupInfo {
            get {
                return GetResourceString("NoValidGroupInfo");
            }
        }
        
        public static string NoPrivilegeGroupTip {
            get {
                return GetResourceString("NoPrivilegeGroupTip");
            }
        }
        
        public static string DisableGroupTip {
            get {
                return GetResourceString("DisableGroupTip");
            }
        }
        
        public static string FinishSharing {
            get {
                return GetResourceString("FinishSharing");
            }
        }
        
        public static string ShareGroups {
            get {
                return GetResourceString("ShareGroups");
            }
        }
        
        public static string ShareShare {
            get {
                return GetResourceString("ShareShare");
            }
        }
        
        public static string CloseLabel {
            get {
                return GetResourceString("CloseLabel");
            }
        }
        
        public static string ShareNameTip {
            get {
                return GetResourceString("ShareNameTip");
            }
        }
        
        public static string ShareSumryTip {
            get {
                return GetResourceString("ShareSumryTip");
            }
        }
        
        public static string ShareTagsTip {
            get {
                return GetResourceString("ShareTagsTip");
            }
        }
        
        public static string ShareFolderTip {
            get {
                return GetResourceString("ShareFolderTip");
            }
        }
        
        public static string ShareStatusMsg {
            get {
                return GetResourceString("ShareStatusMsg");
            }
        }
        
        public static string ShareShareTip {
            get {
                return GetResourceString("ShareShareTip");
            }
        }
        
        public static string ShareCloseTip {
            get {
                return GetResourceString("ShareCloseTip");
            }
        }
        
        public static string ShareSucceedMesg {
            get {
                return GetResourceString("ShareSucceedMesg");
            }
        }
        
        public static string ShareFailMesg {
            get {
                return GetResourceString("ShareFailMesg");
            }
        }
        
        public static string PortalRootFolder {
            get {
                return GetResourceString("PortalRootFolder");
            }
        }
        
        public static string NameWatermark {
            get {
                return GetResourceString("NameWatermark");
            }
        }
        
        public static string SumryWatermark {
            get {
                return GetResourceString("SumryWatermark");
            }
        }
        
        public static string TagsWatermark {
            get {
                return GetResourceString("TagsWatermark");
            }
        }
        
        public static string FolderWatermark {
            get {
                return GetResourceString("FolderWatermark");
            }
        }
        
        public static string ModelNameInvalid {
            get {
                return GetResourceString("ModelNameInvalid");
            }
        }
        
        public static string ModelFileMissing {
            get {
                return GetResourceString("ModelFileMissing");
            }
        }
        
        public static string ModelInvalid4Run {
            get {
                return GetResourceString("ModelInvalid4Run");
            }
        }
        
        public static string ModelInvalid4Share {
            get {
                return GetResourceString("ModelInvalid4Share");
            }
        }
        
        public static string ModelInvalidShareEmpty {
            get {
                return GetResourceString("ModelInvalidShareEmpty");
            }
        }
        
        public static string ModelInvalidShareNoModel {
            get {
                return GetResourceString("ModelInvalidShareNoModel");
            }
        }
        
        public static string ModelInvalidShareNoCrit {
            get {
                return GetResourceString("ModelInvalidShareNoCrit");
            }
        }
        
        public static string ModelInvalidShareExcept {
            get {
                return GetResourceString("ModelInvalidShareExcept");
            }
        }
        
        public static string ModelInvalidShareNoIS {
            get {
                return GetResourceString("ModelInvalidShareNoIS");
            }
        }
        
        public static string LRServStart {
            get {
                return GetResourceString("LRServStart");
            }
        }
        
        public static string ModelRunErr1 {
            get {
                return GetResourceString("ModelRunErr1");
            }
        }
        
        public static string ModelRunErr2 {
            get {
                return GetResourceString("ModelRunErr2");
            }
        }
        
        public static string ModelRunErr3 {
            get {
                return GetResourceString("ModelRunErr3");
            }
        }
        
        public static string PortalRunMsg1 {
            get {
                return GetResourceString("PortalRunMsg1");
            }
        }
        
        public static string ModelCreateFail1 {
            get {
                return GetResourceString("ModelCreateFail1");
            }
        }
        
        public static string ModelCreateFail2 {
            get {
                return GetResourceString("ModelCreateFail2");
            }
        }

        public static string ModelCreateFail3 {
            get {
                return GetResourceString("ModelCreateFail3");
            }
        }
        
        public static string ModelCreateOk {
            get {
                return GetResourceString("ModelCreateOk");
            }
        }
        
        public static string LRServRun {
            get {
                return GetResourceString("LRServRun");
            }
        }
        
        public static string RunSuitPortalTitle {
            get {
                return GetResourceString("RunSuitPortalTitle");
            }
        }
        
        public static string Model {
            get {
                return GetResourceString("Model");
            }
        }
        
        public static string SMapServiceMissing {
            get {
                return GetResourceString("SMapServiceMissing");
            }
        }
        
        public static string SLocServiceMissing {
            get {
                return GetResourceString("SLocServiceMissing");
            }
        }
        
        public static string MissingSources {
            get {
                return GetResourceString("MissingSources");
            }
        }
        
        public static string SelPortFolder {
            get {
                return GetResourceString("SelPortFolder");
            }
        }
        
        public static string LinearRegressionTab {
            get {
                return GetResourceString("LinearRegressionTab");
            }
        }
        
        public static string LogisticRegressionTab {
            get {
                return GetResourceString("LogisticRegressionTab");
            }
        }
        
        public static string RegressionFor {
            get {
                return GetResourceString("RegressionFor");
            }
        }
        
        public static string RegressionModeledWt {
            get {
                return GetResourceString("RegressionModeledWt");
            }
        }
        
        public static string RegressionUserWt {
            get {
                return GetResourceString("RegressionUserWt");
            }
        }
        
        public static string RegressionStats {
            get {
                return GetResourceString("RegressionStats");
            }
        }
        
        public static string RegressionRelshp {
            get {
                return GetResourceString("RegressionRelshp");
            }
        }
        
        public static string RegressionComp {
            get {
                return GetResourceString("RegressionComp");
            }
        }

        public static string SaveAsWarn {
            get {
                return GetResourceString("SaveAsWarn");
            }
        }
        
        public static string NewSuitabilityModel {
            get {
                return GetResourceString("NewSuitabilityModel");
            }
        }
        
        /// <summary>
        /// Returns the raw looked-up text with no formatting applied. If the entry is meant to hold
        /// placeholders, filling them in is the caller's job, because this getter passes no
        /// arguments along.
        /// </summary>
        public static string NewSuitabilityModelCount {
            get {
                return GetResourceString("NewSuitabilityModelCount");
            }
        }

        public static string DeleteFailed {
            get {
                return GetResourceString("DeleteFailed");
            }
        }
        
        public static string ContainerExists {
            get {
                return GetResourceString("ContainerExists");
            }
        }
        
        public static string EvaluateTab {
            get {
                return GetResourceString("EvaluateTab");
            }
        }
        
        public static string EvaluateSuitabilityTab {
            get {
                return GetResourceString("EvaluateSuitabilityTab");
            }
        }
        
        public static string EvaluateLocateTab {
            get {
                return GetResourceString("EvaluateLocateTab");
            }
        }
        
        public static string EvaluateOverview {
            get {
                return GetResourceString("EvaluateOverview");
            }
        }
        
        public static string EvaluateCriteria {
            get {
                return GetResourceString("EvaluateCriteria");
            }
        }
        
        public static string EvaluateSummarize {
            get {
                return GetResourceString("EvaluateSummarize");
            }
        }
        
        public static string EvaluateValidate {
            get {
                return GetResourceString("EvaluateValidate");
            }
        }
        
        public static string EvaluateLocate {
            get {
                return GetResourceString("EvaluateLocate");
            }
        }
        
        public static string EvaluateHistogramTab {
            get {
                return GetResourceString("EvaluateHistogramTab");
            }
        }
        
        public static string EvaluateStatisticalPlotTab {
            get {
                return GetResourceString("EvaluateStatisticalPlotTab");
            }
        }
        
        public static string EvaluateStatisticsTab {
            get {
                return GetResourceString("EvaluateStatisticsTab");
            }
        }
        
        public static string EvaluateQueryTab {
            get {
                return GetResourceString("EvaluateQueryTab");
            }
        }
        
        /// <summary>
        /// EvaluateState1 to EvaluateState4 are four unrelated keys as far as this code goes. The
        /// class maps no state value or index to them, so callers decide which of them to read.
        /// </summary>
        public static string EvaluateState1 {
            get {
                return GetResourceString("EvaluateState1");
            }
        }
        
        public static string EvaluateState2 {
            get {
                return GetResourceString("EvaluateState2");
            }
        }
        
        public static string EvaluateState3 {
            get {
                return GetResourceString("EvaluateState3");
            }
        }
        
        public static string EvaluateState4 {
            get {
                return GetResourceString("EvaluateState4");
            }
        }
        
        public static string EvaluateLeftMap {
            get {
                return GetResourceString("EvaluateLeftMap");
            }
        }
        
        public static string EvaluateRightMap {
            get {
                return GetResourceString("EvaluateRightMap");
            }
        }
        
        public static string ExploreSuitValues {
            get {
                return GetResourceString("ExploreSuitValues");
            }
        }
        
        public static string Statistic {
            get {
                return GetResourceString("Statistic");
            }
        }
        
        public static string StatisticPerZone {
            get {
                return GetResourceString("StatisticPerZone");
            }
        }
        
        public static string StatisticPerObs {
            get {
                return GetResourceString("StatisticPerObs");
            }
        }
    }
}

#pragma warning restore 1591
