using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EnumMemberAttribute = System.Runtime.Serialization.EnumMemberAttribute;
using DataMemberAttribute = System.Runtime.Serialization.DataMemberAttribute;
using DataContractAttribute = System.Runtime.Serialization.DataContractAttribute;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model {
    /// <summary>
    /// EsriWorkflowExceptionsErrorDTO
    /// </summary>
    [ExcludeFromCodeCoverage]
    [DataContract]
    internal class EsriWorkflowExceptionsErrorDTO :  IEquatable<EsriWorkflowExceptionsErrorDTO>, IValidatableObject
    {
        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        internal enum NameEnum
        {
            /// <summary>
            /// Enum UnableToDetermineHostingServerEnum for UnableToDetermineHostingServer
            /// </summary>
            [EnumMember(Value = "UnableToDetermineHostingServer")]
            UnableToDetermineHostingServer = 1,
            
            /// <summary>
            /// Enum InvalidHostingServerArgumentsEnum for InvalidHostingServerArguments
            /// </summary>
            [EnumMember(Value = "InvalidHostingServerArguments")]
            InvalidHostingServerArguments = 2,
            
            /// <summary>
            /// Enum UnableToGetHostingServerFromPortalEnum for UnableToGetHostingServerFromPortal
            /// </summary>
            [EnumMember(Value = "UnableToGetHostingServerFromPortal")]
            UnableToGetHostingServerFromPortal = 3,
            
            /// <summary>
            /// Enum InvalidConfigurationEnum for InvalidConfiguration
            /// </summary>
            [EnumMember(Value = "InvalidConfiguration")]
            InvalidConfiguration = 4,
            
            /// <summary>
            /// Enum UnableToConnectDirectlyToDatastoreEnum for UnableToConnectDirectlyToDatastore
            /// </summary>
            [EnumMember(Value = "UnableToConnectDirectlyToDatastore")]
            UnableToConnectDirectlyToDatastore = 5,
            
            /// <summary>
            /// Enum UnableToGetDatastoreConnectionEnum for UnableToGetDatastoreConnection
            /// </summary>
            [EnumMember(Value = "UnableToGetDatastoreConnection")]
            UnableToGetDatastoreConnection = 6,
            
            /// <summary>
            /// Enum SourceSchemaChangesNotAllowedEnum for SourceSchemaChangesNotAllowed
            /// </summary>
            [EnumMember(Value = "SourceSchemaChangesNotAllowed")]
            SourceSchemaChangesNotAllowed = 7,
            
            /// <summary>
            /// Enum InvalidPortalItemUrlEnum for InvalidPortalItemUrl
            /// </summary>
            [EnumMember(Value = "InvalidPortalItemUrl")]
            InvalidPortalItemUrl = 8,
            
            /// <summary>
            /// Enum InvalidFirstStepEnum for InvalidFirstStep
            /// </summary>
            [EnumMember(Value = "InvalidFirstStep")]
            InvalidFirstStep = 9,
            
            /// <summary>
            /// Enum InvalidUserTypeEnum for InvalidUserType
            /// </summary>
            [EnumMember(Value = "InvalidUserType")]
            InvalidUserType = 10,
            
            /// <summary>
            /// Enum InvalidDiagramNameDuplicateEnum for InvalidDiagramNameDuplicate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramNameDuplicate")]
            InvalidDiagramNameDuplicate = 11,
            
            /// <summary>
            /// Enum InvalidDiagramNameDuplicateUpdateEnum for InvalidDiagramNameDuplicateUpdate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramNameDuplicateUpdate")]
            InvalidDiagramNameDuplicateUpdate = 12,
            
            /// <summary>
            /// Enum InvalidDiagramIdDuplicateEnum for InvalidDiagramIdDuplicate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramIdDuplicate")]
            InvalidDiagramIdDuplicate = 13,
            
            /// <summary>
            /// Enum InvalidDiagramNameEnum for InvalidDiagramName
            /// </summary>
            [EnumMember(Value = "InvalidDiagramName")]
            InvalidDiagramName = 14,
            
            /// <summary>
            /// Enum InvalidDiagramIdEnum for InvalidDiagramId
            /// </summary>
            [EnumMember(Value = "InvalidDiagramId")]
            InvalidDiagramId = 15,
            
            /// <summary>
            /// Enum InvalidDiagramUnexpectedDecentralizedDataSourcesEnum for InvalidDiagramUnexpectedDecentralizedDataSources
            /// </summary>
            [EnumMember(Value = "InvalidDiagramUnexpectedDecentralizedDataSources")]
            InvalidDiagramUnexpectedDecentralizedDataSources = 16,
            
            /// <summary>
            /// Enum InvalidDiagramUnexpectedCentralizedDataReferencesEnum for InvalidDiagramUnexpectedCentralizedDataReferences
            /// </summary>
            [EnumMember(Value = "InvalidDiagramUnexpectedCentralizedDataReferences")]
            InvalidDiagramUnexpectedCentralizedDataReferences = 17,
            
            /// <summary>
            /// Enum InvalidDiagramDuplicateDecentralizedDataSourceEnum for InvalidDiagramDuplicateDecentralizedDataSource
            /// </summary>
            [EnumMember(Value = "InvalidDiagramDuplicateDecentralizedDataSource")]
            InvalidDiagramDuplicateDecentralizedDataSource = 18,
            
            /// <summary>
            /// Enum InvalidDiagramDuplicateCentralizedDataReferenceEnum for InvalidDiagramDuplicateCentralizedDataReference
            /// </summary>
            [EnumMember(Value = "InvalidDiagramDuplicateCentralizedDataReference")]
            InvalidDiagramDuplicateCentralizedDataReference = 19,
            
            /// <summary>
            /// Enum InvalidDataSourceConfigurationEnum for InvalidDataSourceConfiguration
            /// </summary>
            [EnumMember(Value = "InvalidDataSourceConfiguration")]
            InvalidDataSourceConfiguration = 20,
            
            /// <summary>
            /// Enum InvalidDiagramInvalidGpServiceDataReferenceEnum for InvalidDiagramInvalidGpServiceDataReference
            /// </summary>
            [EnumMember(Value = "InvalidDiagramInvalidGpServiceDataReference")]
            InvalidDiagramInvalidGpServiceDataReference = 21,
            
            /// <summary>
            /// Enum InvalidJobTemplateNameEnum for InvalidJobTemplateName
            /// </summary>
            [EnumMember(Value = "InvalidJobTemplateName")]
            InvalidJobTemplateName = 22,
            
            /// <summary>
            /// Enum JobTemplateNotFoundEnum for JobTemplateNotFound
            /// </summary>
            [EnumMember(Value = "JobTemplateNotFound")]
            JobTemplateNotFound = 23,
            
            /// <summary>
            /// Enum JobTemplateInsufficientPrivilegesExtPropertiesEnum for JobTemplateInsufficientPrivilegesExtProperties
            /// </summary>
            [EnumMember(Value = "JobTemplateInsufficientPrivilegesExtProperties")]
            JobTemplateInsufficientPrivilegesExtProperties = 24,
            
            /// <summary>
            /// Enum JobTemplateNotCreatedEnum for JobTemplateNotCreated
            /// </summary>
            [EnumMember(Value = "JobTemplateNotCreated")]
            JobTemplateNotCreated = 25,
            
            /// <summary>
            /// Enum JobTemplateNameNotUniqueEnum for JobTemplateNameNotUnique
            /// </summary>
            [EnumMember(Value = "JobTemplateNameNotUnique")]
            JobTemplateNameNotUnique = 26,
            
            /// <summary>
            /// Enum JobTemplateDuplicateIdEnum for JobTemplateDuplicateId
            /// </summary>
            [EnumMember(Value = "JobTemplateDuplicateId")]
            JobTemplateDuplicateId = 27,
            
            /// <summary>
            /// Enum JobTemplateExtPropertiesNotAllUpdatedEnum for JobTemplateExtPropertiesNotAllUpdated
            /// </summary>
            [EnumMember(Value = "JobTemplateExtPropertiesNotAllUpdated")]
            JobTemplateExtPropertiesNotAllUpdated = 28,
            
            /// <summary>
            /// Enum JobTemplateNotDeletedEnum for JobTemplateNotDeleted
            /// </summary>
            [EnumMember(Value = "JobTemplateNotDeleted")]
            JobTemplateNotDeleted = 29,
            
            /// <summary>
            /// Enum JobTemplatesNotDeletedEnum for JobTemplatesNotDeleted
            /// </summary>
            [EnumMember(Value = "JobTemplatesNotDeleted")]
            JobTemplatesNotDeleted = 30,
            
            /// <summary>
            /// Enum JobTemplateNotDeletedUsedInJobsEnum for JobTemplateNotDeletedUsedInJobs
            /// </summary>
            [EnumMember(Value = "JobTemplateNotDeletedUsedInJobs")]
            JobTemplateNotDeletedUsedInJobs = 31,
            
            /// <summary>
            /// Enum JobNotCreatedInvalidTemplateStateEnum for JobNotCreatedInvalidTemplateState
            /// </summary>
            [EnumMember(Value = "JobNotCreatedInvalidTemplateState")]
            JobNotCreatedInvalidTemplateState = 32,
            
            /// <summary>
            /// Enum JobTemplateInvalidFinalJobStatusEnum for JobTemplateInvalidFinalJobStatus
            /// </summary>
            [EnumMember(Value = "JobTemplateInvalidFinalJobStatus")]
            JobTemplateInvalidFinalJobStatus = 33,
            
            /// <summary>
            /// Enum JobTemplateInvalidInitialJobStatusEnum for JobTemplateInvalidInitialJobStatus
            /// </summary>
            [EnumMember(Value = "JobTemplateInvalidInitialJobStatus")]
            JobTemplateInvalidInitialJobStatus = 34,
            
            /// <summary>
            /// Enum ExtPropertiesMissingAssociationEnum for ExtPropertiesMissingAssociation
            /// </summary>
            [EnumMember(Value = "ExtPropertiesMissingAssociation")]
            ExtPropertiesMissingAssociation = 35,
            
            /// <summary>
            /// Enum ExtPropertiesDuplicateTableNamesEnum for ExtPropertiesDuplicateTableNames
            /// </summary>
            [EnumMember(Value = "ExtPropertiesDuplicateTableNames")]
            ExtPropertiesDuplicateTableNames = 36,
            
            /// <summary>
            /// Enum ExtPropertiesImportFailedEnum for ExtPropertiesImportFailed
            /// </summary>
            [EnumMember(Value = "ExtPropertiesImportFailed")]
            ExtPropertiesImportFailed = 37,
            
            /// <summary>
            /// Enum ExtPropertyTableMissingPropertiesEnum for ExtPropertyTableMissingProperties
            /// </summary>
            [EnumMember(Value = "ExtPropertyTableMissingProperties")]
            ExtPropertyTableMissingProperties = 38,
            
            /// <summary>
            /// Enum ExtPropertyTablesNotDeletedEnum for ExtPropertyTablesNotDeleted
            /// </summary>
            [EnumMember(Value = "ExtPropertyTablesNotDeleted")]
            ExtPropertyTablesNotDeleted = 39,
            
            /// <summary>
            /// Enum ExtPropertyTableNameNotFoundEnum for ExtPropertyTableNameNotFound
            /// </summary>
            [EnumMember(Value = "ExtPropertyTableNameNotFound")]
            ExtPropertyTableNameNotFound = 40,
            
            /// <summary>
            /// Enum ExtPropertyFeatureServiceIdInvalidEnum for ExtPropertyFeatureServiceIdInvalid
            /// </summary>
            [EnumMember(Value = "ExtPropertyFeatureServiceIdInvalid")]
            ExtPropertyFeatureServiceIdInvalid = 41,
            
            /// <summary>
            /// Enum JobTemplateFailedInvalidExtPropsEnum for JobTemplateFailedInvalidExtProps
            /// </summary>
            [EnumMember(Value = "JobTemplateFailedInvalidExtProps")]
            JobTemplateFailedInvalidExtProps = 42,
            
            /// <summary>
            /// Enum UnableToCreateExtPropTablesEnum for UnableToCreateExtPropTables
            /// </summary>
            [EnumMember(Value = "UnableToCreateExtPropTables")]
            UnableToCreateExtPropTables = 43,
            
            /// <summary>
            /// Enum JobTemplateExtPropsNotUpdatedEnum for JobTemplateExtPropsNotUpdated
            /// </summary>
            [EnumMember(Value = "JobTemplateExtPropsNotUpdated")]
            JobTemplateExtPropsNotUpdated = 44,
            
            /// <summary>
            /// Enum ExtPropsUnableToCreateDuplicateDetectedEnum for ExtPropsUnableToCreateDuplicateDetected
            /// </summary>
            [EnumMember(Value = "ExtPropsUnableToCreateDuplicateDetected")]
            ExtPropsUnableToCreateDuplicateDetected = 45,
            
            /// <summary>
            /// Enum ExtPropsNotUpdatedEnum for ExtPropsNotUpdated
            /// </summary>
            [EnumMember(Value = "ExtPropsNotUpdated")]
            ExtPropsNotUpdated = 46,
            
            /// <summary>
            /// Enum ExtProps1MNotUpdatedEnum for ExtProps1MNotUpdated
            /// </summary>
            [EnumMember(Value = "ExtProps1MNotUpdated")]
            ExtProps1MNotUpdated = 47,
            
            /// <summary>
            /// Enum InvalidDomainNameInvalidEnum for InvalidDomainNameInvalid
            /// </summary>
            [EnumMember(Value = "InvalidDomainNameInvalid")]
            InvalidDomainNameInvalid = 48,
            
            /// <summary>
            /// Enum InvalidDomainDataTypeInvalidEnum for InvalidDomainDataTypeInvalid
            /// </summary>
            [EnumMember(Value = "InvalidDomainDataTypeInvalid")]
            InvalidDomainDataTypeInvalid = 49,
            
            /// <summary>
            /// Enum InvalidDomainFieldLengthRequiredEnum for InvalidDomainFieldLengthRequired
            /// </summary>
            [EnumMember(Value = "InvalidDomainFieldLengthRequired")]
            InvalidDomainFieldLengthRequired = 50,
            
            /// <summary>
            /// Enum InvalidDomainValueLengthEnum for InvalidDomainValueLength
            /// </summary>
            [EnumMember(Value = "InvalidDomainValueLength")]
            InvalidDomainValueLength = 51,
            
            /// <summary>
            /// Enum AutomationUpdatesFailedEnum for AutomationUpdatesFailed
            /// </summary>
            [EnumMember(Value = "AutomationUpdatesFailed")]
            AutomationUpdatesFailed = 52,
            
            /// <summary>
            /// Enum AutomationDetailsNotFoundEnum for AutomationDetailsNotFound
            /// </summary>
            [EnumMember(Value = "AutomationDetailsNotFound")]
            AutomationDetailsNotFound = 53,
            
            /// <summary>
            /// Enum AutomationDetailsEmptyEnum for AutomationDetailsEmpty
            /// </summary>
            [EnumMember(Value = "AutomationDetailsEmpty")]
            AutomationDetailsEmpty = 54,
            
            /// <summary>
            /// Enum AutomationDetailsInvalidJsonEnum for AutomationDetailsInvalidJson
            /// </summary>
            [EnumMember(Value = "AutomationDetailsInvalidJson")]
            AutomationDetailsInvalidJson = 55,
            
            /// <summary>
            /// Enum AutomationTypeNotSupportedEnum for AutomationTypeNotSupported
            /// </summary>
            [EnumMember(Value = "AutomationTypeNotSupported")]
            AutomationTypeNotSupported = 56,
            
            /// <summary>
            /// Enum AutomationScheduleInvalidEnum for AutomationScheduleInvalid
            /// </summary>
            [EnumMember(Value = "AutomationScheduleInvalid")]
            AutomationScheduleInvalid = 57,
            
            /// <summary>
            /// Enum InvalidHoldArgumentsEnum for InvalidHoldArguments
            /// </summary>
            [EnumMember(Value = "InvalidHoldArguments")]
            InvalidHoldArguments = 58,
            
            /// <summary>
            /// Enum AssignmentFailedStepNotUpdatedEnum for AssignmentFailedStepNotUpdated
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepNotUpdated")]
            AssignmentFailedStepNotUpdated = 59,
            
            /// <summary>
            /// Enum AssignmentFailedStepNotCurrentEnum for AssignmentFailedStepNotCurrent
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepNotCurrent")]
            AssignmentFailedStepNotCurrent = 60,
            
            /// <summary>
            /// Enum AssignmentFailedUserNotFoundEnum for AssignmentFailedUserNotFound
            /// </summary>
            [EnumMember(Value = "AssignmentFailedUserNotFound")]
            AssignmentFailedUserNotFound = 61,
            
            /// <summary>
            /// Enum AssignmentFailedGroupNotFoundEnum for AssignmentFailedGroupNotFound
            /// </summary>
            [EnumMember(Value = "AssignmentFailedGroupNotFound")]
            AssignmentFailedGroupNotFound = 62,
            
            /// <summary>
            /// Enum AssignmentFailedInvalidUsernameEnum for AssignmentFailedInvalidUsername
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidUsername")]
            AssignmentFailedInvalidUsername = 63,
            
            /// <summary>
            /// Enum AssignmentFailedInvalidGroupIdEnum for AssignmentFailedInvalidGroupId
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidGroupId")]
            AssignmentFailedInvalidGroupId = 64,
            
            /// <summary>
            /// Enum AssignmentFailedMultipleCurrentStepsEnum for AssignmentFailedMultipleCurrentSteps
            /// </summary>
            [EnumMember(Value = "AssignmentFailedMultipleCurrentSteps")]
            AssignmentFailedMultipleCurrentSteps = 65,
            
            /// <summary>
            /// Enum AssignmentFailedNoCurrentStepEnum for AssignmentFailedNoCurrentStep
            /// </summary>
            [EnumMember(Value = "AssignmentFailedNoCurrentStep")]
            AssignmentFailedNoCurrentStep = 66,
            
            /// <summary>
            /// Enum AssignmentFailedNoAssignPrivilegesEnum for AssignmentFailedNoAssignPrivileges
            /// </summary>
            [EnumMember(Value = "AssignmentFailedNoAssignPrivileges")]
            AssignmentFailedNoAssignPrivileges = 67,
            
            /// <summary>
            /// Enum AssignmentFailedInvalidIndividualJobAssignEnum for AssignmentFailedInvalidIndividualJobAssign
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidIndividualJobAssign")]
            AssignmentFailedInvalidIndividualJobAssign = 68,
            
            /// <summary>
            /// Enum AssignmentFailedInvalidGroupJobAssignEnum for AssignmentFailedInvalidGroupJobAssign
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidGroupJobAssign")]
            AssignmentFailedInvalidGroupJobAssign = 69,
            
            /// <summary>
            /// Enum AssignmentFailedUnknownEnum for AssignmentFailedUnknown
            /// </summary>
            [EnumMember(Value = "AssignmentFailedUnknown")]
            AssignmentFailedUnknown = 70,
            
            /// <summary>
            /// Enum AssignmentFailedJobClosedEnum for AssignmentFailedJobClosed
            /// </summary>
            [EnumMember(Value = "AssignmentFailedJobClosed")]
            AssignmentFailedJobClosed = 71,
            
            /// <summary>
            /// Enum AssignmentFailedStepRunningEnum for AssignmentFailedStepRunning
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepRunning")]
            AssignmentFailedStepRunning = 72,
            
            /// <summary>
            /// Enum AssignmentFailedStepHeldEnum for AssignmentFailedStepHeld
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepHeld")]
            AssignmentFailedStepHeld = 73,
            
            /// <summary>
            /// Enum JobIdNotFoundEnum for JobIdNotFound
            /// </summary>
            [EnumMember(Value = "JobIdNotFound")]
            JobIdNotFound = 74,
            
            /// <summary>
            /// Enum JobIdsNotFoundEnum for JobIdsNotFound
            /// </summary>
            [EnumMember(Value = "JobIdsNotFound")]
            JobIdsNotFound = 75,
            
            /// <summary>
            /// Enum JobNotFoundForDeleteEnum for JobNotFoundForDelete
            /// </summary>
            [EnumMember(Value = "JobNotFoundForDelete")]
            JobNotFoundForDelete = 76,
            
            /// <summary>
            /// Enum JobNotFoundForUpgradeEnum for JobNotFoundForUpgrade
            /// </summary>
            [EnumMember(Value = "JobNotFoundForUpgrade")]
            JobNotFoundForUpgrade = 77,
            
            /// <summary>
            /// Enum JobLocationNotFoundEnum for JobLocationNotFound
            /// </summary>
            [EnumMember(Value = "JobLocationNotFound")]
            JobLocationNotFound = 78,
            
            /// <summary>
            /// Enum JobLocationNoUpdatesFoundEnum for JobLocationNoUpdatesFound
            /// </summary>
            [EnumMember(Value = "JobLocationNoUpdatesFound")]
            JobLocationNoUpdatesFound = 79,
            
            /// <summary>
            /// Enum CreateJobNegativeEnum for CreateJobNegative
            /// </summary>
            [EnumMember(Value = "CreateJobNegative")]
            CreateJobNegative = 80,
            
            /// <summary>
            /// Enum CreateJobTooManyJobsEnum for CreateJobTooManyJobs
            /// </summary>
            [EnumMember(Value = "CreateJobTooManyJobs")]
            CreateJobTooManyJobs = 81,
            
            /// <summary>
            /// Enum InvalidJobIdLengthEnum for InvalidJobIdLength
            /// </summary>
            [EnumMember(Value = "InvalidJobIdLength")]
            InvalidJobIdLength = 82,
            
            /// <summary>
            /// Enum CreateJobCannotSpecifyNumJobsWithJobIdEnum for CreateJobCannotSpecifyNumJobsWithJobId
            /// </summary>
            [EnumMember(Value = "CreateJobCannotSpecifyNumJobsWithJobId")]
            CreateJobCannotSpecifyNumJobsWithJobId = 83,
            
            /// <summary>
            /// Enum CreateJobCannotSpecifyNumJobsWithArcadeListEnum for CreateJobCannotSpecifyNumJobsWithArcadeList
            /// </summary>
            [EnumMember(Value = "CreateJobCannotSpecifyNumJobsWithArcadeList")]
            CreateJobCannotSpecifyNumJobsWithArcadeList = 84,
            
            /// <summary>
            /// Enum CreateJobRecursiveCreationEnum for CreateJobRecursiveCreation
            /// </summary>
            [EnumMember(Value = "CreateJobRecursiveCreation")]
            CreateJobRecursiveCreation = 85,
            
            /// <summary>
            /// Enum JobNotAssignedOrOwnedByCurrentUserEnum for JobNotAssignedOrOwnedByCurrentUser
            /// </summary>
            [EnumMember(Value = "JobNotAssignedOrOwnedByCurrentUser")]
            JobNotAssignedOrOwnedByCurrentUser = 86,
            
            /// <summary>
            /// Enum JobUpdateFailedJobClosedEnum for JobUpdateFailedJobClosed
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedJobClosed")]
            JobUpdateFailedJobClosed = 87,
            
            /// <summary>
            /// Enum JobUpdateFailedJobRunningEnum for JobUpdateFailedJobRunning
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedJobRunning")]
            JobUpdateFailedJobRunning = 88,
            
            /// <summary>
            /// Enum JobUpdateFailedImproperFormatEnum for JobUpdateFailedImproperFormat
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedImproperFormat")]
            JobUpdateFailedImproperFormat = 89,
            
            /// <summary>
            /// Enum JobUpdateFailedInvalidFieldEnum for JobUpdateFailedInvalidField
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedInvalidField")]
            JobUpdateFailedInvalidField = 90,
            
            /// <summary>
            /// Enum JobUpdateFailedInsufficientPrivilegesEnum for JobUpdateFailedInsufficientPrivileges
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedInsufficientPrivileges")]
            JobUpdateFailedInsufficientPrivileges = 91,
            
            /// <summary>
            /// Enum InvalidDataReferenceIdEnum for InvalidDataReferenceId
            /// </summary>
            [EnumMember(Value = "InvalidDataReferenceId")]
            InvalidDataReferenceId = 92,
            
            /// <summary>
            /// Enum InvalidDataSourceNameEnum for InvalidDataSourceName
            /// </summary>
            [EnumMember(Value = "InvalidDataSourceName")]
            InvalidDataSourceName = 93,
            
            /// <summary>
            /// Enum InvalidVersionNameAndGuidEnum for InvalidVersionNameAndGuid
            /// </summary>
            [EnumMember(Value = "InvalidVersionNameAndGuid")]
            InvalidVersionNameAndGuid = 94,
            
            /// <summary>
            /// Enum VersionsNotFoundEnum for VersionsNotFound
            /// </summary>
            [EnumMember(Value = "VersionsNotFound")]
            VersionsNotFound = 95,
            
            /// <summary>
            /// Enum ItemIdNotFoundEnum for ItemIdNotFound
            /// </summary>
            [EnumMember(Value = "ItemIdNotFound")]
            ItemIdNotFound = 96,
            
            /// <summary>
            /// Enum DataSourceNotFoundEnum for DataSourceNotFound
            /// </summary>
            [EnumMember(Value = "DataSourceNotFound")]
            DataSourceNotFound = 97,
            
            /// <summary>
            /// Enum DataSourceNotFoundArcadeEnum for DataSourceNotFoundArcade
            /// </summary>
            [EnumMember(Value = "DataSourceNotFoundArcade")]
            DataSourceNotFoundArcade = 98,
            
            /// <summary>
            /// Enum DataSourceNotFoundSelectedSourcesEnum for DataSourceNotFoundSelectedSources
            /// </summary>
            [EnumMember(Value = "DataSourceNotFoundSelectedSources")]
            DataSourceNotFoundSelectedSources = 99,
            
            /// <summary>
            /// Enum DataSourceUrlNotFoundEnum for DataSourceUrlNotFound
            /// </summary>
            [EnumMember(Value = "DataSourceUrlNotFound")]
            DataSourceUrlNotFound = 100,
            
            /// <summary>
            /// Enum DataSourcePrivateUrlNotFoundEnum for DataSourcePrivateUrlNotFound
            /// </summary>
            [EnumMember(Value = "DataSourcePrivateUrlNotFound")]
            DataSourcePrivateUrlNotFound = 101,
            
            /// <summary>
            /// Enum InvalidJobQueryOrSearchEnum for InvalidJobQueryOrSearch
            /// </summary>
            [EnumMember(Value = "InvalidJobQueryOrSearch")]
            InvalidJobQueryOrSearch = 102,
            
            /// <summary>
            /// Enum InvalidJobQueryEnum for InvalidJobQuery
            /// </summary>
            [EnumMember(Value = "InvalidJobQuery")]
            InvalidJobQuery = 103,
            
            /// <summary>
            /// Enum DiagramNotFoundEnum for DiagramNotFound
            /// </summary>
            [EnumMember(Value = "DiagramNotFound")]
            DiagramNotFound = 104,
            
            /// <summary>
            /// Enum MissingPrivilegesEnum for MissingPrivileges
            /// </summary>
            [EnumMember(Value = "MissingPrivileges")]
            MissingPrivileges = 105,
            
            /// <summary>
            /// Enum NotAllowedToUpgradeEnum for NotAllowedToUpgrade
            /// </summary>
            [EnumMember(Value = "NotAllowedToUpgrade")]
            NotAllowedToUpgrade = 106,
            
            /// <summary>
            /// Enum ClaimVersionFailedEnum for ClaimVersionFailed
            /// </summary>
            [EnumMember(Value = "ClaimVersionFailed")]
            ClaimVersionFailed = 107,
            
            /// <summary>
            /// Enum VersionCouldNotBeLocatedEnum for VersionCouldNotBeLocated
            /// </summary>
            [EnumMember(Value = "VersionCouldNotBeLocated")]
            VersionCouldNotBeLocated = 108,
            
            /// <summary>
            /// Enum VersionFingerprintDoesNotExistEnum for VersionFingerprintDoesNotExist
            /// </summary>
            [EnumMember(Value = "VersionFingerprintDoesNotExist")]
            VersionFingerprintDoesNotExist = 109,
            
            /// <summary>
            /// Enum VersionFingerprintIsInvalidEnum for VersionFingerprintIsInvalid
            /// </summary>
            [EnumMember(Value = "VersionFingerprintIsInvalid")]
            VersionFingerprintIsInvalid = 110,
            
            /// <summary>
            /// Enum AttachmentStepNotActiveEnum for AttachmentStepNotActive
            /// </summary>
            [EnumMember(Value = "AttachmentStepNotActive")]
            AttachmentStepNotActive = 111,
            
            /// <summary>
            /// Enum ExecuteProGpToolboxNotFoundEnum for ExecuteProGpToolboxNotFound
            /// </summary>
            [EnumMember(Value = "ExecuteProGpToolboxNotFound")]
            ExecuteProGpToolboxNotFound = 112,
            
            /// <summary>
            /// Enum ExportFailedEnum for ExportFailed
            /// </summary>
            [EnumMember(Value = "ExportFailed")]
            ExportFailed = 113,
            
            /// <summary>
            /// Enum ExportFailedJobTemplatesNotFoundEnum for ExportFailedJobTemplatesNotFound
            /// </summary>
            [EnumMember(Value = "ExportFailedJobTemplatesNotFound")]
            ExportFailedJobTemplatesNotFound = 114,
            
            /// <summary>
            /// Enum ExportFailedDiagramsNotFoundEnum for ExportFailedDiagramsNotFound
            /// </summary>
            [EnumMember(Value = "ExportFailedDiagramsNotFound")]
            ExportFailedDiagramsNotFound = 115,
            
            /// <summary>
            /// Enum ExportFailedMissingDiagramIdsEnum for ExportFailedMissingDiagramIds
            /// </summary>
            [EnumMember(Value = "ExportFailedMissingDiagramIds")]
            ExportFailedMissingDiagramIds = 116,
            
            /// <summary>
            /// Enum ExportIdNotFoundEnum for ExportIdNotFound
            /// </summary>
            [EnumMember(Value = "ExportIdNotFound")]
            ExportIdNotFound = 117,
            
            /// <summary>
            /// Enum ExportDirectoryInvalidConfigurationEnum for ExportDirectoryInvalidConfiguration
            /// </summary>
            [EnumMember(Value = "ExportDirectoryInvalidConfiguration")]
            ExportDirectoryInvalidConfiguration = 118,
            
            /// <summary>
            /// Enum ExportFailedPassphraseNoLongerSupportedEnum for ExportFailedPassphraseNoLongerSupported
            /// </summary>
            [EnumMember(Value = "ExportFailedPassphraseNoLongerSupported")]
            ExportFailedPassphraseNoLongerSupported = 119,
            
            /// <summary>
            /// Enum ImportFailedEnum for ImportFailed
            /// </summary>
            [EnumMember(Value = "ImportFailed")]
            ImportFailed = 120,
            
            /// <summary>
            /// Enum ImportFailedInvalidMappingFileEnum for ImportFailedInvalidMappingFile
            /// </summary>
            [EnumMember(Value = "ImportFailedInvalidMappingFile")]
            ImportFailedInvalidMappingFile = 121,
            
            /// <summary>
            /// Enum ImportFailedEmptyRequiredFieldEnum for ImportFailedEmptyRequiredField
            /// </summary>
            [EnumMember(Value = "ImportFailedEmptyRequiredField")]
            ImportFailedEmptyRequiredField = 122,
            
            /// <summary>
            /// Enum ImportFailedMissingTargetGroupIdEnum for ImportFailedMissingTargetGroupId
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingTargetGroupId")]
            ImportFailedMissingTargetGroupId = 123,
            
            /// <summary>
            /// Enum ImportFailedOverwriteConfigurationWithPreserveValueFlagEnum for ImportFailedOverwriteConfigurationWithPreserveValueFlag
            /// </summary>
            [EnumMember(Value = "ImportFailedOverwriteConfigurationWithPreserveValueFlag")]
            ImportFailedOverwriteConfigurationWithPreserveValueFlag = 124,
            
            /// <summary>
            /// Enum ImportFailedInvalidPassphraseEnum for ImportFailedInvalidPassphrase
            /// </summary>
            [EnumMember(Value = "ImportFailedInvalidPassphrase")]
            ImportFailedInvalidPassphrase = 125,
            
            /// <summary>
            /// Enum ImportFailedMergeWithDecentralizedDiagramEnum for ImportFailedMergeWithDecentralizedDiagram
            /// </summary>
            [EnumMember(Value = "ImportFailedMergeWithDecentralizedDiagram")]
            ImportFailedMergeWithDecentralizedDiagram = 126,
            
            /// <summary>
            /// Enum ImportFailedCentralizedDataReferenceNotDefinedEnum for ImportFailedCentralizedDataReferenceNotDefined
            /// </summary>
            [EnumMember(Value = "ImportFailedCentralizedDataReferenceNotDefined")]
            ImportFailedCentralizedDataReferenceNotDefined = 127,
            
            /// <summary>
            /// Enum ImportFailedMissingExtPropertyPortalItemIdEnum for ImportFailedMissingExtPropertyPortalItemId
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingExtPropertyPortalItemId")]
            ImportFailedMissingExtPropertyPortalItemId = 128,
            
            /// <summary>
            /// Enum ImportFailedMissingExtPropertyPortalUrlEnum for ImportFailedMissingExtPropertyPortalUrl
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingExtPropertyPortalUrl")]
            ImportFailedMissingExtPropertyPortalUrl = 129,
            
            /// <summary>
            /// Enum ImportFailedJobTemplateExtPropertyTableIdOrNameMismatchEnum for ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch")]
            ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch = 130,
            
            /// <summary>
            /// Enum ImportFailedJobTemplateExtPropertyTableInvalidEnum for ImportFailedJobTemplateExtPropertyTableInvalid
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateExtPropertyTableInvalid")]
            ImportFailedJobTemplateExtPropertyTableInvalid = 131,
            
            /// <summary>
            /// Enum ImportFailedJobTemplateAutomationFieldInvalidEnum for ImportFailedJobTemplateAutomationFieldInvalid
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateAutomationFieldInvalid")]
            ImportFailedJobTemplateAutomationFieldInvalid = 132,
            
            /// <summary>
            /// Enum ImportFailedJobTemplatesNotAllImportedEnum for ImportFailedJobTemplatesNotAllImported
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplatesNotAllImported")]
            ImportFailedJobTemplatesNotAllImported = 133,
            
            /// <summary>
            /// Enum ImportFailedJobTemplatesNoneImportedEnum for ImportFailedJobTemplatesNoneImported
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplatesNoneImported")]
            ImportFailedJobTemplatesNoneImported = 134,
            
            /// <summary>
            /// Enum NoConfigFileEnum for NoConfigFile
            /// </summary>
            [EnumMember(Value = "NoConfigFile")]
            NoConfigFile = 135,
            
            /// <summary>
            /// Enum ConfigNewerSchemaEnum for ConfigNewerSchema
            /// </summary>
            [EnumMember(Value = "ConfigNewerSchema")]
            ConfigNewerSchema = 136,
            
            /// <summary>
            /// Enum CorruptConfigurationEnum for CorruptConfiguration
            /// </summary>
            [EnumMember(Value = "CorruptConfiguration")]
            CorruptConfiguration = 137,
            
            /// <summary>
            /// Enum ImportFailedJobsExistEnum for ImportFailedJobsExist
            /// </summary>
            [EnumMember(Value = "ImportFailedJobsExist")]
            ImportFailedJobsExist = 138,
            
            /// <summary>
            /// Enum JobsExistFailedEnum for JobsExistFailed
            /// </summary>
            [EnumMember(Value = "JobsExistFailed")]
            JobsExistFailed = 139,
            
            /// <summary>
            /// Enum JobTemplateAutomationsNotAllImportedEnum for JobTemplateAutomationsNotAllImported
            /// </summary>
            [EnumMember(Value = "JobTemplateAutomationsNotAllImported")]
            JobTemplateAutomationsNotAllImported = 140,
            
            /// <summary>
            /// Enum JobTemplateAutomationsNoneImportedEnum for JobTemplateAutomationsNoneImported
            /// </summary>
            [EnumMember(Value = "JobTemplateAutomationsNoneImported")]
            JobTemplateAutomationsNoneImported = 141,
            
            /// <summary>
            /// Enum JsonTransformFailedEnum for JsonTransformFailed
            /// </summary>
            [EnumMember(Value = "JsonTransformFailed")]
            JsonTransformFailed = 142,
            
            /// <summary>
            /// Enum ExtractChangesFailedEnum for ExtractChangesFailed
            /// </summary>
            [EnumMember(Value = "ExtractChangesFailed")]
            ExtractChangesFailed = 143,
            
            /// <summary>
            /// Enum ExtractChangesFailedToGetResultUrlEnum for ExtractChangesFailedToGetResultUrl
            /// </summary>
            [EnumMember(Value = "ExtractChangesFailedToGetResultUrl")]
            ExtractChangesFailedToGetResultUrl = 144,
            
            /// <summary>
            /// Enum WebsocketTokenErrorEnum for WebsocketTokenError
            /// </summary>
            [EnumMember(Value = "WebsocketTokenError")]
            WebsocketTokenError = 145,
            
            /// <summary>
            /// Enum InvalidTokenEnum for InvalidToken
            /// </summary>
            [EnumMember(Value = "InvalidToken")]
            InvalidToken = 146,
            
            /// <summary>
            /// Enum FailedToDeleteJobProgressEnum for FailedToDeleteJobProgress
            /// </summary>
            [EnumMember(Value = "FailedToDeleteJobProgress")]
            FailedToDeleteJobProgress = 147,
            
            /// <summary>
            /// Enum FailedToUpdateJobProgressEnum for FailedToUpdateJobProgress
            /// </summary>
            [EnumMember(Value = "FailedToUpdateJobProgress")]
            FailedToUpdateJobProgress = 148,
            
            /// <summary>
            /// Enum FailedToUploadFilePartEnum for FailedToUploadFilePart
            /// </summary>
            [EnumMember(Value = "FailedToUploadFilePart")]
            FailedToUploadFilePart = 149,
            
            /// <summary>
            /// Enum FailedToCommitUploadEnum for FailedToCommitUpload
            /// </summary>
            [EnumMember(Value = "FailedToCommitUpload")]
            FailedToCommitUpload = 150,
            
            /// <summary>
            /// Enum FailedToRegisterUploadEnum for FailedToRegisterUpload
            /// </summary>
            [EnumMember(Value = "FailedToRegisterUpload")]
            FailedToRegisterUpload = 151,
            
            /// <summary>
            /// Enum FailedToUploadItemEnum for FailedToUploadItem
            /// </summary>
            [EnumMember(Value = "FailedToUploadItem")]
            FailedToUploadItem = 152,
            
            /// <summary>
            /// Enum FileTooLargeEnum for FileTooLarge
            /// </summary>
            [EnumMember(Value = "FileTooLarge")]
            FileTooLarge = 153,
            
            /// <summary>
            /// Enum AsyncInvalidStatusUrlEnum for AsyncInvalidStatusUrl
            /// </summary>
            [EnumMember(Value = "AsyncInvalidStatusUrl")]
            AsyncInvalidStatusUrl = 154,
            
            /// <summary>
            /// Enum AsyncStatusTimeoutEnum for AsyncStatusTimeout
            /// </summary>
            [EnumMember(Value = "AsyncStatusTimeout")]
            AsyncStatusTimeout = 155,
            
            /// <summary>
            /// Enum CurveGeometryNotSupportedEnum for CurveGeometryNotSupported
            /// </summary>
            [EnumMember(Value = "CurveGeometryNotSupported")]
            CurveGeometryNotSupported = 156,
            
            /// <summary>
            /// Enum GeometryCannotBeParsedToTypeEnum for GeometryCannotBeParsedToType
            /// </summary>
            [EnumMember(Value = "GeometryCannotBeParsedToType")]
            GeometryCannotBeParsedToType = 157,
            
            /// <summary>
            /// Enum GeometryCannotBeParsedEnum for GeometryCannotBeParsed
            /// </summary>
            [EnumMember(Value = "GeometryCannotBeParsed")]
            GeometryCannotBeParsed = 158,
            
            /// <summary>
            /// Enum ActivityRequiresAdvancedLicenseRoleEnum for ActivityRequiresAdvancedLicenseRole
            /// </summary>
            [EnumMember(Value = "ActivityRequiresAdvancedLicenseRole")]
            ActivityRequiresAdvancedLicenseRole = 159,
            
            /// <summary>
            /// Enum ActivityInvalidMultipleJobsEnum for ActivityInvalidMultipleJobs
            /// </summary>
            [EnumMember(Value = "ActivityInvalidMultipleJobs")]
            ActivityInvalidMultipleJobs = 160,
            
            /// <summary>
            /// Enum ActionTypeNotSupportedWithActivityEnum for ActionTypeNotSupportedWithActivity
            /// </summary>
            [EnumMember(Value = "ActionTypeNotSupportedWithActivity")]
            ActionTypeNotSupportedWithActivity = 161,
            
            /// <summary>
            /// Enum ItemCreationStatusDoesNotExistEnum for ItemCreationStatusDoesNotExist
            /// </summary>
            [EnumMember(Value = "ItemCreationStatusDoesNotExist")]
            ItemCreationStatusDoesNotExist = 162,
            
            /// <summary>
            /// Enum ItemCreationInsufficientPrivilegesEnum for ItemCreationInsufficientPrivileges
            /// </summary>
            [EnumMember(Value = "ItemCreationInsufficientPrivileges")]
            ItemCreationInsufficientPrivileges = 163,
            
            /// <summary>
            /// Enum ItemCreationOnlineOrgRestrictedStateEnum for ItemCreationOnlineOrgRestrictedState
            /// </summary>
            [EnumMember(Value = "ItemCreationOnlineOrgRestrictedState")]
            ItemCreationOnlineOrgRestrictedState = 164,
            
            /// <summary>
            /// Enum ItemCreationFailedEnum for ItemCreationFailed
            /// </summary>
            [EnumMember(Value = "ItemCreationFailed")]
            ItemCreationFailed = 165,
            
            /// <summary>
            /// Enum ItemCreationFailedInvalidItemEnum for ItemCreationFailedInvalidItem
            /// </summary>
            [EnumMember(Value = "ItemCreationFailedInvalidItem")]
            ItemCreationFailedInvalidItem = 166,
            
            /// <summary>
            /// Enum ItemCreationInProgressEnum for ItemCreationInProgress
            /// </summary>
            [EnumMember(Value = "ItemCreationInProgress")]
            ItemCreationInProgress = 167,
            
            /// <summary>
            /// Enum UnableToTransformViewJsonEnum for UnableToTransformViewJson
            /// </summary>
            [EnumMember(Value = "UnableToTransformViewJson")]
            UnableToTransformViewJson = 168,
            
            /// <summary>
            /// Enum EmailSecretKeyNotFoundEnum for EmailSecretKeyNotFound
            /// </summary>
            [EnumMember(Value = "EmailSecretKeyNotFound")]
            EmailSecretKeyNotFound = 169,
            
            /// <summary>
            /// Enum EmailRecipientsNotDefinedEnum for EmailRecipientsNotDefined
            /// </summary>
            [EnumMember(Value = "EmailRecipientsNotDefined")]
            EmailRecipientsNotDefined = 170,
            
            /// <summary>
            /// Enum EmailSubjectInvalidEnum for EmailSubjectInvalid
            /// </summary>
            [EnumMember(Value = "EmailSubjectInvalid")]
            EmailSubjectInvalid = 171,
            
            /// <summary>
            /// Enum EmailBodyInvalidEnum for EmailBodyInvalid
            /// </summary>
            [EnumMember(Value = "EmailBodyInvalid")]
            EmailBodyInvalid = 172,
            
            /// <summary>
            /// Enum EmailConfigurationInvalidForCustomSmtpProviderEnum for EmailConfigurationInvalidForCustomSmtpProvider
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForCustomSmtpProvider")]
            EmailConfigurationInvalidForCustomSmtpProvider = 173,
            
            /// <summary>
            /// Enum EmailConfigurationInvalidForEnterpriseEnum for EmailConfigurationInvalidForEnterprise
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForEnterprise")]
            EmailConfigurationInvalidForEnterprise = 174,
            
            /// <summary>
            /// Enum EmailConfigurationInvalidForOnlineEnum for EmailConfigurationInvalidForOnline
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForOnline")]
            EmailConfigurationInvalidForOnline = 175,
            
            /// <summary>
            /// Enum EmailSendNotificationFailedEnum for EmailSendNotificationFailed
            /// </summary>
            [EnumMember(Value = "EmailSendNotificationFailed")]
            EmailSendNotificationFailed = 176,
            
            /// <summary>
            /// Enum SmtpServerInvalidEnum for SmtpServerInvalid
            /// </summary>
            [EnumMember(Value = "SmtpServerInvalid")]
            SmtpServerInvalid = 177,
            
            /// <summary>
            /// Enum SmtpPortInvalidEnum for SmtpPortInvalid
            /// </summary>
            [EnumMember(Value = "SmtpPortInvalid")]
            SmtpPortInvalid = 178,
            
            /// <summary>
            /// Enum SmtpDefaultSenderEmailInvalidEnum for SmtpDefaultSenderEmailInvalid
            /// </summary>
            [EnumMember(Value = "SmtpDefaultSenderEmailInvalid")]
            SmtpDefaultSenderEmailInvalid = 179,
            
            /// <summary>
            /// Enum WebRequestFailedEnum for WebRequestFailed
            /// </summary>
            [EnumMember(Value = "WebRequestFailed")]
            WebRequestFailed = 180,
            
            /// <summary>
            /// Enum WebRequestBodyTooLongEnum for WebRequestBodyTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestBodyTooLong")]
            WebRequestBodyTooLong = 181,
            
            /// <summary>
            /// Enum WebRequestFailedToSaveAttachmentTooLongEnum for WebRequestFailedToSaveAttachmentTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestFailedToSaveAttachmentTooLong")]
            WebRequestFailedToSaveAttachmentTooLong = 182,
            
            /// <summary>
            /// Enum WebRequestFailedToParseOutputsResponseTooLongEnum for WebRequestFailedToParseOutputsResponseTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestFailedToParseOutputsResponseTooLong")]
            WebRequestFailedToParseOutputsResponseTooLong = 183,
            
            /// <summary>
            /// Enum WebRequestUrlValidationEmptyUrlEnum for WebRequestUrlValidationEmptyUrl
            /// </summary>
            [EnumMember(Value = "WebRequestUrlValidationEmptyUrl")]
            WebRequestUrlValidationEmptyUrl = 184,
            
            /// <summary>
            /// Enum WebRequestUrlValidationNotAllowedEnum for WebRequestUrlValidationNotAllowed
            /// </summary>
            [EnumMember(Value = "WebRequestUrlValidationNotAllowed")]
            WebRequestUrlValidationNotAllowed = 185,
            
            /// <summary>
            /// Enum SchemaUpgradeRequiredEnum for SchemaUpgradeRequired
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeRequired")]
            SchemaUpgradeRequired = 186,
            
            /// <summary>
            /// Enum SchemaUpgradeRequiredToUseFeatureEnum for SchemaUpgradeRequiredToUseFeature
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeRequiredToUseFeature")]
            SchemaUpgradeRequiredToUseFeature = 187,
            
            /// <summary>
            /// Enum SchemaUpgradeNotSupportedEnum for SchemaUpgradeNotSupported
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeNotSupported")]
            SchemaUpgradeNotSupported = 188,
            
            /// <summary>
            /// Enum InvalidTimestampFormatEnum for InvalidTimestampFormat
            /// </summary>
            [EnumMember(Value = "InvalidTimestampFormat")]
            InvalidTimestampFormat = 189,
            
            /// <summary>
            /// Enum CleanupLogsFailedEnum for CleanupLogsFailed
            /// </summary>
            [EnumMember(Value = "CleanupLogsFailed")]
            CleanupLogsFailed = 190,
            
            /// <summary>
            /// Enum ItemNotFoundEnum for ItemNotFound
            /// </summary>
            [EnumMember(Value = "ItemNotFound")]
            ItemNotFound = 191,
            
            /// <summary>
            /// Enum JobArchivedEnum for JobArchived
            /// </summary>
            [EnumMember(Value = "JobArchived")]
            JobArchived = 192,
            
            /// <summary>
            /// Enum ArchiveFailedToParseEnum for ArchiveFailedToParse
            /// </summary>
            [EnumMember(Value = "ArchiveFailedToParse")]
            ArchiveFailedToParse = 193,
            
            /// <summary>
            /// Enum ArchiveFailedEnum for ArchiveFailed
            /// </summary>
            [EnumMember(Value = "ArchiveFailed")]
            ArchiveFailed = 194,
            
            /// <summary>
            /// Enum WebhooksUnsecureSettingDisabledEnum for WebhooksUnsecureSettingDisabled
            /// </summary>
            [EnumMember(Value = "WebhooksUnsecureSettingDisabled")]
            WebhooksUnsecureSettingDisabled = 195,
            
            /// <summary>
            /// Enum WebhooksMissingSignatureFormatEnum for WebhooksMissingSignatureFormat
            /// </summary>
            [EnumMember(Value = "WebhooksMissingSignatureFormat")]
            WebhooksMissingSignatureFormat = 196,
            
            /// <summary>
            /// Enum WebhooksMissingHeaderSecurityTypeEnum for WebhooksMissingHeaderSecurityType
            /// </summary>
            [EnumMember(Value = "WebhooksMissingHeaderSecurityType")]
            WebhooksMissingHeaderSecurityType = 197,
            
            /// <summary>
            /// Enum SchemaUpgradeFailedEnum for SchemaUpgradeFailed
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeFailed")]
            SchemaUpgradeFailed = 198,
            
            /// <summary>
            /// Enum UnableToCreateRelationshipEnum for UnableToCreateRelationship
            /// </summary>
            [EnumMember(Value = "UnableToCreateRelationship")]
            UnableToCreateRelationship = 199,
            
            /// <summary>
            /// Enum PortalTaskLimitExceededEnum for PortalTaskLimitExceeded
            /// </summary>
            [EnumMember(Value = "PortalTaskLimitExceeded")]
            PortalTaskLimitExceeded = 200,
            
            /// <summary>
            /// Enum PortalUnableToRetrieveWorkflowUrlEnum for PortalUnableToRetrieveWorkflowUrl
            /// </summary>
            [EnumMember(Value = "PortalUnableToRetrieveWorkflowUrl")]
            PortalUnableToRetrieveWorkflowUrl = 201,
            
            /// <summary>
            /// Enum PortalUnableToRetrieveItemEnum for PortalUnableToRetrieveItem
            /// </summary>
            [EnumMember(Value = "PortalUnableToRetrieveItem")]
            PortalUnableToRetrieveItem = 202,
            
            /// <summary>
            /// Enum UpgradeErrorAllClosedEnum for UpgradeErrorAllClosed
            /// </summary>
            [EnumMember(Value = "UpgradeErrorAllClosed")]
            UpgradeErrorAllClosed = 203,
            
            /// <summary>
            /// Enum UpgradeErrorMissingDiagramEnum for UpgradeErrorMissingDiagram
            /// </summary>
            [EnumMember(Value = "UpgradeErrorMissingDiagram")]
            UpgradeErrorMissingDiagram = 204,
            
            /// <summary>
            /// Enum UpgradeErrorRunningEnum for UpgradeErrorRunning
            /// </summary>
            [EnumMember(Value = "UpgradeErrorRunning")]
            UpgradeErrorRunning = 205,
            
            /// <summary>
            /// Enum UpgradeErrorRunningClosedMissingEnum for UpgradeErrorRunningClosedMissing
            /// </summary>
            [EnumMember(Value = "UpgradeErrorRunningClosedMissing")]
            UpgradeErrorRunningClosedMissing = 206,
            
            /// <summary>
            /// Enum UpgradeErrorMultipleEnum for UpgradeErrorMultiple
            /// </summary>
            [EnumMember(Value = "UpgradeErrorMultiple")]
            UpgradeErrorMultiple = 207,
            
            /// <summary>
            /// Enum UpgradeErrorUpdateFailedEnum for UpgradeErrorUpdateFailed
            /// </summary>
            [EnumMember(Value = "UpgradeErrorUpdateFailed")]
            UpgradeErrorUpdateFailed = 208,
            
            /// <summary>
            /// Enum DeleteErrorRunningEnum for DeleteErrorRunning
            /// </summary>
            [EnumMember(Value = "DeleteErrorRunning")]
            DeleteErrorRunning = 209,
            
            /// <summary>
            /// Enum DeleteErrorEnum for DeleteError
            /// </summary>
            [EnumMember(Value = "DeleteError")]
            DeleteError = 210,
            
            /// <summary>
            /// Enum CloseErrorRunningEnum for CloseErrorRunning
            /// </summary>
            [EnumMember(Value = "CloseErrorRunning")]
            CloseErrorRunning = 211,
            
            /// <summary>
            /// Enum ReopenErrorEnum for ReopenError
            /// </summary>
            [EnumMember(Value = "ReopenError")]
            ReopenError = 212,
            
            /// <summary>
            /// Enum ReopenErrorNoStepEnum for ReopenErrorNoStep
            /// </summary>
            [EnumMember(Value = "ReopenErrorNoStep")]
            ReopenErrorNoStep = 213,
            
            /// <summary>
            /// Enum ReopenErrorUpdateFailedEnum for ReopenErrorUpdateFailed
            /// </summary>
            [EnumMember(Value = "ReopenErrorUpdateFailed")]
            ReopenErrorUpdateFailed = 214,
            
            /// <summary>
            /// Enum CloseErrorNoJobsClosedEnum for CloseErrorNoJobsClosed
            /// </summary>
            [EnumMember(Value = "CloseErrorNoJobsClosed")]
            CloseErrorNoJobsClosed = 215,
            
            /// <summary>
            /// Enum CallFailedWithErrorEnum for CallFailedWithError
            /// </summary>
            [EnumMember(Value = "CallFailedWithError")]
            CallFailedWithError = 216,
            
            /// <summary>
            /// Enum CallFailedWithMultipleErrorsEnum for CallFailedWithMultipleErrors
            /// </summary>
            [EnumMember(Value = "CallFailedWithMultipleErrors")]
            CallFailedWithMultipleErrors = 217,
            
            /// <summary>
            /// Enum CallFailedWithSuccessFalseEnum for CallFailedWithSuccessFalse
            /// </summary>
            [EnumMember(Value = "CallFailedWithSuccessFalse")]
            CallFailedWithSuccessFalse = 218,
            
            /// <summary>
            /// Enum FeatureServiceCallFailedWithErrorEnum for FeatureServiceCallFailedWithError
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithError")]
            FeatureServiceCallFailedWithError = 219,
            
            /// <summary>
            /// Enum FeatureServiceCallFailedWithMultipleErrorsEnum for FeatureServiceCallFailedWithMultipleErrors
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithMultipleErrors")]
            FeatureServiceCallFailedWithMultipleErrors = 220,
            
            /// <summary>
            /// Enum FeatureServiceCallFailedWithSuccessFalseEnum for FeatureServiceCallFailedWithSuccessFalse
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithSuccessFalse")]
            FeatureServiceCallFailedWithSuccessFalse = 221,
            
            /// <summary>
            /// Enum ResponseUnableToReadJsonEnum for ResponseUnableToReadJson
            /// </summary>
            [EnumMember(Value = "ResponseUnableToReadJson")]
            ResponseUnableToReadJson = 222,
            
            /// <summary>
            /// Enum ResponseFailedEnum for ResponseFailed
            /// </summary>
            [EnumMember(Value = "ResponseFailed")]
            ResponseFailed = 223,
            
            /// <summary>
            /// Enum UnableToReadViewJsonEnum for UnableToReadViewJson
            /// </summary>
            [EnumMember(Value = "UnableToReadViewJson")]
            UnableToReadViewJson = 224,
            
            /// <summary>
            /// Enum UnableToOpenViewLayerDefinitionEnum for UnableToOpenViewLayerDefinition
            /// </summary>
            [EnumMember(Value = "UnableToOpenViewLayerDefinition")]
            UnableToOpenViewLayerDefinition = 225,
            
            /// <summary>
            /// Enum UnableToCreateViewsInServiceEnum for UnableToCreateViewsInService
            /// </summary>
            [EnumMember(Value = "UnableToCreateViewsInService")]
            UnableToCreateViewsInService = 226,
            
            /// <summary>
            /// Enum UnableToAddLocationLayersToViewEnum for UnableToAddLocationLayersToView
            /// </summary>
            [EnumMember(Value = "UnableToAddLocationLayersToView")]
            UnableToAddLocationLayersToView = 227,
            
            /// <summary>
            /// Enum NotAllViewsAddedEnum for NotAllViewsAdded
            /// </summary>
            [EnumMember(Value = "NotAllViewsAdded")]
            NotAllViewsAdded = 228,
            
            /// <summary>
            /// Enum UnableToRecreateViewsEnum for UnableToRecreateViews
            /// </summary>
            [EnumMember(Value = "UnableToRecreateViews")]
            UnableToRecreateViews = 229,
            
            /// <summary>
            /// Enum UnableToRecreateLocationViewEnum for UnableToRecreateLocationView
            /// </summary>
            [EnumMember(Value = "UnableToRecreateLocationView")]
            UnableToRecreateLocationView = 230,
            
            /// <summary>
            /// Enum UnableToRecreateExtPropSearchViewEnum for UnableToRecreateExtPropSearchView
            /// </summary>
            [EnumMember(Value = "UnableToRecreateExtPropSearchView")]
            UnableToRecreateExtPropSearchView = 231,
            
            /// <summary>
            /// Enum UnableToRemoveLocationLayersFromViewEnum for UnableToRemoveLocationLayersFromView
            /// </summary>
            [EnumMember(Value = "UnableToRemoveLocationLayersFromView")]
            UnableToRemoveLocationLayersFromView = 232,
            
            /// <summary>
            /// Enum UnableToRemoveViewsEnum for UnableToRemoveViews
            /// </summary>
            [EnumMember(Value = "UnableToRemoveViews")]
            UnableToRemoveViews = 233,
            
            /// <summary>
            /// Enum UnableToRemoveAllViewsEnum for UnableToRemoveAllViews
            /// </summary>
            [EnumMember(Value = "UnableToRemoveAllViews")]
            UnableToRemoveAllViews = 234,
            
            /// <summary>
            /// Enum UnableToRemoveExtPropSearchViewEnum for UnableToRemoveExtPropSearchView
            /// </summary>
            [EnumMember(Value = "UnableToRemoveExtPropSearchView")]
            UnableToRemoveExtPropSearchView = 235,
            
            /// <summary>
            /// Enum UnableToRetrieveCurrentUserInfoEnum for UnableToRetrieveCurrentUserInfo
            /// </summary>
            [EnumMember(Value = "UnableToRetrieveCurrentUserInfo")]
            UnableToRetrieveCurrentUserInfo = 236,
            
            /// <summary>
            /// Enum UnableToGetLatestJobProgressEnum for UnableToGetLatestJobProgress
            /// </summary>
            [EnumMember(Value = "UnableToGetLatestJobProgress")]
            UnableToGetLatestJobProgress = 237,
            
            /// <summary>
            /// Enum UnableToGetHoldFromJobProgressEnum for UnableToGetHoldFromJobProgress
            /// </summary>
            [EnumMember(Value = "UnableToGetHoldFromJobProgress")]
            UnableToGetHoldFromJobProgress = 238,
            
            /// <summary>
            /// Enum InvalidDatastoreResponseFromFeatureLayerEnum for InvalidDatastoreResponseFromFeatureLayer
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseFromFeatureLayer")]
            InvalidDatastoreResponseFromFeatureLayer = 239,
            
            /// <summary>
            /// Enum InvalidDatastoreResponseMissingFieldEnum for InvalidDatastoreResponseMissingField
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseMissingField")]
            InvalidDatastoreResponseMissingField = 240,
            
            /// <summary>
            /// Enum InvalidDatastoreResponseEnum for InvalidDatastoreResponse
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponse")]
            InvalidDatastoreResponse = 241,
            
            /// <summary>
            /// Enum InvalidDatastoreResponseCountEnum for InvalidDatastoreResponseCount
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseCount")]
            InvalidDatastoreResponseCount = 242,
            
            /// <summary>
            /// Enum InvalidDatastoreResponseFromAddFeaturesEnum for InvalidDatastoreResponseFromAddFeatures
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseFromAddFeatures")]
            InvalidDatastoreResponseFromAddFeatures = 243,
            
            /// <summary>
            /// Enum UnableToApplyEditsEnum for UnableToApplyEdits
            /// </summary>
            [EnumMember(Value = "UnableToApplyEdits")]
            UnableToApplyEdits = 244,
            
            /// <summary>
            /// Enum UnableToModifyEditorTrackingEnum for UnableToModifyEditorTracking
            /// </summary>
            [EnumMember(Value = "UnableToModifyEditorTracking")]
            UnableToModifyEditorTracking = 245,
            
            /// <summary>
            /// Enum UnableToModifyOwnershipAccessControlEnum for UnableToModifyOwnershipAccessControl
            /// </summary>
            [EnumMember(Value = "UnableToModifyOwnershipAccessControl")]
            UnableToModifyOwnershipAccessControl = 246,
            
            /// <summary>
            /// Enum UnableToDisableEditingEnum for UnableToDisableEditing
            /// </summary>
            [EnumMember(Value = "UnableToDisableEditing")]
            UnableToDisableEditing = 247,
            
            /// <summary>
            /// Enum UnableToUpdateSourceSchemaChangesAllowedEnum for UnableToUpdateSourceSchemaChangesAllowed
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSourceSchemaChangesAllowed")]
            UnableToUpdateSourceSchemaChangesAllowed = 248,
            
            /// <summary>
            /// Enum UnableToCopyFieldsEnum for UnableToCopyFields
            /// </summary>
            [EnumMember(Value = "UnableToCopyFields")]
            UnableToCopyFields = 249,
            
            /// <summary>
            /// Enum UnableToUpdateSchemaVersionSettingEnum for UnableToUpdateSchemaVersionSetting
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSchemaVersionSetting")]
            UnableToUpdateSchemaVersionSetting = 250,
            
            /// <summary>
            /// Enum UnableToSaveSearchEnum for UnableToSaveSearch
            /// </summary>
            [EnumMember(Value = "UnableToSaveSearch")]
            UnableToSaveSearch = 251,
            
            /// <summary>
            /// Enum UnableToUpdateSearchEnum for UnableToUpdateSearch
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSearch")]
            UnableToUpdateSearch = 252,
            
            /// <summary>
            /// Enum UnableToSaveTemplateEnum for UnableToSaveTemplate
            /// </summary>
            [EnumMember(Value = "UnableToSaveTemplate")]
            UnableToSaveTemplate = 253,
            
            /// <summary>
            /// Enum UnableToUpdateTemplateEnum for UnableToUpdateTemplate
            /// </summary>
            [EnumMember(Value = "UnableToUpdateTemplate")]
            UnableToUpdateTemplate = 254,
            
            /// <summary>
            /// Enum UnableToAddJobCommentEnum for UnableToAddJobComment
            /// </summary>
            [EnumMember(Value = "UnableToAddJobComment")]
            UnableToAddJobComment = 255,
            
            /// <summary>
            /// Enum InvalidFeatureLayerEnum for InvalidFeatureLayer
            /// </summary>
            [EnumMember(Value = "InvalidFeatureLayer")]
            InvalidFeatureLayer = 256,
            
            /// <summary>
            /// Enum FailedToAddNewLayersEnum for FailedToAddNewLayers
            /// </summary>
            [EnumMember(Value = "FailedToAddNewLayers")]
            FailedToAddNewLayers = 257,
            
            /// <summary>
            /// Enum FailedToCreateSchemaEnum for FailedToCreateSchema
            /// </summary>
            [EnumMember(Value = "FailedToCreateSchema")]
            FailedToCreateSchema = 258,
            
            /// <summary>
            /// Enum FailedToCreateSchemaViewsEnum for FailedToCreateSchemaViews
            /// </summary>
            [EnumMember(Value = "FailedToCreateSchemaViews")]
            FailedToCreateSchemaViews = 259,
            
            /// <summary>
            /// Enum FailedToLoadDataEnum for FailedToLoadData
            /// </summary>
            [EnumMember(Value = "FailedToLoadData")]
            FailedToLoadData = 260,
            
            /// <summary>
            /// Enum WorkflowSchemaHasUnexpectedRelatedItemsEnum for WorkflowSchemaHasUnexpectedRelatedItems
            /// </summary>
            [EnumMember(Value = "WorkflowSchemaHasUnexpectedRelatedItems")]
            WorkflowSchemaHasUnexpectedRelatedItems = 261,
            
            /// <summary>
            /// Enum UpgradeSchemaPartialSuccessEnum for UpgradeSchemaPartialSuccess
            /// </summary>
            [EnumMember(Value = "UpgradeSchemaPartialSuccess")]
            UpgradeSchemaPartialSuccess = 262,
            
            /// <summary>
            /// Enum MissingRequiredParameterEnum for MissingRequiredParameter
            /// </summary>
            [EnumMember(Value = "MissingRequiredParameter")]
            MissingRequiredParameter = 263        }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name="name", EmitDefaultValue=true)]
        public NameEnum? Name { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowExceptionsErrorDTO" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected EsriWorkflowExceptionsErrorDTO() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowExceptionsErrorDTO" /> class.
        /// </summary>
        /// <param name="message">message (required).</param>
        /// <param name="type">type (required).</param>
        /// <param name="name">name.</param>
        /// <param name="details">details.</param>
        public EsriWorkflowExceptionsErrorDTO(string message = null, string type = null, NameEnum? name = default, List<string> details = null)
        {
            // to ensure "message" is required (not null)
            if (message == null)
            {
                // The check sits in this constructor only. The protected parameterless constructor
                // used by JSON deserialization has no check, so instances read from a reply can
                // still have a null Message. Code that reads Message from a deserialized error has
                // to allow for null.
                throw new InvalidDataException("message is a required property for EsriWorkflowExceptionsErrorDTO and cannot be null");
            }

            // to ensure "type" is required (not null)
            if (type == null)
            {
                // Type is checked after Message, so when both are null the exception names
                // message. Passing no arguments at all always throws here, because every parameter
                // defaults to null. System.IO.InvalidDataException is thrown rather than
                // ArgumentNullException, so callers catching argument exceptions will not catch
                // this one.
                throw new InvalidDataException("type is a required property for EsriWorkflowExceptionsErrorDTO and cannot be null");
            }

            // Assignment happens only after both required checks pass. A throwing call therefore
            // never yields a partly filled object.
            this.Message = message;
            this.Type = type;
            // Name is optional and stays null when omitted. It is not checked against the enum's
            // range, so an int cast to NameEnum outside 1 to 263 is stored as is.
            this.Name = name;
            // The list passed in is stored by reference, not copied. Adding or removing lines
            // through the caller's list later changes this object's Details, its equality, and its
            // JSON.
            this.Details = details;
            // Repeating the assignments with the same arguments leaves Name and Details exactly as
            // set just above. Nothing runs between the two pairs, so the final state is the same
            // as after a single assignment.
            this.Name = name;
            this.Details = details;
        }
        
        /// <summary>
        /// Gets or Sets Message
        /// </summary>
        [DataMember(Name="message", EmitDefaultValue=true)]
        public string Message { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name="type", EmitDefaultValue=true)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets Details
        /// </summary>
        [DataMember(Name="details", EmitDefaultValue=true)]
        public List<string> Details { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The text form is meant for logs and debugging, with one member per line between
            // braces. It is not the wire format, which ToJson provides.
            var sb = new StringBuilder();
            sb.Append("class EsriWorkflowExceptionsErrorDTO {\n");
            sb.Append("  Message: ").Append(Message).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            // A null Name appends nothing, so the line reads "Name: " with no value. A set Name
            // prints the C# member name. That name matches the EnumMember string for every member
            // here, but only because the two are kept identical by hand.
            sb.Append("  Name: ").Append(Name).Append("\n");
            // Details is appended through StringBuilder.Append(object), which writes whatever the
            // list's ToString returns. A null list leaves the line empty after the label.
            sb.Append("  Details: ").Append(Details).Append("\n");
            sb.Append("}\n");
            // The closing brace line ends with a newline too. Concatenating several of these
            // strings therefore keeps each object on its own lines.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honours the DataContract and DataMember attributes, so only message,
            // type, name and details are written, under those lowercase names. Because
            // EmitDefaultValue is true, null members are written as JSON null instead of being
            // left out. Name is written as its EnumMember string, such as "InvalidToken", through
            // the StringEnumConverter on the enum type, not as its number. Indented output adds
            // line breaks, which matters if the text is compared byte for byte.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The "as" cast turns a value of any other type into null, and the typed overload then
            // returns false for it. Subclasses pass the cast and are compared by these same four
            // members only.
            return this.Equals(input as EsriWorkflowExceptionsErrorDTO);
        }

        /// <summary>
        /// Returns true if EsriWorkflowExceptionsErrorDTO instances are equal
        /// </summary>
        /// <param name="input">Instance of EsriWorkflowExceptionsErrorDTO to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EsriWorkflowExceptionsErrorDTO input)
        {
            // A null argument is never equal to an existing instance. This check also covers the
            // object overload, where a value of any other type arrives here as null.
            if (input == null)
                return false;

            // All four members must match for two instances to be equal. Message and Type use
            // ordinal, case-sensitive string comparison, and two nulls count as equal. Name
            // matches when both are null or both hold the same enum value.
            return 
                (
                    this.Message == input.Message ||
                    (this.Message != null &&
                    this.Message.Equals(input.Message))
                ) && 
                (
                    this.Type == input.Type ||
                    (this.Type != null &&
                    this.Type.Equals(input.Type))
                ) && 
                (
                    this.Name == input.Name ||
                    (this.Name != null &&
                    this.Name.Equals(input.Name))
                ) && 
                (
                    this.Details == input.Details ||
                    this.Details != null &&
                    input.Details != null &&
                    this.Details.SequenceEqual(input.Details)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The arithmetic stays unchecked even if the project enables overflow checking.
            // Without this block, a long run of multiplications by 59 could throw
            // OverflowException instead of wrapping.
            unchecked // Overflow is fine, just wrap
            {
                // The seed 41 and the factor 59 are applied only for members that are non-null. A
                // null member is skipped entirely and does not multiply by 59. For example, if
                // only Message is set and its hash is h, the result is 41 * 59 + h = 2419 + h.
                // Because of this skipping, {Message = "x", Type = null} and {Message = null, Type
                // = "x"} both hash to 2419 plus the hash of "x". That collision is allowed,
                // because Equals still tells the two apart.
                int hashCode = 41;
                if (this.Message != null)
                    hashCode = hashCode * 59 + this.Message.GetHashCode();
                // Type is folded in after Message. Swapping the order of these steps changes every
                // hash value, though equality is unaffected.
                if (this.Type != null)
                    hashCode = hashCode * 59 + this.Type.GetHashCode();
                // A set Name contributes the hash of its enum value, which for this int-backed
                // enum is the member's number. For example, InvalidToken adds 146 after the
                // multiply by 59. Renumbering enum members changes hash results but not the JSON
                // text, which uses the EnumMember strings.
                if (this.Name != null)
                    hashCode = hashCode * 59 + this.Name.GetHashCode();
                // Details adds a hash built from its items in order, so two separate lists with
                // the same strings add the same amount here. The
                // result is one wrapped int that is only meaningful within the running process,
                // because string hashes in .NET differ from run to run. Don't store it or compare
                // it across processes.
                if (this.Details != null)
                    foreach (var detail in this.Details)
                        hashCode = hashCode * 59 + (detail == null ? 0 : detail.GetHashCode());
                // Equal instances must give equal hashes for dictionary and set lookups to find
                // them. Any member added to Equals needs the same null-skipping step here, in the
                // same order.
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
            // No property rules are checked here, so DataAnnotations validation always reports an
            // instance as valid. That holds even when Message or Type is null after
            // deserialization. The required checks exist only in the public constructor.
            yield break;
        }
    }

}
