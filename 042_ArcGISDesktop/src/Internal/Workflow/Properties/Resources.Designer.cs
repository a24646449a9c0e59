// The part's resource class: the strings that its files and pages read, from Resources.resx beside it.
namespace ArcGIS.Desktop.Internal.Workflow.Properties {
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Workflow.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AOIMapName {
            get {
                return ResourceManager.GetString("AOIMapName", resourceCulture);
            }
        }
        
        public static string AccessPermission {
            get {
                return ResourceManager.GetString("AccessPermission", resourceCulture);
            }
        }
        
        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        public static string AddAttachmentTitle {
            get {
                return ResourceManager.GetString("AddAttachmentTitle", resourceCulture);
            }
        }
        
        public static string AddHoldTypeNoAdmin {
            get {
                return ResourceManager.GetString("AddHoldTypeNoAdmin", resourceCulture);
            }
        }
        
        public static string AllFileFilter {
            get {
                return ResourceManager.GetString("AllFileFilter", resourceCulture);
            }
        }
        
        public static string AlreadyInOfflineMode {
            get {
                return ResourceManager.GetString("AlreadyInOfflineMode", resourceCulture);
            }
        }
        
        public static string AssignCantAssignJobToUser {
            get {
                return ResourceManager.GetString("AssignCantAssignJobToUser", resourceCulture);
            }
        }
        
        public static string AssignToSelf {
            get {
                return ResourceManager.GetString("AssignToSelf", resourceCulture);
            }
        }
        
        public static string AssignUnassigned {
            get {
                return ResourceManager.GetString("AssignUnassigned", resourceCulture);
            }
        }
        
        public static string Assignedto {
            get {
                return ResourceManager.GetString("Assignedto", resourceCulture);
            }
        }
        
        public static string AttachmentEmbeddedOption {
            get {
                return ResourceManager.GetString("AttachmentEmbeddedOption", resourceCulture);
            }
        }
        
        public static string AttachmentError {
            get {
                return ResourceManager.GetString("AttachmentError", resourceCulture);
            }
        }
        
        public static string AttachmentLinkOption {
            get {
                return ResourceManager.GetString("AttachmentLinkOption", resourceCulture);
            }
        }
        
        public static string AttachmentNotExist {
            get {
                return ResourceManager.GetString("AttachmentNotExist", resourceCulture);
            }
        }
        
        public static string AttachmentUrlOption {
            get {
                return ResourceManager.GetString("AttachmentUrlOption", resourceCulture);
            }
        }
        
        public static string BadLogin {
            get {
                return ResourceManager.GetString("BadLogin", resourceCulture);
            }
        }
        
        public static string BringingJobsOnline {
            get {
                return ResourceManager.GetString("BringingJobsOnline", resourceCulture);
            }
        }
        
        public static string BrowseToAttachment {
            get {
                return ResourceManager.GetString("BrowseToAttachment", resourceCulture);
            }
        }
        
        public static string CSVFileFilter {
            get {
                return ResourceManager.GetString("CSVFileFilter", resourceCulture);
            }
        }
        
        public static string CSV_XSL {
            get {
                return ResourceManager.GetString("CSV_XSL", resourceCulture);
            }
        }
        
        public static string CannotChangeQueryTree {
            get {
                return ResourceManager.GetString("CannotChangeQueryTree", resourceCulture);
            }
        }
        
        public static string CloseJobTitle {
            get {
                return ResourceManager.GetString("CloseJobTitle", resourceCulture);
            }
        }
        
        public static string CloseJobs {
            get {
                return ResourceManager.GetString("CloseJobs", resourceCulture);
            }
        }
        
        public static string CloseJobsMsg {
            get {
                return ResourceManager.GetString("CloseJobsMsg", resourceCulture);
            }
        }
        
        public static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteJobMapsMsg {
            get {
                return ResourceManager.GetString("ConfirmDeleteJobMapsMsg", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteJobMapsTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteJobMapsTitle", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteJobVersionsMsg {
            get {
                return ResourceManager.GetString("ConfirmDeleteJobVersionsMsg", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteJobVersionsTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteJobVersionsTitle", resourceCulture);
            }
        }
        
        public static string ConfirmDeletion {
            get {
                return ResourceManager.GetString("ConfirmDeletion", resourceCulture);
            }
        }
        
        public static string ConnectionFailed {
            get {
                return ResourceManager.GetString("ConnectionFailed", resourceCulture);
            }
        }
        
        public static string ConnectionFileNotFound {
            get {
                return ResourceManager.GetString("ConnectionFileNotFound", resourceCulture);
            }
        }
        
        public static string ConnectionSucceeded {
            get {
                return ResourceManager.GetString("ConnectionSucceeded", resourceCulture);
            }
        }
        
        public static string CreateAttachmentToolTip {
            get {
                return ResourceManager.GetString("CreateAttachmentToolTip", resourceCulture);
            }
        }
        
        public static string CreateGeodatabaseVersion {
            get {
                return ResourceManager.GetString("CreateGeodatabaseVersion", resourceCulture);
            }
        }
        
        public static string CreateJobsWarningMsg {
            get {
                return ResourceManager.GetString("CreateJobsWarningMsg", resourceCulture);
            }
        }
        
        public static string CreateJobsWarningTitle {
            get {
                return ResourceManager.GetString("CreateJobsWarningTitle", resourceCulture);
            }
        }
        
        public static string CreateWorkflowDatabasePrompt {
            get {
                return ResourceManager.GetString("CreateWorkflowDatabasePrompt", resourceCulture);
            }
        }
        
        public static string CreateWorkflowDatabaseTitle {
            get {
                return ResourceManager.GetString("CreateWorkflowDatabaseTitle", resourceCulture);
            }
        }
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string CreatedBy {
            get {
                return ResourceManager.GetString("CreatedBy", resourceCulture);
            }
        }
        
        public static string CreatedFeatureOutsideAOI_NoSelect {
            get {
                return ResourceManager.GetString("CreatedFeatureOutsideAOI_NoSelect", resourceCulture);
            }
        }
        
        public static string CreatedFeatureOutsideAOI_Warning {
            get {
                return ResourceManager.GetString("CreatedFeatureOutsideAOI_Warning", resourceCulture);
            }
        }
        
        public static string CreatedJobMsg {
            get {
                return ResourceManager.GetString("CreatedJobMsg", resourceCulture);
            }
        }
        
        public static string CreatedJobTitle {
            get {
                return ResourceManager.GetString("CreatedJobTitle", resourceCulture);
            }
        }
        
        public static string CreatedJobsMessage {
            get {
                return ResourceManager.GetString("CreatedJobsMessage", resourceCulture);
            }
        }
        
        public static string CreatedJobsTitle {
            get {
                return ResourceManager.GetString("CreatedJobsTitle", resourceCulture);
            }
        }
        
        public static string CreatingJob {
            get {
                return ResourceManager.GetString("CreatingJob", resourceCulture);
            }
        }
        
        public static string CurrentJobExecuting {
            get {
                return ResourceManager.GetString("CurrentJobExecuting", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string Default_FlowDirection {
            get {
                return ResourceManager.GetString("Default_FlowDirection", resourceCulture);
            }
        }
        
        public static string DelAttachment {
            get {
                return ResourceManager.GetString("DelAttachment", resourceCulture);
            }
        }
        
        public static string DeleteMapWarning {
            get {
                return ResourceManager.GetString("DeleteMapWarning", resourceCulture);
            }
        }
        
        public static string DeleteRecord {
            get {
                return ResourceManager.GetString("DeleteRecord", resourceCulture);
            }
        }
        
        public static string DeleteThing {
            get {
                return ResourceManager.GetString("DeleteThing", resourceCulture);
            }
        }
        
        public static string DeletedFeatureOutsideAOI_NoSelect {
            get {
                return ResourceManager.GetString("DeletedFeatureOutsideAOI_NoSelect", resourceCulture);
            }
        }
        
        public static string DeletedFeatureOutsideAOI_Warning {
            get {
                return ResourceManager.GetString("DeletedFeatureOutsideAOI_Warning", resourceCulture);
            }
        }
        
        public static string DeletingJobs {
            get {
                return ResourceManager.GetString("DeletingJobs", resourceCulture);
            }
        }
        
        public static string DeletingMaps {
            get {
                return ResourceManager.GetString("DeletingMaps", resourceCulture);
            }
        }
        
        public static string DeletingVersions {
            get {
                return ResourceManager.GetString("DeletingVersions", resourceCulture);
            }
        }
        
        public static string DependStatus {
            get {
                return ResourceManager.GetString("DependStatus", resourceCulture);
            }
        }
        
        public static string Dependency {
            get {
                return ResourceManager.GetString("Dependency", resourceCulture);
            }
        }
        
        public static string DependencyComment {
            get {
                return ResourceManager.GetString("DependencyComment", resourceCulture);
            }
        }
        
        public static string DescriptiveInformation {
            get {
                return ResourceManager.GetString("DescriptiveInformation", resourceCulture);
            }
        }
        
        public static string EditValidationFailed {
            get {
                return ResourceManager.GetString("EditValidationFailed", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorBringingAllJobsOnline {
            get {
                return ResourceManager.GetString("ErrorBringingAllJobsOnline", resourceCulture);
            }
        }
        
        public static string ErrorBringingExecutingJobOnline {
            get {
                return ResourceManager.GetString("ErrorBringingExecutingJobOnline", resourceCulture);
            }
        }
        
        public static string ErrorBringingExecutingJobsOnline {
            get {
                return ResourceManager.GetString("ErrorBringingExecutingJobsOnline", resourceCulture);
            }
        }
        
        public static string ErrorBringingJobOnline {
            get {
                return ResourceManager.GetString("ErrorBringingJobOnline", resourceCulture);
            }
        }
        
        public static string ErrorBringingJobsOnline {
            get {
                return ResourceManager.GetString("ErrorBringingJobsOnline", resourceCulture);
            }
        }
        
        public static string ErrorBringingJobsOnlineInOfflineMode {
            get {
                return ResourceManager.GetString("ErrorBringingJobsOnlineInOfflineMode", resourceCulture);
            }
        }
        
        public static string ErrorBringingJobsOnlineWithMessage {
            get {
                return ResourceManager.GetString("ErrorBringingJobsOnlineWithMessage", resourceCulture);
            }
        }
        
        public static string ErrorClosingAllJobs {
            get {
                return ResourceManager.GetString("ErrorClosingAllJobs", resourceCulture);
            }
        }
        
        public static string ErrorClosingJob {
            get {
                return ResourceManager.GetString("ErrorClosingJob", resourceCulture);
            }
        }
        
        public static string ErrorClosingJobs {
            get {
                return ResourceManager.GetString("ErrorClosingJobs", resourceCulture);
            }
        }
        
        public static string ErrorCreatingJobs {
            get {
                return ResourceManager.GetString("ErrorCreatingJobs", resourceCulture);
            }
        }
        
        public static string ErrorCreatingOfflineRepository {
            get {
                return ResourceManager.GetString("ErrorCreatingOfflineRepository", resourceCulture);
            }
        }
        
        public static string ErrorCreatingVersion {
            get {
                return ResourceManager.GetString("ErrorCreatingVersion", resourceCulture);
            }
        }
        
        public static string ErrorDelete {
            get {
                return ResourceManager.GetString("ErrorDelete", resourceCulture);
            }
        }
        
        public static string ErrorDeletingAllJobs {
            get {
                return ResourceManager.GetString("ErrorDeletingAllJobs", resourceCulture);
            }
        }
        
        public static string ErrorDeletingJob {
            get {
                return ResourceManager.GetString("ErrorDeletingJob", resourceCulture);
            }
        }
        
        public static string ErrorDeletingJobs {
            get {
                return ResourceManager.GetString("ErrorDeletingJobs", resourceCulture);
            }
        }
        
        public static string ErrorFindingConnService {
            get {
                return ResourceManager.GetString("ErrorFindingConnService", resourceCulture);
            }
        }
        
        public static string ErrorFindingCurrentStep {
            get {
                return ResourceManager.GetString("ErrorFindingCurrentStep", resourceCulture);
            }
        }
        
        public static string ErrorInvalidFileGDBExt {
            get {
                return ResourceManager.GetString("ErrorInvalidFileGDBExt", resourceCulture);
            }
        }
        
        public static string ErrorInvalidGuid {
            get {
                return ResourceManager.GetString("ErrorInvalidGuid", resourceCulture);
            }
        }
        
        public static string ErrorInvalidJobID {
            get {
                return ResourceManager.GetString("ErrorInvalidJobID", resourceCulture);
            }
        }
        
        public static string ErrorInvalidMethodName {
            get {
                return ResourceManager.GetString("ErrorInvalidMethodName", resourceCulture);
            }
        }
        
        public static string ErrorInvalidTaskFilePath {
            get {
                return ResourceManager.GetString("ErrorInvalidTaskFilePath", resourceCulture);
            }
        }
        
        public static string ErrorInvalidTaskName {
            get {
                return ResourceManager.GetString("ErrorInvalidTaskName", resourceCulture);
            }
        }
        
        public static string ErrorLoadingBasicExtPropertyInfo {
            get {
                return ResourceManager.GetString("ErrorLoadingBasicExtPropertyInfo", resourceCulture);
            }
        }
        
        public static string ErrorLoadingModule {
            get {
                return ResourceManager.GetString("ErrorLoadingModule", resourceCulture);
            }
        }
        
        public static string ErrorLoadingVersions {
            get {
                return ResourceManager.GetString("ErrorLoadingVersions", resourceCulture);
            }
        }
        
        public static string ErrorMultipleCurrentSteps {
            get {
                return ResourceManager.GetString("ErrorMultipleCurrentSteps", resourceCulture);
            }
        }
        
        public static string ErrorNoOfflineRepository {
            get {
                return ResourceManager.GetString("ErrorNoOfflineRepository", resourceCulture);
            }
        }
        
        public static string ErrorNotConnectedToRepository {
            get {
                return ResourceManager.GetString("ErrorNotConnectedToRepository", resourceCulture);
            }
        }
        
        public static string ErrorOpeningStepHelp {
            get {
                return ResourceManager.GetString("ErrorOpeningStepHelp", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflow {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflow", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowAllJobs {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowAllJobs", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowJobClosed {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowJobClosed", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowJobExecuting {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowJobExecuting", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowJobNotAssignedToUser {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowJobNotAssignedToUser", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowJobOffline {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowJobOffline", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowJobs {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowJobs", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowJobsExecuting {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowJobsExecuting", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowReason {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowReason", resourceCulture);
            }
        }
        
        public static string ErrorRecreateWorkflowWithMessage {
            get {
                return ResourceManager.GetString("ErrorRecreateWorkflowWithMessage", resourceCulture);
            }
        }
        
        public static string ErrorReopeningAllJobs {
            get {
                return ResourceManager.GetString("ErrorReopeningAllJobs", resourceCulture);
            }
        }
        
        public static string ErrorReopeningJob {
            get {
                return ResourceManager.GetString("ErrorReopeningJob", resourceCulture);
            }
        }
        
        public static string ErrorReopeningJobs {
            get {
                return ResourceManager.GetString("ErrorReopeningJobs", resourceCulture);
            }
        }
        
        public static string ErrorRetrievingHistory {
            get {
                return ResourceManager.GetString("ErrorRetrievingHistory", resourceCulture);
            }
        }
        
        public static string ErrorSavingJob {
            get {
                return ResourceManager.GetString("ErrorSavingJob", resourceCulture);
            }
        }
        
        public static string ErrorSavingTaskFile {
            get {
                return ResourceManager.GetString("ErrorSavingTaskFile", resourceCulture);
            }
        }
        
        public static string ErrorSavingTaskItemToFile {
            get {
                return ResourceManager.GetString("ErrorSavingTaskItemToFile", resourceCulture);
            }
        }
        
        public static string ErrorTakingAllJobsOffline {
            get {
                return ResourceManager.GetString("ErrorTakingAllJobsOffline", resourceCulture);
            }
        }
        
        public static string ErrorTakingExecutingJobOffline {
            get {
                return ResourceManager.GetString("ErrorTakingExecutingJobOffline", resourceCulture);
            }
        }
        
        public static string ErrorTakingExecutingJobsOffline {
            get {
                return ResourceManager.GetString("ErrorTakingExecutingJobsOffline", resourceCulture);
            }
        }
        
        public static string ErrorTakingJobOffline {
            get {
                return ResourceManager.GetString("ErrorTakingJobOffline", resourceCulture);
            }
        }
        
        public static string ErrorTakingJobsOffline {
            get {
                return ResourceManager.GetString("ErrorTakingJobsOffline", resourceCulture);
            }
        }
        
        public static string ErrorTakingJobsOfflineWithMessage {
            get {
                return ResourceManager.GetString("ErrorTakingJobsOfflineWithMessage", resourceCulture);
            }
        }
        
        public static string ErrorUpdatingAllJobProperties {
            get {
                return ResourceManager.GetString("ErrorUpdatingAllJobProperties", resourceCulture);
            }
        }
        
        public static string ErrorUpdatingJobs {
            get {
                return ResourceManager.GetString("ErrorUpdatingJobs", resourceCulture);
            }
        }
        
        public static string ErrorUpdatingJobsWithIds {
            get {
                return ResourceManager.GetString("ErrorUpdatingJobsWithIds", resourceCulture);
            }
        }
        
        public static string ErrorUpdatingStepPercentComplete {
            get {
                return ResourceManager.GetString("ErrorUpdatingStepPercentComplete", resourceCulture);
            }
        }
        
        public static string ErrorWhileClosingLOIMap {
            get {
                return ResourceManager.GetString("ErrorWhileClosingLOIMap", resourceCulture);
            }
        }
        
        public static string Executing {
            get {
                return ResourceManager.GetString("Executing", resourceCulture);
            }
        }
        
        public static string ExportMapCaption {
            get {
                return ResourceManager.GetString("ExportMapCaption", resourceCulture);
            }
        }
        
        public static string ExportMapDisabledAdmin {
            get {
                return ResourceManager.GetString("ExportMapDisabledAdmin", resourceCulture);
            }
        }
        
        public static string ExportMapDisabledWMXStep {
            get {
                return ResourceManager.GetString("ExportMapDisabledWMXStep", resourceCulture);
            }
        }
        
        public static string ExportMapMsg {
            get {
                return ResourceManager.GetString("ExportMapMsg", resourceCulture);
            }
        }
        
        public static string ExportToCSVComplete {
            get {
                return ResourceManager.GetString("ExportToCSVComplete", resourceCulture);
            }
        }
        
        public static string ExportToCSVFailed {
            get {
                return ResourceManager.GetString("ExportToCSVFailed", resourceCulture);
            }
        }
        
        public static string ExtPropUnableToDisplay {
            get {
                return ResourceManager.GetString("ExtPropUnableToDisplay", resourceCulture);
            }
        }
        
        public static string ExtendedProperties {
            get {
                return ResourceManager.GetString("ExtendedProperties", resourceCulture);
            }
        }
        
        public static string FailedToImportLOIMap {
            get {
                return ResourceManager.GetString("FailedToImportLOIMap", resourceCulture);
            }
        }
        
        public static string FailedToSaveJob {
            get {
                return ResourceManager.GetString("FailedToSaveJob", resourceCulture);
            }
        }
        
        public static string FailedToSaveJobNotes {
            get {
                return ResourceManager.GetString("FailedToSaveJobNotes", resourceCulture);
            }
        }
        
        public static string FailedToSaveLOI {
            get {
                return ResourceManager.GetString("FailedToSaveLOI", resourceCulture);
            }
        }
        
        public static string FavoritesCaption {
            get {
                return ResourceManager.GetString("FavoritesCaption", resourceCulture);
            }
        }
        
        public static string FieldDescriptions {
            get {
                return ResourceManager.GetString("FieldDescriptions", resourceCulture);
            }
        }
        
        public static string GeodatabaseVersion_Tooltip {
            get {
                return ResourceManager.GetString("GeodatabaseVersion_Tooltip", resourceCulture);
            }
        }
        
        public static string HeldStatus {
            get {
                return ResourceManager.GetString("HeldStatus", resourceCulture);
            }
        }
        
        public static string HeldWithNoAttachOverride {
            get {
                return ResourceManager.GetString("HeldWithNoAttachOverride", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string Holds {
            get {
                return ResourceManager.GetString("Holds", resourceCulture);
            }
        }
        
        public static string IdentifyingJobs {
            get {
                return ResourceManager.GetString("IdentifyingJobs", resourceCulture);
            }
        }
        
        public static string InvalidArcGISWorkflowManagerProAdminInstallation {
            get {
                return ResourceManager.GetString("InvalidArcGISWorkflowManagerProAdminInstallation", resourceCulture);
            }
        }
        
        public static string JobAOI {
            get {
                return ResourceManager.GetString("JobAOI", resourceCulture);
            }
        }
        
        public static string JobAlreadyExecuting {
            get {
                return ResourceManager.GetString("JobAlreadyExecuting", resourceCulture);
            }
        }
        
        public static string JobAlreadyOffline {
            get {
                return ResourceManager.GetString("JobAlreadyOffline", resourceCulture);
            }
        }
        
        public static string JobAlreadyOnline {
            get {
                return ResourceManager.GetString("JobAlreadyOnline", resourceCulture);
            }
        }
        
        public static string JobCannotBeItsParent {
            get {
                return ResourceManager.GetString("JobCannotBeItsParent", resourceCulture);
            }
        }
        
        public static string JobClosed {
            get {
                return ResourceManager.GetString("JobClosed", resourceCulture);
            }
        }
        
        public static string JobCurrentlyOffline {
            get {
                return ResourceManager.GetString("JobCurrentlyOffline", resourceCulture);
            }
        }
        
        public static string JobExecutingByOther {
            get {
                return ResourceManager.GetString("JobExecutingByOther", resourceCulture);
            }
        }
        
        public static string JobExecutingNoCloseMap {
            get {
                return ResourceManager.GetString("JobExecutingNoCloseMap", resourceCulture);
            }
        }
        
        public static string JobExecutingNoCloseProject {
            get {
                return ResourceManager.GetString("JobExecutingNoCloseProject", resourceCulture);
            }
        }
        
        public static string JobExecutingNoCloseView {
            get {
                return ResourceManager.GetString("JobExecutingNoCloseView", resourceCulture);
            }
        }
        
        public static string JobExecutingNoRemoveMap {
            get {
                return ResourceManager.GetString("JobExecutingNoRemoveMap", resourceCulture);
            }
        }
        
        public static string JobHasHolds {
            get {
                return ResourceManager.GetString("JobHasHolds", resourceCulture);
            }
        }
        
        public static string JobID {
            get {
                return ResourceManager.GetString("JobID", resourceCulture);
            }
        }
        
        public static string JobIsClosed {
            get {
                return ResourceManager.GetString("JobIsClosed", resourceCulture);
            }
        }
        
        public static string JobIsDoneWorking {
            get {
                return ResourceManager.GetString("JobIsDoneWorking", resourceCulture);
            }
        }
        
        public static string JobIsOffline {
            get {
                return ResourceManager.GetString("JobIsOffline", resourceCulture);
            }
        }
        
        public static string JobName {
            get {
                return ResourceManager.GetString("JobName", resourceCulture);
            }
        }
        
        public static string JobNoLongerExists {
            get {
                return ResourceManager.GetString("JobNoLongerExists", resourceCulture);
            }
        }
        
        public static string JobNotAssignedToCurrent {
            get {
                return ResourceManager.GetString("JobNotAssignedToCurrent", resourceCulture);
            }
        }
        
        public static string JobNotFound {
            get {
                return ResourceManager.GetString("JobNotFound", resourceCulture);
            }
        }
        
        public static string JobNotesTitle {
            get {
                return ResourceManager.GetString("JobNotesTitle", resourceCulture);
            }
        }
        
        public static string JobOpen {
            get {
                return ResourceManager.GetString("JobOpen", resourceCulture);
            }
        }
        
        public static string JobStatus {
            get {
                return ResourceManager.GetString("JobStatus", resourceCulture);
            }
        }
        
        public static string JobType {
            get {
                return ResourceManager.GetString("JobType", resourceCulture);
            }
        }
        
        public static string JobsAreClosed {
            get {
                return ResourceManager.GetString("JobsAreClosed", resourceCulture);
            }
        }
        
        public static string JobsAreOffline {
            get {
                return ResourceManager.GetString("JobsAreOffline", resourceCulture);
            }
        }
        
        public static string JobsHaveHolds {
            get {
                return ResourceManager.GetString("JobsHaveHolds", resourceCulture);
            }
        }
        
        public static string JobsNoLongerExist {
            get {
                return ResourceManager.GetString("JobsNoLongerExist", resourceCulture);
            }
        }
        
        public static string JobsNotFound {
            get {
                return ResourceManager.GetString("JobsNotFound", resourceCulture);
            }
        }
        
        public static string JobsOfflineMap {
            get {
                return ResourceManager.GetString("JobsOfflineMap", resourceCulture);
            }
        }
        
        public static string LOIBookmarkName {
            get {
                return ResourceManager.GetString("LOIBookmarkName", resourceCulture);
            }
        }
        
        public static string LOIMapName {
            get {
                return ResourceManager.GetString("LOIMapName", resourceCulture);
            }
        }
        
        public static string LoginError {
            get {
                return ResourceManager.GetString("LoginError", resourceCulture);
            }
        }
        
        public static string ManageVersion {
            get {
                return ResourceManager.GetString("ManageVersion", resourceCulture);
            }
        }
        
        public static string ModifiedFeatureOutsideAOI_NoSelect {
            get {
                return ResourceManager.GetString("ModifiedFeatureOutsideAOI_NoSelect", resourceCulture);
            }
        }
        
        public static string ModifiedFeatureOutsideAOI_Warning {
            get {
                return ResourceManager.GetString("ModifiedFeatureOutsideAOI_Warning", resourceCulture);
            }
        }
        
        public static string NewVersion {
            get {
                return ResourceManager.GetString("NewVersion", resourceCulture);
            }
        }
        
        public static string NoAssignJobPrivilege {
            get {
                return ResourceManager.GetString("NoAssignJobPrivilege", resourceCulture);
            }
        }
        
        public static string NoAttachments {
            get {
                return ResourceManager.GetString("NoAttachments", resourceCulture);
            }
        }
        
        public static string NoConfiguredJobTemplates {
            get {
                return ResourceManager.GetString("NoConfiguredJobTemplates", resourceCulture);
            }
        }
        
        public static string NoCurrentJob {
            get {
                return ResourceManager.GetString("NoCurrentJob", resourceCulture);
            }
        }
        
        public static string NoCurrentUser {
            get {
                return ResourceManager.GetString("NoCurrentUser", resourceCulture);
            }
        }
        
        public static string NoDataWorkspaceSelected {
            get {
                return ResourceManager.GetString("NoDataWorkspaceSelected", resourceCulture);
            }
        }
        
        public static string NoOverrideBringJobOnlinePrivilege {
            get {
                return ResourceManager.GetString("NoOverrideBringJobOnlinePrivilege", resourceCulture);
            }
        }
        
        public static string NoTakeJobOfflinePrivilege {
            get {
                return ResourceManager.GetString("NoTakeJobOfflinePrivilege", resourceCulture);
            }
        }
        
        public static string NoVersion {
            get {
                return ResourceManager.GetString("NoVersion", resourceCulture);
            }
        }
        
        public static string NotCompleted {
            get {
                return ResourceManager.GetString("NotCompleted", resourceCulture);
            }
        }
        
        public static string NotSingleStep {
            get {
                return ResourceManager.GetString("NotSingleStep", resourceCulture);
            }
        }
        
        public static string NotStarted {
            get {
                return ResourceManager.GetString("NotStarted", resourceCulture);
            }
        }
        
        public static string OfflineWarning {
            get {
                return ResourceManager.GetString("OfflineWarning", resourceCulture);
            }
        }
        
        public static string OpenJob {
            get {
                return ResourceManager.GetString("OpenJob", resourceCulture);
            }
        }
        
        public static string POIMapName {
            get {
                return ResourceManager.GetString("POIMapName", resourceCulture);
            }
        }
        
        public static string PercentComplete {
            get {
                return ResourceManager.GetString("PercentComplete", resourceCulture);
            }
        }
        
        public static string Private {
            get {
                return ResourceManager.GetString("Private", resourceCulture);
            }
        }
        
        public static string Protected {
            get {
                return ResourceManager.GetString("Protected", resourceCulture);
            }
        }
        
        public static string Public {
            get {
                return ResourceManager.GetString("Public", resourceCulture);
            }
        }
        
        public static string RecreateWorkflow {
            get {
                return ResourceManager.GetString("RecreateWorkflow", resourceCulture);
            }
        }
        
        public static string RecreateWorkflowPrompt {
            get {
                return ResourceManager.GetString("RecreateWorkflowPrompt", resourceCulture);
            }
        }
        
        public static string RecreatingWorkflows {
            get {
                return ResourceManager.GetString("RecreatingWorkflows", resourceCulture);
            }
        }
        
        public static string Released {
            get {
                return ResourceManager.GetString("Released", resourceCulture);
            }
        }
        
        public static string ReloadingJob {
            get {
                return ResourceManager.GetString("ReloadingJob", resourceCulture);
            }
        }
        
        public static string ReopenClosedJobs {
            get {
                return ResourceManager.GetString("ReopenClosedJobs", resourceCulture);
            }
        }
        
        public static string SaveAttachment {
            get {
                return ResourceManager.GetString("SaveAttachment", resourceCulture);
            }
        }
        
        public static string SaveJob {
            get {
                return ResourceManager.GetString("SaveJob", resourceCulture);
            }
        }
        
        public static string SaveJobPrompt {
            get {
                return ResourceManager.GetString("SaveJobPrompt", resourceCulture);
            }
        }
        
        public static string SaveMapPrompt {
            get {
                return ResourceManager.GetString("SaveMapPrompt", resourceCulture);
            }
        }
        
        public static string SaveTaskPrompt {
            get {
                return ResourceManager.GetString("SaveTaskPrompt", resourceCulture);
            }
        }
        
        public static string SavingLOI {
            get {
                return ResourceManager.GetString("SavingLOI", resourceCulture);
            }
        }
        
        public static string SavingLOIWarning {
            get {
                return ResourceManager.GetString("SavingLOIWarning", resourceCulture);
            }
        }
        
        public static string SavingLOIWarning_LinesOnly {
            get {
                return ResourceManager.GetString("SavingLOIWarning_LinesOnly", resourceCulture);
            }
        }
        
        public static string SavingLOIWarning_PointsAndLines {
            get {
                return ResourceManager.GetString("SavingLOIWarning_PointsAndLines", resourceCulture);
            }
        }
        
        public static string SelectJobFromList {
            get {
                return ResourceManager.GetString("SelectJobFromList", resourceCulture);
            }
        }
        
        public static string SelectParentJob {
            get {
                return ResourceManager.GetString("SelectParentJob", resourceCulture);
            }
        }
        
        public static string SelectVersion {
            get {
                return ResourceManager.GetString("SelectVersion", resourceCulture);
            }
        }
        
        public static string SelectVersionFromList {
            get {
                return ResourceManager.GetString("SelectVersionFromList", resourceCulture);
            }
        }
        
        public static string SelectedFeatureOutsideAOI_NoSelect {
            get {
                return ResourceManager.GetString("SelectedFeatureOutsideAOI_NoSelect", resourceCulture);
            }
        }
        
        public static string SelectedFeatureOutsideAOI_Warning {
            get {
                return ResourceManager.GetString("SelectedFeatureOutsideAOI_Warning", resourceCulture);
            }
        }
        
        public static string SelectedFeatures {
            get {
                return ResourceManager.GetString("SelectedFeatures", resourceCulture);
            }
        }
        
        public static string SendToWorkflowManager {
            get {
                return ResourceManager.GetString("SendToWorkflowManager", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string StepExecutionInProgress {
            get {
                return ResourceManager.GetString("StepExecutionInProgress", resourceCulture);
            }
        }
        
        public static string StepNotRun {
            get {
                return ResourceManager.GetString("StepNotRun", resourceCulture);
            }
        }
        
        public static string StepPercentage {
            get {
                return ResourceManager.GetString("StepPercentage", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string TakingJobsOffline {
            get {
                return ResourceManager.GetString("TakingJobsOffline", resourceCulture);
            }
        }
        
        public static string TargetGeodatabase {
            get {
                return ResourceManager.GetString("TargetGeodatabase", resourceCulture);
            }
        }
        
        public static string UnableDeleteRecord {
            get {
                return ResourceManager.GetString("UnableDeleteRecord", resourceCulture);
            }
        }
        
        public static string UnableToCreateConnection {
            get {
                return ResourceManager.GetString("UnableToCreateConnection", resourceCulture);
            }
        }
        
        public static string UnableToLoadCoreModule {
            get {
                return ResourceManager.GetString("UnableToLoadCoreModule", resourceCulture);
            }
        }
        
        public static string UncategorizedJobType {
            get {
                return ResourceManager.GetString("UncategorizedJobType", resourceCulture);
            }
        }
        
        public static string UnitAbbrevCentimeter {
            get {
                return ResourceManager.GetString("UnitAbbrevCentimeter", resourceCulture);
            }
        }
        
        public static string UnitAbbrevDecimalDegree {
            get {
                return ResourceManager.GetString("UnitAbbrevDecimalDegree", resourceCulture);
            }
        }
        
        public static string UnitAbbrevDecimeter {
            get {
                return ResourceManager.GetString("UnitAbbrevDecimeter", resourceCulture);
            }
        }
        
        public static string UnitAbbrevFoot {
            get {
                return ResourceManager.GetString("UnitAbbrevFoot", resourceCulture);
            }
        }
        
        public static string UnitAbbrevInch {
            get {
                return ResourceManager.GetString("UnitAbbrevInch", resourceCulture);
            }
        }
        
        public static string UnitAbbrevKilometer {
            get {
                return ResourceManager.GetString("UnitAbbrevKilometer", resourceCulture);
            }
        }
        
        public static string UnitAbbrevMeter {
            get {
                return ResourceManager.GetString("UnitAbbrevMeter", resourceCulture);
            }
        }
        
        public static string UnitAbbrevMile {
            get {
                return ResourceManager.GetString("UnitAbbrevMile", resourceCulture);
            }
        }
        
        public static string UnitAbbrevMillimeter {
            get {
                return ResourceManager.GetString("UnitAbbrevMillimeter", resourceCulture);
            }
        }
        
        public static string UnitAbbrevNauticalMile {
            get {
                return ResourceManager.GetString("UnitAbbrevNauticalMile", resourceCulture);
            }
        }
        
        public static string UnitAbbrevYard {
            get {
                return ResourceManager.GetString("UnitAbbrevYard", resourceCulture);
            }
        }
        
        public static string UnitNameCentimeters {
            get {
                return ResourceManager.GetString("UnitNameCentimeters", resourceCulture);
            }
        }
        
        public static string UnitNameDecimalDegrees {
            get {
                return ResourceManager.GetString("UnitNameDecimalDegrees", resourceCulture);
            }
        }
        
        public static string UnitNameDecimeters {
            get {
                return ResourceManager.GetString("UnitNameDecimeters", resourceCulture);
            }
        }
        
        public static string UnitNameFeet {
            get {
                return ResourceManager.GetString("UnitNameFeet", resourceCulture);
            }
        }
        
        public static string UnitNameInches {
            get {
                return ResourceManager.GetString("UnitNameInches", resourceCulture);
            }
        }
        
        public static string UnitNameKilometers {
            get {
                return ResourceManager.GetString("UnitNameKilometers", resourceCulture);
            }
        }
        
        public static string UnitNameMeters {
            get {
                return ResourceManager.GetString("UnitNameMeters", resourceCulture);
            }
        }
        
        public static string UnitNameMiles {
            get {
                return ResourceManager.GetString("UnitNameMiles", resourceCulture);
            }
        }
        
        public static string UnitNameMillimeters {
            get {
                return ResourceManager.GetString("UnitNameMillimeters", resourceCulture);
            }
        }
        
        public static string UnitNameNauticalMiles {
            get {
                return ResourceManager.GetString("UnitNameNauticalMiles", resourceCulture);
            }
        }
        
        public static string UnitNameYards {
            get {
                return ResourceManager.GetString("UnitNameYards", resourceCulture);
            }
        }
        
        public static string UnknownJobFinishDefineLOI {
            get {
                return ResourceManager.GetString("UnknownJobFinishDefineLOI", resourceCulture);
            }
        }
        
        public static string UnknownJobFinishLaunchMap {
            get {
                return ResourceManager.GetString("UnknownJobFinishLaunchMap", resourceCulture);
            }
        }
        
        public static string UnknownStepToCompleteOperation {
            get {
                return ResourceManager.GetString("UnknownStepToCompleteOperation", resourceCulture);
            }
        }
        
        public static string UnknownUser {
            get {
                return ResourceManager.GetString("UnknownUser", resourceCulture);
            }
        }
        
        public static string UnmetDependency {
            get {
                return ResourceManager.GetString("UnmetDependency", resourceCulture);
            }
        }
        
        public static string UpdateAssignmentOnly {
            get {
                return ResourceManager.GetString("UpdateAssignmentOnly", resourceCulture);
            }
        }
        
        public static string UpdateJobPropertiesOnly {
            get {
                return ResourceManager.GetString("UpdateJobPropertiesOnly", resourceCulture);
            }
        }
        
        public static string UpdateWorkflowDatabasePrompt {
            get {
                return ResourceManager.GetString("UpdateWorkflowDatabasePrompt", resourceCulture);
            }
        }
        
        public static string UpdateWorkflowDatabaseTitle {
            get {
                return ResourceManager.GetString("UpdateWorkflowDatabaseTitle", resourceCulture);
            }
        }
        
        public static string UpdatingRecords {
            get {
                return ResourceManager.GetString("UpdatingRecords", resourceCulture);
            }
        }
        
        public static string UserCantEditJob {
            get {
                return ResourceManager.GetString("UserCantEditJob", resourceCulture);
            }
        }
        
        public static string UserConnectedToRepository {
            get {
                return ResourceManager.GetString("UserConnectedToRepository", resourceCulture);
            }
        }
        
        public static string UserNoManageAttachmentsPriv {
            get {
                return ResourceManager.GetString("UserNoManageAttachmentsPriv", resourceCulture);
            }
        }
        
        public static string UserNoUpdateJobsPrivileges {
            get {
                return ResourceManager.GetString("UserNoUpdateJobsPrivileges", resourceCulture);
            }
        }
        
        public static string VersionCount {
            get {
                return ResourceManager.GetString("VersionCount", resourceCulture);
            }
        }
        
        public static string VersionDescription {
            get {
                return ResourceManager.GetString("VersionDescription", resourceCulture);
            }
        }
        
        public static string VersionError {
            get {
                return ResourceManager.GetString("VersionError", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WorkerPaneAllJobsSearch {
            get {
                return ResourceManager.GetString("WorkerPaneAllJobsSearch", resourceCulture);
            }
        }
        
        public static string WorkerPaneGroupJobs {
            get {
                return ResourceManager.GetString("WorkerPaneGroupJobs", resourceCulture);
            }
        }
        
        public static string WorkerPaneJobNotAssignedGroup {
            get {
                return ResourceManager.GetString("WorkerPaneJobNotAssignedGroup", resourceCulture);
            }
        }
        
        public static string WorkerPaneJobNotAssignedUser {
            get {
                return ResourceManager.GetString("WorkerPaneJobNotAssignedUser", resourceCulture);
            }
        }
        
        public static string WorkerPaneMyGroupJobsSearch {
            get {
                return ResourceManager.GetString("WorkerPaneMyGroupJobsSearch", resourceCulture);
            }
        }
        
        public static string WorkerPaneMyJobs {
            get {
                return ResourceManager.GetString("WorkerPaneMyJobs", resourceCulture);
            }
        }
        
        public static string WorkerPaneMyJobsSearch {
            get {
                return ResourceManager.GetString("WorkerPaneMyJobsSearch", resourceCulture);
            }
        }
        
        public static string WorkflowConnectionItemDisplayType {
            get {
                return ResourceManager.GetString("WorkflowConnectionItemDisplayType", resourceCulture);
            }
        }
        
        public static string Workflow {
            get {
                return ResourceManager.GetString("Workflow", resourceCulture);
            }
        }
        
        public static string ErrorUpdatingGroups {
            get {
                return ResourceManager.GetString("ErrorUpdatingGroups", resourceCulture);
            }
        }
        
        public static string ErrorAddingUserToGroups {
            get {
                return ResourceManager.GetString("ErrorAddingUserToGroups", resourceCulture);
            }
        }
        
        public static string ErrorInitializingConfiguration {
            get {
                return ResourceManager.GetString("ErrorInitializingConfiguration", resourceCulture);
            }
        }
        
        public static string ErrorRemovingingUserFromGroups {
            get {
                return ResourceManager.GetString("ErrorRemovingingUserFromGroups", resourceCulture);
            }
        }
        
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        public static string LoadingVersions {
            get {
                return ResourceManager.GetString("LoadingVersions", resourceCulture);
            }
        }
        
        public static string SelectUserToAddToGroups {
            get {
                return ResourceManager.GetString("SelectUserToAddToGroups", resourceCulture);
            }
        }
        
        public static string UpdateUsersAndGroups {
            get {
                return ResourceManager.GetString("UpdateUsersAndGroups", resourceCulture);
            }
        }
    }
}
