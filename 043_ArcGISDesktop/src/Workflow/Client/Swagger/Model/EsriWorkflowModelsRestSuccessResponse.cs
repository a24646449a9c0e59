using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// EsriWorkflowModelsRestSuccessResponse
    /// </summary>
    [DataContract]
    [ExcludeFromCodeCoverage]
    internal class EsriWorkflowModelsRestSuccessResponse : IEquatable<EsriWorkflowModelsRestSuccessResponse>, IValidatableObject
    {
        /// <summary>
        /// The numbers start at 1, so the enum's default of zero is not a named code. A reply with
        /// no code is therefore carried as a null Name rather than as a zero member. The converter
        /// reads and writes codes by their EnumMember Value strings, not by these numbers. Changing
        /// a Value string changes the wire format. Renaming only the C# identifier while keeping
        /// its Value leaves the JSON unchanged. When reading, the converter accepts only strings in
        /// this list, and an unlisted code makes it throw JsonSerializationException for the whole
        /// reply. To accept a new code from the service, add a member here with a matching Value.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        internal enum NameEnum
        {

            /// <summary>
            /// Enum UnableToDetermineHostingServer for value: UnableToDetermineHostingServer
            /// </summary>
            [EnumMember(Value = "UnableToDetermineHostingServer")]
            UnableToDetermineHostingServer = 1,

            /// <summary>
            /// Enum InvalidHostingServerArguments for value: InvalidHostingServerArguments
            /// </summary>
            [EnumMember(Value = "InvalidHostingServerArguments")]
            InvalidHostingServerArguments = 2,

            /// <summary>
            /// Enum UnableToGetHostingServerFromPortal for value: UnableToGetHostingServerFromPortal
            /// </summary>
            [EnumMember(Value = "UnableToGetHostingServerFromPortal")]
            UnableToGetHostingServerFromPortal = 3,

            /// <summary>
            /// Enum InvalidConfiguration for value: InvalidConfiguration
            /// </summary>
            [EnumMember(Value = "InvalidConfiguration")]
            InvalidConfiguration = 4,

            /// <summary>
            /// Enum UnableToConnectDirectlyToDatastore for value: UnableToConnectDirectlyToDatastore
            /// </summary>
            [EnumMember(Value = "UnableToConnectDirectlyToDatastore")]
            UnableToConnectDirectlyToDatastore = 5,

            /// <summary>
            /// Enum UnableToGetDatastoreConnection for value: UnableToGetDatastoreConnection
            /// </summary>
            [EnumMember(Value = "UnableToGetDatastoreConnection")]
            UnableToGetDatastoreConnection = 6,

            /// <summary>
            /// Enum SourceSchemaChangesNotAllowed for value: SourceSchemaChangesNotAllowed
            /// </summary>
            [EnumMember(Value = "SourceSchemaChangesNotAllowed")]
            SourceSchemaChangesNotAllowed = 7,

            /// <summary>
            /// Enum InvalidPortalItemUrl for value: InvalidPortalItemUrl
            /// </summary>
            [EnumMember(Value = "InvalidPortalItemUrl")]
            InvalidPortalItemUrl = 8,

            /// <summary>
            /// Enum InvalidFirstStep for value: InvalidFirstStep
            /// </summary>
            [EnumMember(Value = "InvalidFirstStep")]
            InvalidFirstStep = 9,

            /// <summary>
            /// Enum InvalidUserType for value: InvalidUserType
            /// </summary>
            [EnumMember(Value = "InvalidUserType")]
            InvalidUserType = 10,

            /// <summary>
            /// Enum InvalidDiagramNameDuplicate for value: InvalidDiagramNameDuplicate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramNameDuplicate")]
            InvalidDiagramNameDuplicate = 11,

            /// <summary>
            /// Enum InvalidDiagramNameDuplicateUpdate for value: InvalidDiagramNameDuplicateUpdate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramNameDuplicateUpdate")]
            InvalidDiagramNameDuplicateUpdate = 12,

            /// <summary>
            /// Enum InvalidDiagramIdDuplicate for value: InvalidDiagramIdDuplicate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramIdDuplicate")]
            InvalidDiagramIdDuplicate = 13,

            /// <summary>
            /// Enum InvalidDiagramName for value: InvalidDiagramName
            /// </summary>
            [EnumMember(Value = "InvalidDiagramName")]
            InvalidDiagramName = 14,

            /// <summary>
            /// Enum InvalidDiagramId for value: InvalidDiagramId
            /// </summary>
            [EnumMember(Value = "InvalidDiagramId")]
            InvalidDiagramId = 15,

            /// <summary>
            /// Enum InvalidDiagramUnexpectedDecentralizedDataSources for value: InvalidDiagramUnexpectedDecentralizedDataSources
            /// </summary>
            [EnumMember(Value = "InvalidDiagramUnexpectedDecentralizedDataSources")]
            InvalidDiagramUnexpectedDecentralizedDataSources = 16,

            /// <summary>
            /// Enum InvalidDiagramUnexpectedCentralizedDataReferences for value: InvalidDiagramUnexpectedCentralizedDataReferences
            /// </summary>
            [EnumMember(Value = "InvalidDiagramUnexpectedCentralizedDataReferences")]
            InvalidDiagramUnexpectedCentralizedDataReferences = 17,

            /// <summary>
            /// Enum InvalidDiagramDuplicateDecentralizedDataSource for value: InvalidDiagramDuplicateDecentralizedDataSource
            /// </summary>
            [EnumMember(Value = "InvalidDiagramDuplicateDecentralizedDataSource")]
            InvalidDiagramDuplicateDecentralizedDataSource = 18,

            /// <summary>
            /// Enum InvalidDiagramDuplicateCentralizedDataReference for value: InvalidDiagramDuplicateCentralizedDataReference
            /// </summary>
            [EnumMember(Value = "InvalidDiagramDuplicateCentralizedDataReference")]
            InvalidDiagramDuplicateCentralizedDataReference = 19,

            /// <summary>
            /// Enum InvalidDataSourceConfiguration for value: InvalidDataSourceConfiguration
            /// </summary>
            [EnumMember(Value = "InvalidDataSourceConfiguration")]
            InvalidDataSourceConfiguration = 20,

            /// <summary>
            /// Enum InvalidDiagramInvalidGpServiceDataReference for value: InvalidDiagramInvalidGpServiceDataReference
            /// </summary>
            [EnumMember(Value = "InvalidDiagramInvalidGpServiceDataReference")]
            InvalidDiagramInvalidGpServiceDataReference = 21,

            /// <summary>
            /// Enum InvalidJobTemplateName for value: InvalidJobTemplateName
            /// </summary>
            [EnumMember(Value = "InvalidJobTemplateName")]
            InvalidJobTemplateName = 22,

            /// <summary>
            /// Enum JobTemplateNotFound for value: JobTemplateNotFound
            /// </summary>
            [EnumMember(Value = "JobTemplateNotFound")]
            JobTemplateNotFound = 23,

            /// <summary>
            /// Enum JobTemplateInsufficientPrivilegesExtProperties for value: JobTemplateInsufficientPrivilegesExtProperties
            /// </summary>
            [EnumMember(Value = "JobTemplateInsufficientPrivilegesExtProperties")]
            JobTemplateInsufficientPrivilegesExtProperties = 24,

            /// <summary>
            /// Enum JobTemplateNotCreated for value: JobTemplateNotCreated
            /// </summary>
            [EnumMember(Value = "JobTemplateNotCreated")]
            JobTemplateNotCreated = 25,

            /// <summary>
            /// Enum JobTemplateNameNotUnique for value: JobTemplateNameNotUnique
            /// </summary>
            [EnumMember(Value = "JobTemplateNameNotUnique")]
            JobTemplateNameNotUnique = 26,

            /// <summary>
            /// Enum JobTemplateDuplicateId for value: JobTemplateDuplicateId
            /// </summary>
            [EnumMember(Value = "JobTemplateDuplicateId")]
            JobTemplateDuplicateId = 27,

            /// <summary>
            /// Enum JobTemplateExtPropertiesNotAllUpdated for value: JobTemplateExtPropertiesNotAllUpdated
            /// </summary>
            [EnumMember(Value = "JobTemplateExtPropertiesNotAllUpdated")]
            JobTemplateExtPropertiesNotAllUpdated = 28,

            /// <summary>
            /// Enum JobTemplateNotDeleted for value: JobTemplateNotDeleted
            /// </summary>
            [EnumMember(Value = "JobTemplateNotDeleted")]
            JobTemplateNotDeleted = 29,

            /// <summary>
            /// Enum JobTemplatesNotDeleted for value: JobTemplatesNotDeleted
            /// </summary>
            [EnumMember(Value = "JobTemplatesNotDeleted")]
            JobTemplatesNotDeleted = 30,

            /// <summary>
            /// Enum JobTemplateNotDeletedUsedInJobs for value: JobTemplateNotDeletedUsedInJobs
            /// </summary>
            [EnumMember(Value = "JobTemplateNotDeletedUsedInJobs")]
            JobTemplateNotDeletedUsedInJobs = 31,

            /// <summary>
            /// Enum JobNotCreatedInvalidTemplateState for value: JobNotCreatedInvalidTemplateState
            /// </summary>
            [EnumMember(Value = "JobNotCreatedInvalidTemplateState")]
            JobNotCreatedInvalidTemplateState = 32,

            /// <summary>
            /// Enum JobTemplateInvalidFinalJobStatus for value: JobTemplateInvalidFinalJobStatus
            /// </summary>
            [EnumMember(Value = "JobTemplateInvalidFinalJobStatus")]
            JobTemplateInvalidFinalJobStatus = 33,

            /// <summary>
            /// Enum JobTemplateInvalidInitialJobStatus for value: JobTemplateInvalidInitialJobStatus
            /// </summary>
            [EnumMember(Value = "JobTemplateInvalidInitialJobStatus")]
            JobTemplateInvalidInitialJobStatus = 34,

            /// <summary>
            /// Enum ExtPropertiesMissingAssociation for value: ExtPropertiesMissingAssociation
            /// </summary>
            [EnumMember(Value = "ExtPropertiesMissingAssociation")]
            ExtPropertiesMissingAssociation = 35,

            /// <summary>
            /// Enum ExtPropertiesDuplicateTableNames for value: ExtPropertiesDuplicateTableNames
            /// </summary>
            [EnumMember(Value = "ExtPropertiesDuplicateTableNames")]
            ExtPropertiesDuplicateTableNames = 36,

            /// <summary>
            /// Enum ExtPropertiesImportFailed for value: ExtPropertiesImportFailed
            /// </summary>
            [EnumMember(Value = "ExtPropertiesImportFailed")]
            ExtPropertiesImportFailed = 37,

            /// <summary>
            /// Enum ExtPropertyTableMissingProperties for value: ExtPropertyTableMissingProperties
            /// </summary>
            [EnumMember(Value = "ExtPropertyTableMissingProperties")]
            ExtPropertyTableMissingProperties = 38,

            /// <summary>
            /// Enum ExtPropertyTablesNotDeleted for value: ExtPropertyTablesNotDeleted
            /// </summary>
            [EnumMember(Value = "ExtPropertyTablesNotDeleted")]
            ExtPropertyTablesNotDeleted = 39,

            /// <summary>
            /// Enum ExtPropertyTableNameNotFound for value: ExtPropertyTableNameNotFound
            /// </summary>
            [EnumMember(Value = "ExtPropertyTableNameNotFound")]
            ExtPropertyTableNameNotFound = 40,

            /// <summary>
            /// Enum ExtPropertyFeatureServiceIdInvalid for value: ExtPropertyFeatureServiceIdInvalid
            /// </summary>
            [EnumMember(Value = "ExtPropertyFeatureServiceIdInvalid")]
            ExtPropertyFeatureServiceIdInvalid = 41,

            /// <summary>
            /// Enum JobTemplateFailedInvalidExtProps for value: JobTemplateFailedInvalidExtProps
            /// </summary>
            [EnumMember(Value = "JobTemplateFailedInvalidExtProps")]
            JobTemplateFailedInvalidExtProps = 42,

            /// <summary>
            /// Enum UnableToCreateExtPropTables for value: UnableToCreateExtPropTables
            /// </summary>
            [EnumMember(Value = "UnableToCreateExtPropTables")]
            UnableToCreateExtPropTables = 43,

            /// <summary>
            /// Enum JobTemplateExtPropsNotUpdated for value: JobTemplateExtPropsNotUpdated
            /// </summary>
            [EnumMember(Value = "JobTemplateExtPropsNotUpdated")]
            JobTemplateExtPropsNotUpdated = 44,

            /// <summary>
            /// Enum ExtPropsUnableToCreateDuplicateDetected for value: ExtPropsUnableToCreateDuplicateDetected
            /// </summary>
            [EnumMember(Value = "ExtPropsUnableToCreateDuplicateDetected")]
            ExtPropsUnableToCreateDuplicateDetected = 45,

            /// <summary>
            /// Enum ExtPropsNotUpdated for value: ExtPropsNotUpdated
            /// </summary>
            [EnumMember(Value = "ExtPropsNotUpdated")]
            ExtPropsNotUpdated = 46,

            /// <summary>
            /// Enum ExtProps1MNotUpdated for value: ExtProps1MNotUpdated
            /// </summary>
            [EnumMember(Value = "ExtProps1MNotUpdated")]
            ExtProps1MNotUpdated = 47,

            /// <summary>
            /// Enum InvalidDomainNameInvalid for value: InvalidDomainNameInvalid
            /// </summary>
            [EnumMember(Value = "InvalidDomainNameInvalid")]
            InvalidDomainNameInvalid = 48,

            /// <summary>
            /// Enum InvalidDomainDataTypeInvalid for value: InvalidDomainDataTypeInvalid
            /// </summary>
            [EnumMember(Value = "InvalidDomainDataTypeInvalid")]
            InvalidDomainDataTypeInvalid = 49,

            /// <summary>
            /// Enum InvalidDomainFieldLengthRequired for value: InvalidDomainFieldLengthRequired
            /// </summary>
            [EnumMember(Value = "InvalidDomainFieldLengthRequired")]
            InvalidDomainFieldLengthRequired = 50,

            /// <summary>
            /// Enum InvalidDomainValueLength for value: InvalidDomainValueLength
            /// </summary>
            [EnumMember(Value = "InvalidDomainValueLength")]
            InvalidDomainValueLength = 51,

            /// <summary>
            /// Enum AutomationUpdatesFailed for value: AutomationUpdatesFailed
            /// </summary>
            [EnumMember(Value = "AutomationUpdatesFailed")]
            AutomationUpdatesFailed = 52,

            /// <summary>
            /// Enum AutomationDetailsNotFound for value: AutomationDetailsNotFound
            /// </summary>
            [EnumMember(Value = "AutomationDetailsNotFound")]
            AutomationDetailsNotFound = 53,

            /// <summary>
            /// Enum AutomationDetailsEmpty for value: AutomationDetailsEmpty
            /// </summary>
            [EnumMember(Value = "AutomationDetailsEmpty")]
            AutomationDetailsEmpty = 54,

            /// <summary>
            /// Enum AutomationDetailsInvalidJson for value: AutomationDetailsInvalidJson
            /// </summary>
            [EnumMember(Value = "AutomationDetailsInvalidJson")]
            AutomationDetailsInvalidJson = 55,

            /// <summary>
            /// Enum AutomationTypeNotSupported for value: AutomationTypeNotSupported
            /// </summary>
            [EnumMember(Value = "AutomationTypeNotSupported")]
            AutomationTypeNotSupported = 56,

            /// <summary>
            /// Enum AutomationScheduleInvalid for value: AutomationScheduleInvalid
            /// </summary>
            [EnumMember(Value = "AutomationScheduleInvalid")]
            AutomationScheduleInvalid = 57,

            /// <summary>
            /// Enum InvalidHoldArguments for value: InvalidHoldArguments
            /// </summary>
            [EnumMember(Value = "InvalidHoldArguments")]
            InvalidHoldArguments = 58,

            /// <summary>
            /// Enum AssignmentFailedStepNotUpdated for value: AssignmentFailedStepNotUpdated
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepNotUpdated")]
            AssignmentFailedStepNotUpdated = 59,

            /// <summary>
            /// Enum AssignmentFailedStepNotCurrent for value: AssignmentFailedStepNotCurrent
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepNotCurrent")]
            AssignmentFailedStepNotCurrent = 60,

            /// <summary>
            /// Enum AssignmentFailedUserNotFound for value: AssignmentFailedUserNotFound
            /// </summary>
            [EnumMember(Value = "AssignmentFailedUserNotFound")]
            AssignmentFailedUserNotFound = 61,

            /// <summary>
            /// Enum AssignmentFailedGroupNotFound for value: AssignmentFailedGroupNotFound
            /// </summary>
            [EnumMember(Value = "AssignmentFailedGroupNotFound")]
            AssignmentFailedGroupNotFound = 62,

            /// <summary>
            /// Enum AssignmentFailedInvalidUsername for value: AssignmentFailedInvalidUsername
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidUsername")]
            AssignmentFailedInvalidUsername = 63,

            /// <summary>
            /// Enum AssignmentFailedInvalidGroupId for value: AssignmentFailedInvalidGroupId
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidGroupId")]
            AssignmentFailedInvalidGroupId = 64,

            /// <summary>
            /// Enum AssignmentFailedMultipleCurrentSteps for value: AssignmentFailedMultipleCurrentSteps
            /// </summary>
            [EnumMember(Value = "AssignmentFailedMultipleCurrentSteps")]
            AssignmentFailedMultipleCurrentSteps = 65,

            /// <summary>
            /// Enum AssignmentFailedNoCurrentStep for value: AssignmentFailedNoCurrentStep
            /// </summary>
            [EnumMember(Value = "AssignmentFailedNoCurrentStep")]
            AssignmentFailedNoCurrentStep = 66,

            /// <summary>
            /// Enum AssignmentFailedNoAssignPrivileges for value: AssignmentFailedNoAssignPrivileges
            /// </summary>
            [EnumMember(Value = "AssignmentFailedNoAssignPrivileges")]
            AssignmentFailedNoAssignPrivileges = 67,

            /// <summary>
            /// Enum AssignmentFailedInvalidIndividualJobAssign for value: AssignmentFailedInvalidIndividualJobAssign
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidIndividualJobAssign")]
            AssignmentFailedInvalidIndividualJobAssign = 68,

            /// <summary>
            /// Enum AssignmentFailedInvalidGroupJobAssign for value: AssignmentFailedInvalidGroupJobAssign
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidGroupJobAssign")]
            AssignmentFailedInvalidGroupJobAssign = 69,

            /// <summary>
            /// Enum AssignmentFailedUnknown for value: AssignmentFailedUnknown
            /// </summary>
            [EnumMember(Value = "AssignmentFailedUnknown")]
            AssignmentFailedUnknown = 70,

            /// <summary>
            /// Enum AssignmentFailedJobClosed for value: AssignmentFailedJobClosed
            /// </summary>
            [EnumMember(Value = "AssignmentFailedJobClosed")]
            AssignmentFailedJobClosed = 71,

            /// <summary>
            /// Enum AssignmentFailedStepRunning for value: AssignmentFailedStepRunning
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepRunning")]
            AssignmentFailedStepRunning = 72,

            /// <summary>
            /// Enum AssignmentFailedStepHeld for value: AssignmentFailedStepHeld
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepHeld")]
            AssignmentFailedStepHeld = 73,

            /// <summary>
            /// Enum JobIdNotFound for value: JobIdNotFound
            /// </summary>
            [EnumMember(Value = "JobIdNotFound")]
            JobIdNotFound = 74,

            /// <summary>
            /// Enum JobIdsNotFound for value: JobIdsNotFound
            /// </summary>
            [EnumMember(Value = "JobIdsNotFound")]
            JobIdsNotFound = 75,

            /// <summary>
            /// Enum JobNotFoundForDelete for value: JobNotFoundForDelete
            /// </summary>
            [EnumMember(Value = "JobNotFoundForDelete")]
            JobNotFoundForDelete = 76,

            /// <summary>
            /// Enum JobNotFoundForUpgrade for value: JobNotFoundForUpgrade
            /// </summary>
            [EnumMember(Value = "JobNotFoundForUpgrade")]
            JobNotFoundForUpgrade = 77,

            /// <summary>
            /// Enum JobLocationNotFound for value: JobLocationNotFound
            /// </summary>
            [EnumMember(Value = "JobLocationNotFound")]
            JobLocationNotFound = 78,

            /// <summary>
            /// Enum JobLocationNoUpdatesFound for value: JobLocationNoUpdatesFound
            /// </summary>
            [EnumMember(Value = "JobLocationNoUpdatesFound")]
            JobLocationNoUpdatesFound = 79,

            /// <summary>
            /// Enum CreateJobNegative for value: CreateJobNegative
            /// </summary>
            [EnumMember(Value = "CreateJobNegative")]
            CreateJobNegative = 80,

            /// <summary>
            /// Enum CreateJobTooManyJobs for value: CreateJobTooManyJobs
            /// </summary>
            [EnumMember(Value = "CreateJobTooManyJobs")]
            CreateJobTooManyJobs = 81,

            /// <summary>
            /// Enum InvalidJobIdLength for value: InvalidJobIdLength
            /// </summary>
            [EnumMember(Value = "InvalidJobIdLength")]
            InvalidJobIdLength = 82,

            /// <summary>
            /// Enum CreateJobCannotSpecifyNumJobsWithJobId for value: CreateJobCannotSpecifyNumJobsWithJobId
            /// </summary>
            [EnumMember(Value = "CreateJobCannotSpecifyNumJobsWithJobId")]
            CreateJobCannotSpecifyNumJobsWithJobId = 83,

            /// <summary>
            /// Enum CreateJobCannotSpecifyNumJobsWithArcadeList for value: CreateJobCannotSpecifyNumJobsWithArcadeList
            /// </summary>
            [EnumMember(Value = "CreateJobCannotSpecifyNumJobsWithArcadeList")]
            CreateJobCannotSpecifyNumJobsWithArcadeList = 84,

            /// <summary>
            /// Enum CreateJobRecursiveCreation for value: CreateJobRecursiveCreation
            /// </summary>
            [EnumMember(Value = "CreateJobRecursiveCreation")]
            CreateJobRecursiveCreation = 85,

            /// <summary>
            /// Enum JobNotAssignedOrOwnedByCurrentUser for value: JobNotAssignedOrOwnedByCurrentUser
            /// </summary>
            [EnumMember(Value = "JobNotAssignedOrOwnedByCurrentUser")]
            JobNotAssignedOrOwnedByCurrentUser = 86,

            /// <summary>
            /// Enum JobUpdateFailedJobClosed for value: JobUpdateFailedJobClosed
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedJobClosed")]
            JobUpdateFailedJobClosed = 87,

            /// <summary>
            /// Enum JobUpdateFailedJobRunning for value: JobUpdateFailedJobRunning
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedJobRunning")]
            JobUpdateFailedJobRunning = 88,

            /// <summary>
            /// Enum JobUpdateFailedImproperFormat for value: JobUpdateFailedImproperFormat
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedImproperFormat")]
            JobUpdateFailedImproperFormat = 89,

            /// <summary>
            /// Enum JobUpdateFailedInvalidField for value: JobUpdateFailedInvalidField
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedInvalidField")]
            JobUpdateFailedInvalidField = 90,

            /// <summary>
            /// Enum JobUpdateFailedInsufficientPrivileges for value: JobUpdateFailedInsufficientPrivileges
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedInsufficientPrivileges")]
            JobUpdateFailedInsufficientPrivileges = 91,

            /// <summary>
            /// Enum InvalidDataReferenceId for value: InvalidDataReferenceId
            /// </summary>
            [EnumMember(Value = "InvalidDataReferenceId")]
            InvalidDataReferenceId = 92,

            /// <summary>
            /// Enum InvalidDataSourceName for value: InvalidDataSourceName
            /// </summary>
            [EnumMember(Value = "InvalidDataSourceName")]
            InvalidDataSourceName = 93,

            /// <summary>
            /// Enum InvalidVersionNameAndGuid for value: InvalidVersionNameAndGuid
            /// </summary>
            [EnumMember(Value = "InvalidVersionNameAndGuid")]
            InvalidVersionNameAndGuid = 94,

            /// <summary>
            /// Enum VersionsNotFound for value: VersionsNotFound
            /// </summary>
            [EnumMember(Value = "VersionsNotFound")]
            VersionsNotFound = 95,

            /// <summary>
            /// Enum ItemIdNotFound for value: ItemIdNotFound
            /// </summary>
            [EnumMember(Value = "ItemIdNotFound")]
            ItemIdNotFound = 96,

            /// <summary>
            /// Enum DataSourceNotFound for value: DataSourceNotFound
            /// </summary>
            [EnumMember(Value = "DataSourceNotFound")]
            DataSourceNotFound = 97,

            /// <summary>
            /// Enum DataSourceNotFoundArcade for value: DataSourceNotFoundArcade
            /// </summary>
            [EnumMember(Value = "DataSourceNotFoundArcade")]
            DataSourceNotFoundArcade = 98,

            /// <summary>
            /// Enum DataSourceNotFoundSelectedSources for value: DataSourceNotFoundSelectedSources
            /// </summary>
            [EnumMember(Value = "DataSourceNotFoundSelectedSources")]
            DataSourceNotFoundSelectedSources = 99,

            /// <summary>
            /// Enum DataSourceUrlNotFound for value: DataSourceUrlNotFound
            /// </summary>
            [EnumMember(Value = "DataSourceUrlNotFound")]
            DataSourceUrlNotFound = 100,

            /// <summary>
            /// Enum DataSourcePrivateUrlNotFound for value: DataSourcePrivateUrlNotFound
            /// </summary>
            [EnumMember(Value = "DataSourcePrivateUrlNotFound")]
            DataSourcePrivateUrlNotFound = 101,

            /// <summary>
            /// Enum InvalidJobQueryOrSearch for value: InvalidJobQueryOrSearch
            /// </summary>
            [EnumMember(Value = "InvalidJobQueryOrSearch")]
            InvalidJobQueryOrSearch = 102,

            /// <summary>
            /// Enum InvalidJobQuery for value: InvalidJobQuery
            /// </summary>
            [EnumMember(Value = "InvalidJobQuery")]
            InvalidJobQuery = 103,

            /// <summary>
            /// Enum DiagramNotFound for value: DiagramNotFound
            /// </summary>
            [EnumMember(Value = "DiagramNotFound")]
            DiagramNotFound = 104,

            /// <summary>
            /// Enum MissingPrivileges for value: MissingPrivileges
            /// </summary>
            [EnumMember(Value = "MissingPrivileges")]
            MissingPrivileges = 105,

            /// <summary>
            /// Enum NotAllowedToUpgrade for value: NotAllowedToUpgrade
            /// </summary>
            [EnumMember(Value = "NotAllowedToUpgrade")]
            NotAllowedToUpgrade = 106,

            /// <summary>
            /// Enum ClaimVersionFailed for value: ClaimVersionFailed
            /// </summary>
            [EnumMember(Value = "ClaimVersionFailed")]
            ClaimVersionFailed = 107,

            /// <summary>
            /// Enum VersionCouldNotBeLocated for value: VersionCouldNotBeLocated
            /// </summary>
            [EnumMember(Value = "VersionCouldNotBeLocated")]
            VersionCouldNotBeLocated = 108,

            /// <summary>
            /// Enum VersionFingerprintDoesNotExist for value: VersionFingerprintDoesNotExist
            /// </summary>
            [EnumMember(Value = "VersionFingerprintDoesNotExist")]
            VersionFingerprintDoesNotExist = 109,

            /// <summary>
            /// Enum VersionFingerprintIsInvalid for value: VersionFingerprintIsInvalid
            /// </summary>
            [EnumMember(Value = "VersionFingerprintIsInvalid")]
            VersionFingerprintIsInvalid = 110,

            /// <summary>
            /// Enum AttachmentStepNotActive for value: AttachmentStepNotActive
            /// </summary>
            [EnumMember(Value = "AttachmentStepNotActive")]
            AttachmentStepNotActive = 111,

            /// <summary>
            /// Enum ExecuteProGpToolboxNotFound for value: ExecuteProGpToolboxNotFound
            /// </summary>
            [EnumMember(Value = "ExecuteProGpToolboxNotFound")]
            ExecuteProGpToolboxNotFound = 112,

            /// <summary>
            /// Enum ExportFailed for value: ExportFailed
            /// </summary>
            [EnumMember(Value = "ExportFailed")]
            ExportFailed = 113,

            /// <summary>
            /// Enum ExportFailedJobTemplatesNotFound for value: ExportFailedJobTemplatesNotFound
            /// </summary>
            [EnumMember(Value = "ExportFailedJobTemplatesNotFound")]
            ExportFailedJobTemplatesNotFound = 114,

            /// <summary>
            /// Enum ExportFailedDiagramsNotFound for value: ExportFailedDiagramsNotFound
            /// </summary>
            [EnumMember(Value = "ExportFailedDiagramsNotFound")]
            ExportFailedDiagramsNotFound = 115,

            /// <summary>
            /// Enum ExportFailedMissingDiagramIds for value: ExportFailedMissingDiagramIds
            /// </summary>
            [EnumMember(Value = "ExportFailedMissingDiagramIds")]
            ExportFailedMissingDiagramIds = 116,

            /// <summary>
            /// Enum ExportIdNotFound for value: ExportIdNotFound
            /// </summary>
            [EnumMember(Value = "ExportIdNotFound")]
            ExportIdNotFound = 117,

            /// <summary>
            /// Enum ExportDirectoryInvalidConfiguration for value: ExportDirectoryInvalidConfiguration
            /// </summary>
            [EnumMember(Value = "ExportDirectoryInvalidConfiguration")]
            ExportDirectoryInvalidConfiguration = 118,

            /// <summary>
            /// Enum ExportFailedPassphraseNoLongerSupported for value: ExportFailedPassphraseNoLongerSupported
            /// </summary>
            [EnumMember(Value = "ExportFailedPassphraseNoLongerSupported")]
            ExportFailedPassphraseNoLongerSupported = 119,

            /// <summary>
            /// Enum ImportFailed for value: ImportFailed
            /// </summary>
            [EnumMember(Value = "ImportFailed")]
            ImportFailed = 120,

            /// <summary>
            /// Enum ImportFailedInvalidMappingFile for value: ImportFailedInvalidMappingFile
            /// </summary>
            [EnumMember(Value = "ImportFailedInvalidMappingFile")]
            ImportFailedInvalidMappingFile = 121,

            /// <summary>
            /// Enum ImportFailedEmptyRequiredField for value: ImportFailedEmptyRequiredField
            /// </summary>
            [EnumMember(Value = "ImportFailedEmptyRequiredField")]
            ImportFailedEmptyRequiredField = 122,

            /// <summary>
            /// Enum ImportFailedMissingTargetGroupId for value: ImportFailedMissingTargetGroupId
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingTargetGroupId")]
            ImportFailedMissingTargetGroupId = 123,

            /// <summary>
            /// Enum ImportFailedOverwriteConfigurationWithPreserveValueFlag for value: ImportFailedOverwriteConfigurationWithPreserveValueFlag
            /// </summary>
            [EnumMember(Value = "ImportFailedOverwriteConfigurationWithPreserveValueFlag")]
            ImportFailedOverwriteConfigurationWithPreserveValueFlag = 124,

            /// <summary>
            /// Enum ImportFailedInvalidPassphrase for value: ImportFailedInvalidPassphrase
            /// </summary>
            [EnumMember(Value = "ImportFailedInvalidPassphrase")]
            ImportFailedInvalidPassphrase = 125,

            /// <summary>
            /// Enum ImportFailedMergeWithDecentralizedDiagram for value: ImportFailedMergeWithDecentralizedDiagram
            /// </summary>
            [EnumMember(Value = "ImportFailedMergeWithDecentralizedDiagram")]
            ImportFailedMergeWithDecentralizedDiagram = 126,

            /// <summary>
            /// Enum ImportFailedCentralizedDataReferenceNotDefined for value: ImportFailedCentralizedDataReferenceNotDefined
            /// </summary>
            [EnumMember(Value = "ImportFailedCentralizedDataReferenceNotDefined")]
            ImportFailedCentralizedDataReferenceNotDefined = 127,

            /// <summary>
            /// Enum ImportFailedMissingExtPropertyPortalItemId for value: ImportFailedMissingExtPropertyPortalItemId
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingExtPropertyPortalItemId")]
            ImportFailedMissingExtPropertyPortalItemId = 128,

            /// <summary>
            /// Enum ImportFailedMissingExtPropertyPortalUrl for value: ImportFailedMissingExtPropertyPortalUrl
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingExtPropertyPortalUrl")]
            ImportFailedMissingExtPropertyPortalUrl = 129,

            /// <summary>
            /// Enum ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch for value: ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch")]
            ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch = 130,

            /// <summary>
            /// Enum ImportFailedJobTemplateExtPropertyTableInvalid for value: ImportFailedJobTemplateExtPropertyTableInvalid
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateExtPropertyTableInvalid")]
            ImportFailedJobTemplateExtPropertyTableInvalid = 131,

            /// <summary>
            /// Enum ImportFailedJobTemplateAutomationFieldInvalid for value: ImportFailedJobTemplateAutomationFieldInvalid
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateAutomationFieldInvalid")]
            ImportFailedJobTemplateAutomationFieldInvalid = 132,

            /// <summary>
            /// Enum ImportFailedJobTemplatesNotAllImported for value: ImportFailedJobTemplatesNotAllImported
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplatesNotAllImported")]
            ImportFailedJobTemplatesNotAllImported = 133,

            /// <summary>
            /// Enum ImportFailedJobTemplatesNoneImported for value: ImportFailedJobTemplatesNoneImported
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplatesNoneImported")]
            ImportFailedJobTemplatesNoneImported = 134,

            /// <summary>
            /// Enum NoConfigFile for value: NoConfigFile
            /// </summary>
            [EnumMember(Value = "NoConfigFile")]
            NoConfigFile = 135,

            /// <summary>
            /// Enum ConfigNewerSchema for value: ConfigNewerSchema
            /// </summary>
            [EnumMember(Value = "ConfigNewerSchema")]
            ConfigNewerSchema = 136,

            /// <summary>
            /// Enum CorruptConfiguration for value: CorruptConfiguration
            /// </summary>
            [EnumMember(Value = "CorruptConfiguration")]
            CorruptConfiguration = 137,

            /// <summary>
            /// Enum ImportFailedJobsExist for value: ImportFailedJobsExist
            /// </summary>
            [EnumMember(Value = "ImportFailedJobsExist")]
            ImportFailedJobsExist = 138,

            /// <summary>
            /// Enum JobsExistFailed for value: JobsExistFailed
            /// </summary>
            [EnumMember(Value = "JobsExistFailed")]
            JobsExistFailed = 139,

            /// <summary>
            /// Enum JobTemplateAutomationsNotAllImported for value: JobTemplateAutomationsNotAllImported
            /// </summary>
            [EnumMember(Value = "JobTemplateAutomationsNotAllImported")]
            JobTemplateAutomationsNotAllImported = 140,

            /// <summary>
            /// Enum JobTemplateAutomationsNoneImported for value: JobTemplateAutomationsNoneImported
            /// </summary>
            [EnumMember(Value = "JobTemplateAutomationsNoneImported")]
            JobTemplateAutomationsNoneImported = 141,

            /// <summary>
            /// Enum JsonTransformFailed for value: JsonTransformFailed
            /// </summary>
            [EnumMember(Value = "JsonTransformFailed")]
            JsonTransformFailed = 142,

            /// <summary>
            /// Enum ExtractChangesFailed for value: ExtractChangesFailed
            /// </summary>
            [EnumMember(Value = "ExtractChangesFailed")]
            ExtractChangesFailed = 143,

            /// <summary>
            /// Enum ExtractChangesFailedToGetResultUrl for value: ExtractChangesFailedToGetResultUrl
            /// </summary>
            [EnumMember(Value = "ExtractChangesFailedToGetResultUrl")]
            ExtractChangesFailedToGetResultUrl = 144,

            /// <summary>
            /// Enum WebsocketTokenError for value: WebsocketTokenError
            /// </summary>
            [EnumMember(Value = "WebsocketTokenError")]
            WebsocketTokenError = 145,

            /// <summary>
            /// Enum InvalidToken for value: InvalidToken
            /// </summary>
            [EnumMember(Value = "InvalidToken")]
            InvalidToken = 146,

            /// <summary>
            /// Enum FailedToDeleteJobProgress for value: FailedToDeleteJobProgress
            /// </summary>
            [EnumMember(Value = "FailedToDeleteJobProgress")]
            FailedToDeleteJobProgress = 147,

            /// <summary>
            /// Enum FailedToUpdateJobProgress for value: FailedToUpdateJobProgress
            /// </summary>
            [EnumMember(Value = "FailedToUpdateJobProgress")]
            FailedToUpdateJobProgress = 148,

            /// <summary>
            /// Enum FailedToUploadFilePart for value: FailedToUploadFilePart
            /// </summary>
            [EnumMember(Value = "FailedToUploadFilePart")]
            FailedToUploadFilePart = 149,

            /// <summary>
            /// Enum FailedToCommitUpload for value: FailedToCommitUpload
            /// </summary>
            [EnumMember(Value = "FailedToCommitUpload")]
            FailedToCommitUpload = 150,

            /// <summary>
            /// Enum FailedToRegisterUpload for value: FailedToRegisterUpload
            /// </summary>
            [EnumMember(Value = "FailedToRegisterUpload")]
            FailedToRegisterUpload = 151,

            /// <summary>
            /// Enum FailedToUploadItem for value: FailedToUploadItem
            /// </summary>
            [EnumMember(Value = "FailedToUploadItem")]
            FailedToUploadItem = 152,

            /// <summary>
            /// Enum FileTooLarge for value: FileTooLarge
            /// </summary>
            [EnumMember(Value = "FileTooLarge")]
            FileTooLarge = 153,

            /// <summary>
            /// Enum AsyncInvalidStatusUrl for value: AsyncInvalidStatusUrl
            /// </summary>
            [EnumMember(Value = "AsyncInvalidStatusUrl")]
            AsyncInvalidStatusUrl = 154,

            /// <summary>
            /// Enum AsyncStatusTimeout for value: AsyncStatusTimeout
            /// </summary>
            [EnumMember(Value = "AsyncStatusTimeout")]
            AsyncStatusTimeout = 155,

            /// <summary>
            /// Enum CurveGeometryNotSupported for value: CurveGeometryNotSupported
            /// </summary>
            [EnumMember(Value = "CurveGeometryNotSupported")]
            CurveGeometryNotSupported = 156,

            /// <summary>
            /// Enum GeometryCannotBeParsedToType for value: GeometryCannotBeParsedToType
            /// </summary>
            [EnumMember(Value = "GeometryCannotBeParsedToType")]
            GeometryCannotBeParsedToType = 157,

            /// <summary>
            /// Enum GeometryCannotBeParsed for value: GeometryCannotBeParsed
            /// </summary>
            [EnumMember(Value = "GeometryCannotBeParsed")]
            GeometryCannotBeParsed = 158,

            /// <summary>
            /// Enum ActivityRequiresAdvancedLicenseRole for value: ActivityRequiresAdvancedLicenseRole
            /// </summary>
            [EnumMember(Value = "ActivityRequiresAdvancedLicenseRole")]
            ActivityRequiresAdvancedLicenseRole = 159,

            /// <summary>
            /// Enum ActivityInvalidMultipleJobs for value: ActivityInvalidMultipleJobs
            /// </summary>
            [EnumMember(Value = "ActivityInvalidMultipleJobs")]
            ActivityInvalidMultipleJobs = 160,

            /// <summary>
            /// Enum ActionTypeNotSupportedWithActivity for value: ActionTypeNotSupportedWithActivity
            /// </summary>
            [EnumMember(Value = "ActionTypeNotSupportedWithActivity")]
            ActionTypeNotSupportedWithActivity = 161,

            /// <summary>
            /// Enum ItemCreationStatusDoesNotExist for value: ItemCreationStatusDoesNotExist
            /// </summary>
            [EnumMember(Value = "ItemCreationStatusDoesNotExist")]
            ItemCreationStatusDoesNotExist = 162,

            /// <summary>
            /// Enum ItemCreationInsufficientPrivileges for value: ItemCreationInsufficientPrivileges
            /// </summary>
            [EnumMember(Value = "ItemCreationInsufficientPrivileges")]
            ItemCreationInsufficientPrivileges = 163,

            /// <summary>
            /// Enum ItemCreationOnlineOrgRestrictedState for value: ItemCreationOnlineOrgRestrictedState
            /// </summary>
            [EnumMember(Value = "ItemCreationOnlineOrgRestrictedState")]
            ItemCreationOnlineOrgRestrictedState = 164,

            /// <summary>
            /// Enum ItemCreationFailed for value: ItemCreationFailed
            /// </summary>
            [EnumMember(Value = "ItemCreationFailed")]
            ItemCreationFailed = 165,

            /// <summary>
            /// Enum ItemCreationFailedInvalidItem for value: ItemCreationFailedInvalidItem
            /// </summary>
            [EnumMember(Value = "ItemCreationFailedInvalidItem")]
            ItemCreationFailedInvalidItem = 166,

            /// <summary>
            /// Enum ItemCreationInProgress for value: ItemCreationInProgress
            /// </summary>
            [EnumMember(Value = "ItemCreationInProgress")]
            ItemCreationInProgress = 167,

            /// <summary>
            /// Enum UnableToTransformViewJson for value: UnableToTransformViewJson
            /// </summary>
            [EnumMember(Value = "UnableToTransformViewJson")]
            UnableToTransformViewJson = 168,

            /// <summary>
            /// Enum EmailSecretKeyNotFound for value: EmailSecretKeyNotFound
            /// </summary>
            [EnumMember(Value = "EmailSecretKeyNotFound")]
            EmailSecretKeyNotFound = 169,

            /// <summary>
            /// Enum EmailRecipientsNotDefined for value: EmailRecipientsNotDefined
            /// </summary>
            [EnumMember(Value = "EmailRecipientsNotDefined")]
            EmailRecipientsNotDefined = 170,

            /// <summary>
            /// Enum EmailSubjectInvalid for value: EmailSubjectInvalid
            /// </summary>
            [EnumMember(Value = "EmailSubjectInvalid")]
            EmailSubjectInvalid = 171,

            /// <summary>
            /// Enum EmailBodyInvalid for value: EmailBodyInvalid
            /// </summary>
            [EnumMember(Value = "EmailBodyInvalid")]
            EmailBodyInvalid = 172,

            /// <summary>
            /// Enum EmailConfigurationInvalidForCustomSmtpProvider for value: EmailConfigurationInvalidForCustomSmtpProvider
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForCustomSmtpProvider")]
            EmailConfigurationInvalidForCustomSmtpProvider = 173,

            /// <summary>
            /// Enum EmailConfigurationInvalidForEnterprise for value: EmailConfigurationInvalidForEnterprise
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForEnterprise")]
            EmailConfigurationInvalidForEnterprise = 174,

            /// <summary>
            /// Enum EmailConfigurationInvalidForOnline for value: EmailConfigurationInvalidForOnline
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForOnline")]
            EmailConfigurationInvalidForOnline = 175,

            /// <summary>
            /// Enum EmailSendNotificationFailed for value: EmailSendNotificationFailed
            /// </summary>
            [EnumMember(Value = "EmailSendNotificationFailed")]
            EmailSendNotificationFailed = 176,

            /// <summary>
            /// Enum SmtpServerInvalid for value: SmtpServerInvalid
            /// </summary>
            [EnumMember(Value = "SmtpServerInvalid")]
            SmtpServerInvalid = 177,

            /// <summary>
            /// Enum SmtpPortInvalid for value: SmtpPortInvalid
            /// </summary>
            [EnumMember(Value = "SmtpPortInvalid")]
            SmtpPortInvalid = 178,

            /// <summary>
            /// Enum SmtpDefaultSenderEmailInvalid for value: SmtpDefaultSenderEmailInvalid
            /// </summary>
            [EnumMember(Value = "SmtpDefaultSenderEmailInvalid")]
            SmtpDefaultSenderEmailInvalid = 179,

            /// <summary>
            /// Enum WebRequestFailed for value: WebRequestFailed
            /// </summary>
            [EnumMember(Value = "WebRequestFailed")]
            WebRequestFailed = 180,

            /// <summary>
            /// Enum WebRequestBodyTooLong for value: WebRequestBodyTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestBodyTooLong")]
            WebRequestBodyTooLong = 181,

            /// <summary>
            /// Enum WebRequestFailedToSaveAttachmentTooLong for value: WebRequestFailedToSaveAttachmentTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestFailedToSaveAttachmentTooLong")]
            WebRequestFailedToSaveAttachmentTooLong = 182,

            /// <summary>
            /// Enum WebRequestFailedToParseOutputsResponseTooLong for value: WebRequestFailedToParseOutputsResponseTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestFailedToParseOutputsResponseTooLong")]
            WebRequestFailedToParseOutputsResponseTooLong = 183,

            /// <summary>
            /// Enum WebRequestUrlValidationEmptyUrl for value: WebRequestUrlValidationEmptyUrl
            /// </summary>
            [EnumMember(Value = "WebRequestUrlValidationEmptyUrl")]
            WebRequestUrlValidationEmptyUrl = 184,

            /// <summary>
            /// Enum WebRequestUrlValidationNotAllowed for value: WebRequestUrlValidationNotAllowed
            /// </summary>
            [EnumMember(Value = "WebRequestUrlValidationNotAllowed")]
            WebRequestUrlValidationNotAllowed = 185,

            /// <summary>
            /// Enum SchemaUpgradeRequired for value: SchemaUpgradeRequired
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeRequired")]
            SchemaUpgradeRequired = 186,

            /// <summary>
            /// Enum SchemaUpgradeRequiredToUseFeature for value: SchemaUpgradeRequiredToUseFeature
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeRequiredToUseFeature")]
            SchemaUpgradeRequiredToUseFeature = 187,

            /// <summary>
            /// Enum SchemaUpgradeNotSupported for value: SchemaUpgradeNotSupported
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeNotSupported")]
            SchemaUpgradeNotSupported = 188,

            /// <summary>
            /// Enum InvalidTimestampFormat for value: InvalidTimestampFormat
            /// </summary>
            [EnumMember(Value = "InvalidTimestampFormat")]
            InvalidTimestampFormat = 189,

            /// <summary>
            /// Enum CleanupLogsFailed for value: CleanupLogsFailed
            /// </summary>
            [EnumMember(Value = "CleanupLogsFailed")]
            CleanupLogsFailed = 190,

            /// <summary>
            /// Enum ItemNotFound for value: ItemNotFound
            /// </summary>
            [EnumMember(Value = "ItemNotFound")]
            ItemNotFound = 191,

            /// <summary>
            /// Enum JobArchived for value: JobArchived
            /// </summary>
            [EnumMember(Value = "JobArchived")]
            JobArchived = 192,

            /// <summary>
            /// Enum ArchiveFailedToParse for value: ArchiveFailedToParse
            /// </summary>
            [EnumMember(Value = "ArchiveFailedToParse")]
            ArchiveFailedToParse = 193,

            /// <summary>
            /// Enum ArchiveFailed for value: ArchiveFailed
            /// </summary>
            [EnumMember(Value = "ArchiveFailed")]
            ArchiveFailed = 194,

            /// <summary>
            /// Enum WebhooksUnsecureSettingDisabled for value: WebhooksUnsecureSettingDisabled
            /// </summary>
            [EnumMember(Value = "WebhooksUnsecureSettingDisabled")]
            WebhooksUnsecureSettingDisabled = 195,

            /// <summary>
            /// Enum WebhooksMissingSignatureFormat for value: WebhooksMissingSignatureFormat
            /// </summary>
            [EnumMember(Value = "WebhooksMissingSignatureFormat")]
            WebhooksMissingSignatureFormat = 196,

            /// <summary>
            /// Enum WebhooksMissingHeaderSecurityType for value: WebhooksMissingHeaderSecurityType
            /// </summary>
            [EnumMember(Value = "WebhooksMissingHeaderSecurityType")]
            WebhooksMissingHeaderSecurityType = 197,

            /// <summary>
            /// Enum SchemaUpgradeFailed for value: SchemaUpgradeFailed
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeFailed")]
            SchemaUpgradeFailed = 198,

            /// <summary>
            /// Enum UnableToCreateRelationship for value: UnableToCreateRelationship
            /// </summary>
            [EnumMember(Value = "UnableToCreateRelationship")]
            UnableToCreateRelationship = 199,

            /// <summary>
            /// Enum PortalTaskLimitExceeded for value: PortalTaskLimitExceeded
            /// </summary>
            [EnumMember(Value = "PortalTaskLimitExceeded")]
            PortalTaskLimitExceeded = 200,

            /// <summary>
            /// Enum PortalUnableToRetrieveWorkflowUrl for value: PortalUnableToRetrieveWorkflowUrl
            /// </summary>
            [EnumMember(Value = "PortalUnableToRetrieveWorkflowUrl")]
            PortalUnableToRetrieveWorkflowUrl = 201,

            /// <summary>
            /// Enum PortalUnableToRetrieveItem for value: PortalUnableToRetrieveItem
            /// </summary>
            [EnumMember(Value = "PortalUnableToRetrieveItem")]
            PortalUnableToRetrieveItem = 202,

            /// <summary>
            /// Enum UpgradeErrorAllClosed for value: UpgradeErrorAllClosed
            /// </summary>
            [EnumMember(Value = "UpgradeErrorAllClosed")]
            UpgradeErrorAllClosed = 203,

            /// <summary>
            /// Enum UpgradeErrorMissingDiagram for value: UpgradeErrorMissingDiagram
            /// </summary>
            [EnumMember(Value = "UpgradeErrorMissingDiagram")]
            UpgradeErrorMissingDiagram = 204,

            /// <summary>
            /// Enum UpgradeErrorRunning for value: UpgradeErrorRunning
            /// </summary>
            [EnumMember(Value = "UpgradeErrorRunning")]
            UpgradeErrorRunning = 205,

            /// <summary>
            /// Enum UpgradeErrorRunningClosedMissing for value: UpgradeErrorRunningClosedMissing
            /// </summary>
            [EnumMember(Value = "UpgradeErrorRunningClosedMissing")]
            UpgradeErrorRunningClosedMissing = 206,

            /// <summary>
            /// Enum UpgradeErrorMultiple for value: UpgradeErrorMultiple
            /// </summary>
            [EnumMember(Value = "UpgradeErrorMultiple")]
            UpgradeErrorMultiple = 207,

            /// <summary>
            /// Enum UpgradeErrorUpdateFailed for value: UpgradeErrorUpdateFailed
            /// </summary>
            [EnumMember(Value = "UpgradeErrorUpdateFailed")]
            UpgradeErrorUpdateFailed = 208,

            /// <summary>
            /// Enum DeleteErrorRunning for value: DeleteErrorRunning
            /// </summary>
            [EnumMember(Value = "DeleteErrorRunning")]
            DeleteErrorRunning = 209,

            /// <summary>
            /// Enum DeleteError for value: DeleteError
            /// </summary>
            [EnumMember(Value = "DeleteError")]
            DeleteError = 210,

            /// <summary>
            /// Enum CloseErrorRunning for value: CloseErrorRunning
            /// </summary>
            [EnumMember(Value = "CloseErrorRunning")]
            CloseErrorRunning = 211,

            /// <summary>
            /// Enum ReopenError for value: ReopenError
            /// </summary>
            [EnumMember(Value = "ReopenError")]
            ReopenError = 212,

            /// <summary>
            /// Enum ReopenErrorNoStep for value: ReopenErrorNoStep
            /// </summary>
            [EnumMember(Value = "ReopenErrorNoStep")]
            ReopenErrorNoStep = 213,

            /// <summary>
            /// Enum ReopenErrorUpdateFailed for value: ReopenErrorUpdateFailed
            /// </summary>
            [EnumMember(Value = "ReopenErrorUpdateFailed")]
            ReopenErrorUpdateFailed = 214,

            /// <summary>
            /// Enum CloseErrorNoJobsClosed for value: CloseErrorNoJobsClosed
            /// </summary>
            [EnumMember(Value = "CloseErrorNoJobsClosed")]
            CloseErrorNoJobsClosed = 215,

            /// <summary>
            /// Enum CallFailedWithError for value: CallFailedWithError
            /// </summary>
            [EnumMember(Value = "CallFailedWithError")]
            CallFailedWithError = 216,

            /// <summary>
            /// Enum CallFailedWithMultipleErrors for value: CallFailedWithMultipleErrors
            /// </summary>
            [EnumMember(Value = "CallFailedWithMultipleErrors")]
            CallFailedWithMultipleErrors = 217,

            /// <summary>
            /// Enum CallFailedWithSuccessFalse for value: CallFailedWithSuccessFalse
            /// </summary>
            [EnumMember(Value = "CallFailedWithSuccessFalse")]
            CallFailedWithSuccessFalse = 218,

            /// <summary>
            /// Enum FeatureServiceCallFailedWithError for value: FeatureServiceCallFailedWithError
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithError")]
            FeatureServiceCallFailedWithError = 219,

            /// <summary>
            /// Enum FeatureServiceCallFailedWithMultipleErrors for value: FeatureServiceCallFailedWithMultipleErrors
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithMultipleErrors")]
            FeatureServiceCallFailedWithMultipleErrors = 220,

            /// <summary>
            /// Enum FeatureServiceCallFailedWithSuccessFalse for value: FeatureServiceCallFailedWithSuccessFalse
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithSuccessFalse")]
            FeatureServiceCallFailedWithSuccessFalse = 221,

            /// <summary>
            /// Enum ResponseUnableToReadJson for value: ResponseUnableToReadJson
            /// </summary>
            [EnumMember(Value = "ResponseUnableToReadJson")]
            ResponseUnableToReadJson = 222,

            /// <summary>
            /// Enum ResponseFailed for value: ResponseFailed
            /// </summary>
            [EnumMember(Value = "ResponseFailed")]
            ResponseFailed = 223,

            /// <summary>
            /// Enum UnableToReadViewJson for value: UnableToReadViewJson
            /// </summary>
            [EnumMember(Value = "UnableToReadViewJson")]
            UnableToReadViewJson = 224,

            /// <summary>
            /// Enum UnableToOpenViewLayerDefinition for value: UnableToOpenViewLayerDefinition
            /// </summary>
            [EnumMember(Value = "UnableToOpenViewLayerDefinition")]
            UnableToOpenViewLayerDefinition = 225,

            /// <summary>
            /// Enum UnableToCreateViewsInService for value: UnableToCreateViewsInService
            /// </summary>
            [EnumMember(Value = "UnableToCreateViewsInService")]
            UnableToCreateViewsInService = 226,

            /// <summary>
            /// Enum UnableToAddLocationLayersToView for value: UnableToAddLocationLayersToView
            /// </summary>
            [EnumMember(Value = "UnableToAddLocationLayersToView")]
            UnableToAddLocationLayersToView = 227,

            /// <summary>
            /// Enum NotAllViewsAdded for value: NotAllViewsAdded
            /// </summary>
            [EnumMember(Value = "NotAllViewsAdded")]
            NotAllViewsAdded = 228,

            /// <summary>
            /// Enum UnableToRecreateViews for value: UnableToRecreateViews
            /// </summary>
            [EnumMember(Value = "UnableToRecreateViews")]
            UnableToRecreateViews = 229,

            /// <summary>
            /// Enum UnableToRecreateLocationView for value: UnableToRecreateLocationView
            /// </summary>
            [EnumMember(Value = "UnableToRecreateLocationView")]
            UnableToRecreateLocationView = 230,

            /// <summary>
            /// Enum UnableToRecreateExtPropSearchView for value: UnableToRecreateExtPropSearchView
            /// </summary>
            [EnumMember(Value = "UnableToRecreateExtPropSearchView")]
            UnableToRecreateExtPropSearchView = 231,

            /// <summary>
            /// Enum UnableToRemoveLocationLayersFromView for value: UnableToRemoveLocationLayersFromView
            /// </summary>
            [EnumMember(Value = "UnableToRemoveLocationLayersFromView")]
            UnableToRemoveLocationLayersFromView = 232,

            /// <summary>
            /// Enum UnableToRemoveViews for value: UnableToRemoveViews
            /// </summary>
            [EnumMember(Value = "UnableToRemoveViews")]
            UnableToRemoveViews = 233,

            /// <summary>
            /// Enum UnableToRemoveAllViews for value: UnableToRemoveAllViews
            /// </summary>
            [EnumMember(Value = "UnableToRemoveAllViews")]
            UnableToRemoveAllViews = 234,

            /// <summary>
            /// Enum UnableToRemoveExtPropSearchView for value: UnableToRemoveExtPropSearchView
            /// </summary>
            [EnumMember(Value = "UnableToRemoveExtPropSearchView")]
            UnableToRemoveExtPropSearchView = 235,

            /// <summary>
            /// Enum UnableToRetrieveCurrentUserInfo for value: UnableToRetrieveCurrentUserInfo
            /// </summary>
            [EnumMember(Value = "UnableToRetrieveCurrentUserInfo")]
            UnableToRetrieveCurrentUserInfo = 236,

            /// <summary>
            /// Enum UnableToGetLatestJobProgress for value: UnableToGetLatestJobProgress
            /// </summary>
            [EnumMember(Value = "UnableToGetLatestJobProgress")]
            UnableToGetLatestJobProgress = 237,

            /// <summary>
            /// Enum UnableToGetHoldFromJobProgress for value: UnableToGetHoldFromJobProgress
            /// </summary>
            [EnumMember(Value = "UnableToGetHoldFromJobProgress")]
            UnableToGetHoldFromJobProgress = 238,

            /// <summary>
            /// Enum InvalidDatastoreResponseFromFeatureLayer for value: InvalidDatastoreResponseFromFeatureLayer
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseFromFeatureLayer")]
            InvalidDatastoreResponseFromFeatureLayer = 239,

            /// <summary>
            /// Enum InvalidDatastoreResponseMissingField for value: InvalidDatastoreResponseMissingField
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseMissingField")]
            InvalidDatastoreResponseMissingField = 240,

            /// <summary>
            /// Enum InvalidDatastoreResponse for value: InvalidDatastoreResponse
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponse")]
            InvalidDatastoreResponse = 241,

            /// <summary>
            /// Enum InvalidDatastoreResponseCount for value: InvalidDatastoreResponseCount
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseCount")]
            InvalidDatastoreResponseCount = 242,

            /// <summary>
            /// Enum InvalidDatastoreResponseFromAddFeatures for value: InvalidDatastoreResponseFromAddFeatures
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseFromAddFeatures")]
            InvalidDatastoreResponseFromAddFeatures = 243,

            /// <summary>
            /// Enum UnableToApplyEdits for value: UnableToApplyEdits
            /// </summary>
            [EnumMember(Value = "UnableToApplyEdits")]
            UnableToApplyEdits = 244,

            /// <summary>
            /// Enum UnableToModifyEditorTracking for value: UnableToModifyEditorTracking
            /// </summary>
            [EnumMember(Value = "UnableToModifyEditorTracking")]
            UnableToModifyEditorTracking = 245,

            /// <summary>
            /// Enum UnableToModifyOwnershipAccessControl for value: UnableToModifyOwnershipAccessControl
            /// </summary>
            [EnumMember(Value = "UnableToModifyOwnershipAccessControl")]
            UnableToModifyOwnershipAccessControl = 246,

            /// <summary>
            /// Enum UnableToDisableEditing for value: UnableToDisableEditing
            /// </summary>
            [EnumMember(Value = "UnableToDisableEditing")]
            UnableToDisableEditing = 247,

            /// <summary>
            /// Enum UnableToUpdateSourceSchemaChangesAllowed for value: UnableToUpdateSourceSchemaChangesAllowed
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSourceSchemaChangesAllowed")]
            UnableToUpdateSourceSchemaChangesAllowed = 248,

            /// <summary>
            /// Enum UnableToCopyFields for value: UnableToCopyFields
            /// </summary>
            [EnumMember(Value = "UnableToCopyFields")]
            UnableToCopyFields = 249,

            /// <summary>
            /// Enum UnableToUpdateSchemaVersionSetting for value: UnableToUpdateSchemaVersionSetting
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSchemaVersionSetting")]
            UnableToUpdateSchemaVersionSetting = 250,

            /// <summary>
            /// Enum UnableToSaveSearch for value: UnableToSaveSearch
            /// </summary>
            [EnumMember(Value = "UnableToSaveSearch")]
            UnableToSaveSearch = 251,

            /// <summary>
            /// Enum UnableToUpdateSearch for value: UnableToUpdateSearch
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSearch")]
            UnableToUpdateSearch = 252,

            /// <summary>
            /// Enum UnableToSaveTemplate for value: UnableToSaveTemplate
            /// </summary>
            [EnumMember(Value = "UnableToSaveTemplate")]
            UnableToSaveTemplate = 253,

            /// <summary>
            /// Enum UnableToUpdateTemplate for value: UnableToUpdateTemplate
            /// </summary>
            [EnumMember(Value = "UnableToUpdateTemplate")]
            UnableToUpdateTemplate = 254,

            /// <summary>
            /// Enum UnableToAddJobComment for value: UnableToAddJobComment
            /// </summary>
            [EnumMember(Value = "UnableToAddJobComment")]
            UnableToAddJobComment = 255,

            /// <summary>
            /// Enum InvalidFeatureLayer for value: InvalidFeatureLayer
            /// </summary>
            [EnumMember(Value = "InvalidFeatureLayer")]
            InvalidFeatureLayer = 256,

            /// <summary>
            /// Enum FailedToAddNewLayers for value: FailedToAddNewLayers
            /// </summary>
            [EnumMember(Value = "FailedToAddNewLayers")]
            FailedToAddNewLayers = 257,

            /// <summary>
            /// Enum FailedToCreateSchema for value: FailedToCreateSchema
            /// </summary>
            [EnumMember(Value = "FailedToCreateSchema")]
            FailedToCreateSchema = 258,

            /// <summary>
            /// Enum FailedToCreateSchemaViews for value: FailedToCreateSchemaViews
            /// </summary>
            [EnumMember(Value = "FailedToCreateSchemaViews")]
            FailedToCreateSchemaViews = 259,

            /// <summary>
            /// Enum FailedToLoadData for value: FailedToLoadData
            /// </summary>
            [EnumMember(Value = "FailedToLoadData")]
            FailedToLoadData = 260,

            /// <summary>
            /// Enum WorkflowSchemaHasUnexpectedRelatedItems for value: WorkflowSchemaHasUnexpectedRelatedItems
            /// </summary>
            [EnumMember(Value = "WorkflowSchemaHasUnexpectedRelatedItems")]
            WorkflowSchemaHasUnexpectedRelatedItems = 261,

            /// <summary>
            /// Enum UpgradeSchemaPartialSuccess for value: UpgradeSchemaPartialSuccess
            /// </summary>
            [EnumMember(Value = "UpgradeSchemaPartialSuccess")]
            UpgradeSchemaPartialSuccess = 262,

            /// <summary>
            /// Enum MissingRequiredParameter for value: MissingRequiredParameter
            /// </summary>
            [EnumMember(Value = "MissingRequiredParameter")]
            MissingRequiredParameter = 263
        }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name = "name", EmitDefaultValue = true)]
        public NameEnum? Name { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestSuccessResponse" /> class.
        /// </summary>
        /// <param name="success">success (default to false).</param>
        /// <param name="message">message.</param>
        /// <param name="name">name.</param>
        [JsonConstructorAttribute]
        protected EsriWorkflowModelsRestSuccessResponse() { }
        /// <summary>
        /// Deserialization goes through the protected parameterless constructor marked with
        /// JsonConstructorAttribute and then fills each property through its setter. This
        /// constructor is for code that builds replies directly. Its defaults of false, null and
        /// null match what the parameterless path leaves when a key is absent from the JSON. Both
        /// routes therefore give the same object for an empty reply.
        /// </summary>
        public EsriWorkflowModelsRestSuccessResponse(bool success = false, string message = default(string), NameEnum? name = default(NameEnum?))
        {
            // Each value is stored as given, with no checks between them. Success true with a Name
            // code set, or Success false with no Name, are both accepted here and by validation
            // below. Callers that need one to imply the other must check that themselves.
            this.Success = success;
            this.Message = message;
            // A null name means no error code. Callers should test Name.HasValue before reading
            // the code, because reading Name.Value on a null Name throws.
            this.Name = name;
        }

        /// <summary>
        /// Gets or Sets Success
        /// </summary>
        [DataMember(Name = "success", EmitDefaultValue = true)]
        public bool Success { get; set; }

        /// <summary>
        /// Gets or Sets Message
        /// </summary>
        [DataMember(Name = "message", EmitDefaultValue = true)]
        public string Message { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This is a readable dump for logs and debugging, not a format to parse; use ToJson
            // for that. Lines end with a bare newline character whatever the platform. The bool is
            // written as "True" or "False". A null Message or Name writes nothing after its label,
            // so "  Message: " with nothing after it means null. An empty string prints the same
            // way.
            StringBuilder sb = new StringBuilder();
            sb.Append("class EsriWorkflowModelsRestSuccessResponse {\n");
            sb.Append("  Success: ").Append(Success).Append("\n");
            sb.Append("  Message: ").Append(Message).Append("\n");
            // The enum prints by its C# identifier, not by its EnumMember Value. Here the two are
            // spelled the same, so the text matches the JSON code. A member whose identifier and
            // Value differ would print differently in the two outputs.
            sb.Append("  Name: ").Append(Name).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The property names come from the DataMember attributes, so keys are "success",
            // "message" and "name". The enum goes out as its EnumMember string through the
            // converter on the enum type. EmitDefaultValue is true on all three members, so false
            // and null values are still written. A fresh default reply gives {"success": false,
            // "message": null, "name": null}, spread over indented lines. The method is virtual,
            // so a subclass can add its own fields to the output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The cast gives null when input is null or another type, and the typed overload
            // returns false for null. A subclass instance still passes the cast. It is compared on
            // these three fields alone, since only they are read.
            return this.Equals(input as EsriWorkflowModelsRestSuccessResponse);
        }

        /// <summary>
        /// Returns true if EsriWorkflowModelsRestSuccessResponse instances are equal
        /// </summary>
        /// <param name="input">Instance of EsriWorkflowModelsRestSuccessResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EsriWorkflowModelsRestSuccessResponse input)
        {
            // A null argument is never equal. This is checked first because every later line reads
            // members of input.
            if (input == null)
                return false;

            // All three fields must match. The first test on each field covers the case where both
            // sides are null. Message uses string.Equals, which is an ordinal, case-sensitive
            // match: "Failed" and "failed" differ, and null never equals "". Name is a Nullable
            // struct, so calling Equals on a null Name does not throw. It returns true only when
            // input.Name is also null. Any field added to the class must be added here and in
            // GetHashCode together. Otherwise equal objects could hash differently.
            return 
                (
                    this.Success == input.Success ||
                    this.Success.Equals(input.Success)
                ) && 
                (
                    this.Message == input.Message ||
                    (this.Message != null &&
                    this.Message.Equals(input.Message))
                ) && 
                (
                    this.Name == input.Name ||
                    (this.Name.Equals(input.Name))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // An overflowing multiply would throw OverflowException if checked arithmetic were on
            // for the build. The hash only needs to be the same for equal objects, not to keep its
            // exact size.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41 and multiplies by 59 before each field is added, so the
                // order of fields changes the result. Take Success false, Message null and Name
                // null. That gives 41 * 59 + 0 = 2419. With Success true instead, it is 2420.
                int hashCode = 41;
                // bool hashes to 1 for true and 0 for false, so Success changes the sum by at most
                // one.
                hashCode = (hashCode * 59) + this.Success.GetHashCode();
                // A null Message adds no term, but an empty string does. This keeps null and ""
                // apart, as Equals does. String hashes in .NET are randomized per process, so with
                // a Message set the result differs between runs. It must not be stored or sent as
                // an identity.
                if (this.Message != null)
                    hashCode = (hashCode * 59) + this.Message.GetHashCode();
                // A Nullable compared with null tests HasValue. An enum hashes to its underlying
                // integer. Take Success false, Message null and Name JobIdNotFound (74). That
                // gives 2419 * 59 + 74 = 142795.
                if (this.Name != null)
                    hashCode = (hashCode * 59) + this.Name.GetHashCode();
                // Every property has a public setter, so the hash changes whenever any field
                // changes. An instance used as a dictionary key or set member must not be changed
                // while it is stored. Otherwise lookups miss it.
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No property carries a constraint, so every instance passes. This includes Success
            // true alongside a Name code, a null Message and a null Name.
            yield break;
        }
    }
}
