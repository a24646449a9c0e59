using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{ 
    /// <summary>
    /// EsriWorkflowModelsRestErrorInfo
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class  EsriWorkflowModelsRestErrorInfo : IEquatable<EsriWorkflowModelsRestErrorInfo>, IValidatableObject
    {
        /// <summary>
        /// Defines Name
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        internal enum NameEnum
        {
            
            /// <summary>
            /// Enum Added for UnableToDetermineHostingServer
            /// </summary>
            [EnumMember(Value = "UnableToDetermineHostingServer")]
            UnableToDetermineHostingServer = 1,
            
            /// <summary>
            /// Enum Added for InvalidHostingServerArguments
            /// </summary>
            [EnumMember(Value = "InvalidHostingServerArguments")]
            InvalidHostingServerArguments = 2,
            
            /// <summary>
            /// Enum Added for UnableToGetHostingServerFromPortal
            /// </summary>
            [EnumMember(Value = "UnableToGetHostingServerFromPortal")]
            UnableToGetHostingServerFromPortal = 3,
            
            /// <summary>
            /// Enum Added for InvalidConfiguration
            /// </summary>
            [EnumMember(Value = "InvalidConfiguration")]
            InvalidConfiguration = 4,
            
            /// <summary>
            /// Enum Added for UnableToConnectDirectlyToDatastore
            /// </summary>
            [EnumMember(Value = "UnableToConnectDirectlyToDatastore")]
            UnableToConnectDirectlyToDatastore = 5,
            
            /// <summary>
            /// Enum Added for UnableToGetDatastoreConnection
            /// </summary>
            [EnumMember(Value = "UnableToGetDatastoreConnection")]
            UnableToGetDatastoreConnection = 6,
            
            /// <summary>
            /// Enum Added for SourceSchemaChangesNotAllowed
            /// </summary>
            [EnumMember(Value = "SourceSchemaChangesNotAllowed")]
            SourceSchemaChangesNotAllowed = 7,
            
            /// <summary>
            /// Enum Added for InvalidPortalItemUrl
            /// </summary>
            [EnumMember(Value = "InvalidPortalItemUrl")]
            InvalidPortalItemUrl = 8,
            
            /// <summary>
            /// Enum Added for InvalidFirstStep
            /// </summary>
            [EnumMember(Value = "InvalidFirstStep")]
            InvalidFirstStep = 9,
            
            /// <summary>
            /// Enum Added for InvalidUserType
            /// </summary>
            [EnumMember(Value = "InvalidUserType")]
            InvalidUserType = 10,
            
            /// <summary>
            /// Enum Added for InvalidDiagramNameDuplicate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramNameDuplicate")]
            InvalidDiagramNameDuplicate = 11,
            
            /// <summary>
            /// Enum Added for InvalidDiagramNameDuplicateUpdate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramNameDuplicateUpdate")]
            InvalidDiagramNameDuplicateUpdate = 12,
            
            /// <summary>
            /// Enum Added for InvalidDiagramIdDuplicate
            /// </summary>
            [EnumMember(Value = "InvalidDiagramIdDuplicate")]
            InvalidDiagramIdDuplicate = 13,
            
            /// <summary>
            /// Enum Added for InvalidDiagramName
            /// </summary>
            [EnumMember(Value = "InvalidDiagramName")]
            InvalidDiagramName = 14,
            
            /// <summary>
            /// Enum Added for InvalidDiagramId
            /// </summary>
            [EnumMember(Value = "InvalidDiagramId")]
            InvalidDiagramId = 15,
            
            /// <summary>
            /// Enum Added for InvalidDiagramUnexpectedDecentralizedDataSources
            /// </summary>
            [EnumMember(Value = "InvalidDiagramUnexpectedDecentralizedDataSources")]
            InvalidDiagramUnexpectedDecentralizedDataSources = 16,
            
            /// <summary>
            /// Enum Added for InvalidDiagramUnexpectedCentralizedDataReferences
            /// </summary>
            [EnumMember(Value = "InvalidDiagramUnexpectedCentralizedDataReferences")]
            InvalidDiagramUnexpectedCentralizedDataReferences = 17,
            
            /// <summary>
            /// Enum Added for InvalidDiagramDuplicateDecentralizedDataSource
            /// </summary>
            [EnumMember(Value = "InvalidDiagramDuplicateDecentralizedDataSource")]
            InvalidDiagramDuplicateDecentralizedDataSource = 18,
            
            /// <summary>
            /// Enum Added for InvalidDiagramDuplicateCentralizedDataReference
            /// </summary>
            [EnumMember(Value = "InvalidDiagramDuplicateCentralizedDataReference")]
            InvalidDiagramDuplicateCentralizedDataReference = 19,
            
            /// <summary>
            /// Enum Added for InvalidDataSourceConfiguration
            /// </summary>
            [EnumMember(Value = "InvalidDataSourceConfiguration")]
            InvalidDataSourceConfiguration = 20,
            
            /// <summary>
            /// Enum Added for InvalidDiagramInvalidGpServiceDataReference
            /// </summary>
            [EnumMember(Value = "InvalidDiagramInvalidGpServiceDataReference")]
            InvalidDiagramInvalidGpServiceDataReference = 21,
            
            /// <summary>
            /// Enum Added for InvalidJobTemplateName
            /// </summary>
            [EnumMember(Value = "InvalidJobTemplateName")]
            InvalidJobTemplateName = 22,
            
            /// <summary>
            /// Enum Added for JobTemplateNotFound
            /// </summary>
            [EnumMember(Value = "JobTemplateNotFound")]
            JobTemplateNotFound = 23,
            
            /// <summary>
            /// Enum Added for JobTemplateInsufficientPrivilegesExtProperties
            /// </summary>
            [EnumMember(Value = "JobTemplateInsufficientPrivilegesExtProperties")]
            JobTemplateInsufficientPrivilegesExtProperties = 24,
            
            /// <summary>
            /// Enum Added for JobTemplateNotCreated
            /// </summary>
            [EnumMember(Value = "JobTemplateNotCreated")]
            JobTemplateNotCreated = 25,
            
            /// <summary>
            /// Enum Added for JobTemplateNameNotUnique
            /// </summary>
            [EnumMember(Value = "JobTemplateNameNotUnique")]
            JobTemplateNameNotUnique = 26,
            
            /// <summary>
            /// Enum Added for JobTemplateDuplicateId
            /// </summary>
            [EnumMember(Value = "JobTemplateDuplicateId")]
            JobTemplateDuplicateId = 27,
            
            /// <summary>
            /// Enum Added for JobTemplateExtPropertiesNotAllUpdated
            /// </summary>
            [EnumMember(Value = "JobTemplateExtPropertiesNotAllUpdated")]
            JobTemplateExtPropertiesNotAllUpdated = 28,
            
            /// <summary>
            /// Enum Added for JobTemplateNotDeleted
            /// </summary>
            [EnumMember(Value = "JobTemplateNotDeleted")]
            JobTemplateNotDeleted = 29,
            
            /// <summary>
            /// Enum Added for JobTemplatesNotDeleted
            /// </summary>
            [EnumMember(Value = "JobTemplatesNotDeleted")]
            JobTemplatesNotDeleted = 30,
            
            /// <summary>
            /// Enum Added for JobTemplateNotDeletedUsedInJobs
            /// </summary>
            [EnumMember(Value = "JobTemplateNotDeletedUsedInJobs")]
            JobTemplateNotDeletedUsedInJobs = 31,
            
            /// <summary>
            /// Enum Added for JobNotCreatedInvalidTemplateState
            /// </summary>
            [EnumMember(Value = "JobNotCreatedInvalidTemplateState")]
            JobNotCreatedInvalidTemplateState = 32,
            
            /// <summary>
            /// Enum Added for JobTemplateInvalidFinalJobStatus
            /// </summary>
            [EnumMember(Value = "JobTemplateInvalidFinalJobStatus")]
            JobTemplateInvalidFinalJobStatus = 33,
            
            /// <summary>
            /// Enum Added for JobTemplateInvalidInitialJobStatus
            /// </summary>
            [EnumMember(Value = "JobTemplateInvalidInitialJobStatus")]
            JobTemplateInvalidInitialJobStatus = 34,
            
            /// <summary>
            /// Enum Added for ExtPropertiesMissingAssociation
            /// </summary>
            [EnumMember(Value = "ExtPropertiesMissingAssociation")]
            ExtPropertiesMissingAssociation = 35,
            
            /// <summary>
            /// Enum Added for ExtPropertiesDuplicateTableNames
            /// </summary>
            [EnumMember(Value = "ExtPropertiesDuplicateTableNames")]
            ExtPropertiesDuplicateTableNames = 36,
            
            /// <summary>
            /// Enum Added for ExtPropertiesImportFailed
            /// </summary>
            [EnumMember(Value = "ExtPropertiesImportFailed")]
            ExtPropertiesImportFailed = 37,
            
            /// <summary>
            /// Enum Added for ExtPropertyTableMissingProperties
            /// </summary>
            [EnumMember(Value = "ExtPropertyTableMissingProperties")]
            ExtPropertyTableMissingProperties = 38,
            
            /// <summary>
            /// Enum Added for ExtPropertyTablesNotDeleted
            /// </summary>
            [EnumMember(Value = "ExtPropertyTablesNotDeleted")]
            ExtPropertyTablesNotDeleted = 39,
            
            /// <summary>
            /// Enum Added for ExtPropertyTableNameNotFound
            /// </summary>
            [EnumMember(Value = "ExtPropertyTableNameNotFound")]
            ExtPropertyTableNameNotFound = 40,
            
            /// <summary>
            /// Enum Added for ExtPropertyFeatureServiceIdInvalid
            /// </summary>
            [EnumMember(Value = "ExtPropertyFeatureServiceIdInvalid")]
            ExtPropertyFeatureServiceIdInvalid = 41,
            
            /// <summary>
            /// Enum Added for JobTemplateFailedInvalidExtProps
            /// </summary>
            [EnumMember(Value = "JobTemplateFailedInvalidExtProps")]
            JobTemplateFailedInvalidExtProps = 42,
            
            /// <summary>
            /// Enum Added for UnableToCreateExtPropTables
            /// </summary>
            [EnumMember(Value = "UnableToCreateExtPropTables")]
            UnableToCreateExtPropTables = 43,
            
            /// <summary>
            /// Enum Added for JobTemplateExtPropsNotUpdated
            /// </summary>
            [EnumMember(Value = "JobTemplateExtPropsNotUpdated")]
            JobTemplateExtPropsNotUpdated = 44,
            
            /// <summary>
            /// Enum Added for ExtPropsUnableToCreateDuplicateDetected
            /// </summary>
            [EnumMember(Value = "ExtPropsUnableToCreateDuplicateDetected")]
            ExtPropsUnableToCreateDuplicateDetected = 45,
            
            /// <summary>
            /// Enum Added for ExtPropsNotUpdated
            /// </summary>
            [EnumMember(Value = "ExtPropsNotUpdated")]
            ExtPropsNotUpdated = 46,
            
            /// <summary>
            /// Enum Added for ExtProps1MNotUpdated
            /// </summary>
            [EnumMember(Value = "ExtProps1MNotUpdated")]
            ExtProps1MNotUpdated = 47,
            
            /// <summary>
            /// Enum Added for InvalidDomainNameInvalid
            /// </summary>
            [EnumMember(Value = "InvalidDomainNameInvalid")]
            InvalidDomainNameInvalid = 48,
            
            /// <summary>
            /// Enum Added for InvalidDomainDataTypeInvalid
            /// </summary>
            [EnumMember(Value = "InvalidDomainDataTypeInvalid")]
            InvalidDomainDataTypeInvalid = 49,
            
            /// <summary>
            /// Enum Added for InvalidDomainFieldLengthRequired
            /// </summary>
            [EnumMember(Value = "InvalidDomainFieldLengthRequired")]
            InvalidDomainFieldLengthRequired = 50,
            
            /// <summary>
            /// Enum Added for InvalidDomainValueLength
            /// </summary>
            [EnumMember(Value = "InvalidDomainValueLength")]
            InvalidDomainValueLength = 51,
            
            /// <summary>
            /// Enum Added for AutomationUpdatesFailed
            /// </summary>
            [EnumMember(Value = "AutomationUpdatesFailed")]
            AutomationUpdatesFailed = 52,
            
            /// <summary>
            /// Enum Added for AutomationDetailsNotFound
            /// </summary>
            [EnumMember(Value = "AutomationDetailsNotFound")]
            AutomationDetailsNotFound = 53,
            
            /// <summary>
            /// Enum Added for AutomationDetailsEmpty
            /// </summary>
            [EnumMember(Value = "AutomationDetailsEmpty")]
            AutomationDetailsEmpty = 54,
            
            /// <summary>
            /// Enum Added for AutomationDetailsInvalidJson
            /// </summary>
            [EnumMember(Value = "AutomationDetailsInvalidJson")]
            AutomationDetailsInvalidJson = 55,
            
            /// <summary>
            /// Enum Added for AutomationTypeNotSupported
            /// </summary>
            [EnumMember(Value = "AutomationTypeNotSupported")]
            AutomationTypeNotSupported = 56,
            
            /// <summary>
            /// Enum Added for AutomationScheduleInvalid
            /// </summary>
            [EnumMember(Value = "AutomationScheduleInvalid")]
            AutomationScheduleInvalid = 57,
            
            /// <summary>
            /// Enum Added for InvalidHoldArguments
            /// </summary>
            [EnumMember(Value = "InvalidHoldArguments")]
            InvalidHoldArguments = 58,
            
            /// <summary>
            /// Enum Added for AssignmentFailedStepNotUpdated
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepNotUpdated")]
            AssignmentFailedStepNotUpdated = 59,
            
            /// <summary>
            /// Enum Added for AssignmentFailedStepNotCurrent
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepNotCurrent")]
            AssignmentFailedStepNotCurrent = 60,
            
            /// <summary>
            /// Enum Added for AssignmentFailedUserNotFound
            /// </summary>
            [EnumMember(Value = "AssignmentFailedUserNotFound")]
            AssignmentFailedUserNotFound = 61,
            
            /// <summary>
            /// Enum Added for AssignmentFailedGroupNotFound
            /// </summary>
            [EnumMember(Value = "AssignmentFailedGroupNotFound")]
            AssignmentFailedGroupNotFound = 62,
            
            /// <summary>
            /// Enum Added for AssignmentFailedInvalidUsername
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidUsername")]
            AssignmentFailedInvalidUsername = 63,
            
            /// <summary>
            /// Enum Added for AssignmentFailedInvalidGroupId
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidGroupId")]
            AssignmentFailedInvalidGroupId = 64,
            
            /// <summary>
            /// Enum Added for AssignmentFailedMultipleCurrentSteps
            /// </summary>
            [EnumMember(Value = "AssignmentFailedMultipleCurrentSteps")]
            AssignmentFailedMultipleCurrentSteps = 65,
            
            /// <summary>
            /// Enum Added for AssignmentFailedNoCurrentStep
            /// </summary>
            [EnumMember(Value = "AssignmentFailedNoCurrentStep")]
            AssignmentFailedNoCurrentStep = 66,
            
            /// <summary>
            /// Enum Added for AssignmentFailedNoAssignPrivileges
            /// </summary>
            [EnumMember(Value = "AssignmentFailedNoAssignPrivileges")]
            AssignmentFailedNoAssignPrivileges = 67,
            
            /// <summary>
            /// Enum Added for AssignmentFailedInvalidIndividualJobAssign
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidIndividualJobAssign")]
            AssignmentFailedInvalidIndividualJobAssign = 68,
            
            /// <summary>
            /// Enum Added for AssignmentFailedInvalidGroupJobAssign
            /// </summary>
            [EnumMember(Value = "AssignmentFailedInvalidGroupJobAssign")]
            AssignmentFailedInvalidGroupJobAssign = 69,
            
            /// <summary>
            /// Enum Added for AssignmentFailedUnknown
            /// </summary>
            [EnumMember(Value = "AssignmentFailedUnknown")]
            AssignmentFailedUnknown = 70,
            
            /// <summary>
            /// Enum Added for AssignmentFailedJobClosed
            /// </summary>
            [EnumMember(Value = "AssignmentFailedJobClosed")]
            AssignmentFailedJobClosed = 71,
            
            /// <summary>
            /// Enum Added for AssignmentFailedStepRunning
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepRunning")]
            AssignmentFailedStepRunning = 72,
            
            /// <summary>
            /// Enum Added for AssignmentFailedStepHeld
            /// </summary>
            [EnumMember(Value = "AssignmentFailedStepHeld")]
            AssignmentFailedStepHeld = 73,
            
            /// <summary>
            /// Enum Added for JobIdNotFound
            /// </summary>
            [EnumMember(Value = "JobIdNotFound")]
            JobIdNotFound = 74,
            
            /// <summary>
            /// Enum Added for JobIdsNotFound
            /// </summary>
            [EnumMember(Value = "JobIdsNotFound")]
            JobIdsNotFound = 75,
            
            /// <summary>
            /// Enum Added for JobNotFoundForDelete
            /// </summary>
            [EnumMember(Value = "JobNotFoundForDelete")]
            JobNotFoundForDelete = 76,
            
            /// <summary>
            /// Enum Added for JobNotFoundForUpgrade
            /// </summary>
            [EnumMember(Value = "JobNotFoundForUpgrade")]
            JobNotFoundForUpgrade = 77,
            
            /// <summary>
            /// Enum Added for JobLocationNotFound
            /// </summary>
            [EnumMember(Value = "JobLocationNotFound")]
            JobLocationNotFound = 78,
            
            /// <summary>
            /// Enum Added for JobLocationNoUpdatesFound
            /// </summary>
            [EnumMember(Value = "JobLocationNoUpdatesFound")]
            JobLocationNoUpdatesFound = 79,
            
            /// <summary>
            /// Enum Added for CreateJobNegative
            /// </summary>
            [EnumMember(Value = "CreateJobNegative")]
            CreateJobNegative = 80,
            
            /// <summary>
            /// Enum Added for CreateJobTooManyJobs
            /// </summary>
            [EnumMember(Value = "CreateJobTooManyJobs")]
            CreateJobTooManyJobs = 81,
            
            /// <summary>
            /// Enum Added for InvalidJobIdLength
            /// </summary>
            [EnumMember(Value = "InvalidJobIdLength")]
            InvalidJobIdLength = 82,
            
            /// <summary>
            /// Enum Added for CreateJobCannotSpecifyNumJobsWithJobId
            /// </summary>
            [EnumMember(Value = "CreateJobCannotSpecifyNumJobsWithJobId")]
            CreateJobCannotSpecifyNumJobsWithJobId = 83,
            
            /// <summary>
            /// Enum Added for CreateJobCannotSpecifyNumJobsWithArcadeList
            /// </summary>
            [EnumMember(Value = "CreateJobCannotSpecifyNumJobsWithArcadeList")]
            CreateJobCannotSpecifyNumJobsWithArcadeList = 84,
            
            /// <summary>
            /// Enum Added for CreateJobRecursiveCreation
            /// </summary>
            [EnumMember(Value = "CreateJobRecursiveCreation")]
            CreateJobRecursiveCreation = 85,
            
            /// <summary>
            /// Enum Added for JobNotAssignedOrOwnedByCurrentUser
            /// </summary>
            [EnumMember(Value = "JobNotAssignedOrOwnedByCurrentUser")]
            JobNotAssignedOrOwnedByCurrentUser = 86,
            
            /// <summary>
            /// Enum Added for JobUpdateFailedJobClosed
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedJobClosed")]
            JobUpdateFailedJobClosed = 87,
            
            /// <summary>
            /// Enum Added for JobUpdateFailedJobRunning
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedJobRunning")]
            JobUpdateFailedJobRunning = 88,
            
            /// <summary>
            /// Enum Added for JobUpdateFailedImproperFormat
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedImproperFormat")]
            JobUpdateFailedImproperFormat = 89,
            
            /// <summary>
            /// Enum Added for JobUpdateFailedInvalidField
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedInvalidField")]
            JobUpdateFailedInvalidField = 90,
            
            /// <summary>
            /// Enum Added for JobUpdateFailedInsufficientPrivileges
            /// </summary>
            [EnumMember(Value = "JobUpdateFailedInsufficientPrivileges")]
            JobUpdateFailedInsufficientPrivileges = 91,
            
            /// <summary>
            /// Enum Added for InvalidDataReferenceId
            /// </summary>
            [EnumMember(Value = "InvalidDataReferenceId")]
            InvalidDataReferenceId = 92,
            
            /// <summary>
            /// Enum Added for InvalidDataSourceName
            /// </summary>
            [EnumMember(Value = "InvalidDataSourceName")]
            InvalidDataSourceName = 93,
            
            /// <summary>
            /// Enum Added for InvalidVersionNameAndGuid
            /// </summary>
            [EnumMember(Value = "InvalidVersionNameAndGuid")]
            InvalidVersionNameAndGuid = 94,
            
            /// <summary>
            /// Enum Added for VersionsNotFound
            /// </summary>
            [EnumMember(Value = "VersionsNotFound")]
            VersionsNotFound = 95,
            
            /// <summary>
            /// Enum Added for ItemIdNotFound
            /// </summary>
            [EnumMember(Value = "ItemIdNotFound")]
            ItemIdNotFound = 96,
            
            /// <summary>
            /// Enum Added for DataSourceNotFound
            /// </summary>
            [EnumMember(Value = "DataSourceNotFound")]
            DataSourceNotFound = 97,
            
            /// <summary>
            /// Enum Added for DataSourceNotFoundArcade
            /// </summary>
            [EnumMember(Value = "DataSourceNotFoundArcade")]
            DataSourceNotFoundArcade = 98,
            
            /// <summary>
            /// Enum Added for DataSourceNotFoundSelectedSources
            /// </summary>
            [EnumMember(Value = "DataSourceNotFoundSelectedSources")]
            DataSourceNotFoundSelectedSources = 99,
            
            /// <summary>
            /// Enum Added for DataSourceUrlNotFound
            /// </summary>
            [EnumMember(Value = "DataSourceUrlNotFound")]
            DataSourceUrlNotFound = 100,
            
            /// <summary>
            /// Enum Added for DataSourcePrivateUrlNotFound
            /// </summary>
            [EnumMember(Value = "DataSourcePrivateUrlNotFound")]
            DataSourcePrivateUrlNotFound = 101,
            
            /// <summary>
            /// Enum Added for InvalidJobQueryOrSearch
            /// </summary>
            [EnumMember(Value = "InvalidJobQueryOrSearch")]
            InvalidJobQueryOrSearch = 102,
            
            /// <summary>
            /// Enum Added for InvalidJobQuery
            /// </summary>
            [EnumMember(Value = "InvalidJobQuery")]
            InvalidJobQuery = 103,
            
            /// <summary>
            /// Enum Added for DiagramNotFound
            /// </summary>
            [EnumMember(Value = "DiagramNotFound")]
            DiagramNotFound = 104,
            
            /// <summary>
            /// Enum Added for MissingPrivileges
            /// </summary>
            [EnumMember(Value = "MissingPrivileges")]
            MissingPrivileges = 105,
            
            /// <summary>
            /// Enum Added for NotAllowedToUpgrade
            /// </summary>
            [EnumMember(Value = "NotAllowedToUpgrade")]
            NotAllowedToUpgrade = 106,
            
            /// <summary>
            /// Enum Added for ClaimVersionFailed
            /// </summary>
            [EnumMember(Value = "ClaimVersionFailed")]
            ClaimVersionFailed = 107,
            
            /// <summary>
            /// Enum Added for VersionCouldNotBeLocated
            /// </summary>
            [EnumMember(Value = "VersionCouldNotBeLocated")]
            VersionCouldNotBeLocated = 108,
            
            /// <summary>
            /// Enum Added for VersionFingerprintDoesNotExist
            /// </summary>
            [EnumMember(Value = "VersionFingerprintDoesNotExist")]
            VersionFingerprintDoesNotExist = 109,
            
            /// <summary>
            /// Enum Added for VersionFingerprintIsInvalid
            /// </summary>
            [EnumMember(Value = "VersionFingerprintIsInvalid")]
            VersionFingerprintIsInvalid = 110,
            
            /// <summary>
            /// Enum Added for AttachmentStepNotActive
            /// </summary>
            [EnumMember(Value = "AttachmentStepNotActive")]
            AttachmentStepNotActive = 111,
            
            /// <summary>
            /// Enum Added for ExecuteProGpToolboxNotFound
            /// </summary>
            [EnumMember(Value = "ExecuteProGpToolboxNotFound")]
            ExecuteProGpToolboxNotFound = 112,
            
            /// <summary>
            /// Enum Added for ExportFailed
            /// </summary>
            [EnumMember(Value = "ExportFailed")]
            ExportFailed = 113,
            
            /// <summary>
            /// Enum Added for ExportFailedJobTemplatesNotFound
            /// </summary>
            [EnumMember(Value = "ExportFailedJobTemplatesNotFound")]
            ExportFailedJobTemplatesNotFound = 114,
            
            /// <summary>
            /// Enum Added for ExportFailedDiagramsNotFound
            /// </summary>
            [EnumMember(Value = "ExportFailedDiagramsNotFound")]
            ExportFailedDiagramsNotFound = 115,
            
            /// <summary>
            /// Enum Added for ExportFailedMissingDiagramIds
            /// </summary>
            [EnumMember(Value = "ExportFailedMissingDiagramIds")]
            ExportFailedMissingDiagramIds = 116,
            
            /// <summary>
            /// Enum Added for ExportIdNotFound
            /// </summary>
            [EnumMember(Value = "ExportIdNotFound")]
            ExportIdNotFound = 117,
            
            /// <summary>
            /// Enum Added for ExportDirectoryInvalidConfiguration
            /// </summary>
            [EnumMember(Value = "ExportDirectoryInvalidConfiguration")]
            ExportDirectoryInvalidConfiguration = 118,
            
            /// <summary>
            /// Enum Added for ExportFailedPassphraseNoLongerSupported
            /// </summary>
            [EnumMember(Value = "ExportFailedPassphraseNoLongerSupported")]
            ExportFailedPassphraseNoLongerSupported = 119,
            
            /// <summary>
            /// Enum Added for ImportFailed
            /// </summary>
            [EnumMember(Value = "ImportFailed")]
            ImportFailed = 120,
            
            /// <summary>
            /// Enum Added for ImportFailedInvalidMappingFile
            /// </summary>
            [EnumMember(Value = "ImportFailedInvalidMappingFile")]
            ImportFailedInvalidMappingFile = 121,
            
            /// <summary>
            /// Enum Added for ImportFailedEmptyRequiredField
            /// </summary>
            [EnumMember(Value = "ImportFailedEmptyRequiredField")]
            ImportFailedEmptyRequiredField = 122,
            
            /// <summary>
            /// Enum Added for ImportFailedMissingTargetGroupId
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingTargetGroupId")]
            ImportFailedMissingTargetGroupId = 123,
            
            /// <summary>
            /// Enum Added for ImportFailedOverwriteConfigurationWithPreserveValueFlag
            /// </summary>
            [EnumMember(Value = "ImportFailedOverwriteConfigurationWithPreserveValueFlag")]
            ImportFailedOverwriteConfigurationWithPreserveValueFlag = 124,
            
            /// <summary>
            /// Enum Added for ImportFailedInvalidPassphrase
            /// </summary>
            [EnumMember(Value = "ImportFailedInvalidPassphrase")]
            ImportFailedInvalidPassphrase = 125,
            
            /// <summary>
            /// Enum Added for ImportFailedMergeWithDecentralizedDiagram
            /// </summary>
            [EnumMember(Value = "ImportFailedMergeWithDecentralizedDiagram")]
            ImportFailedMergeWithDecentralizedDiagram = 126,
            
            /// <summary>
            /// Enum Added for ImportFailedCentralizedDataReferenceNotDefined
            /// </summary>
            [EnumMember(Value = "ImportFailedCentralizedDataReferenceNotDefined")]
            ImportFailedCentralizedDataReferenceNotDefined = 127,
            
            /// <summary>
            /// Enum Added for ImportFailedMissingExtPropertyPortalItemId
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingExtPropertyPortalItemId")]
            ImportFailedMissingExtPropertyPortalItemId = 128,
            
            /// <summary>
            /// Enum Added for ImportFailedMissingExtPropertyPortalUrl
            /// </summary>
            [EnumMember(Value = "ImportFailedMissingExtPropertyPortalUrl")]
            ImportFailedMissingExtPropertyPortalUrl = 129,
            
            /// <summary>
            /// Enum Added for ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch")]
            ImportFailedJobTemplateExtPropertyTableIdOrNameMismatch = 130,
            
            /// <summary>
            /// Enum Added for ImportFailedJobTemplateExtPropertyTableInvalid
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateExtPropertyTableInvalid")]
            ImportFailedJobTemplateExtPropertyTableInvalid = 131,
            
            /// <summary>
            /// Enum Added for ImportFailedJobTemplateAutomationFieldInvalid
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplateAutomationFieldInvalid")]
            ImportFailedJobTemplateAutomationFieldInvalid = 132,
            
            /// <summary>
            /// Enum Added for ImportFailedJobTemplatesNotAllImported
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplatesNotAllImported")]
            ImportFailedJobTemplatesNotAllImported = 133,
            
            /// <summary>
            /// Enum Added for ImportFailedJobTemplatesNoneImported
            /// </summary>
            [EnumMember(Value = "ImportFailedJobTemplatesNoneImported")]
            ImportFailedJobTemplatesNoneImported = 134,
            
            /// <summary>
            /// Enum Added for NoConfigFile
            /// </summary>
            [EnumMember(Value = "NoConfigFile")]
            NoConfigFile = 135,
            
            /// <summary>
            /// Enum Added for ConfigNewerSchema
            /// </summary>
            [EnumMember(Value = "ConfigNewerSchema")]
            ConfigNewerSchema = 136,
            
            /// <summary>
            /// Enum Added for CorruptConfiguration
            /// </summary>
            [EnumMember(Value = "CorruptConfiguration")]
            CorruptConfiguration = 137,
            
            /// <summary>
            /// Enum Added for ImportFailedJobsExist
            /// </summary>
            [EnumMember(Value = "ImportFailedJobsExist")]
            ImportFailedJobsExist = 138,
            
            /// <summary>
            /// Enum Added for JobsExistFailed
            /// </summary>
            [EnumMember(Value = "JobsExistFailed")]
            JobsExistFailed = 139,
            
            /// <summary>
            /// Enum Added for JobTemplateAutomationsNotAllImported
            /// </summary>
            [EnumMember(Value = "JobTemplateAutomationsNotAllImported")]
            JobTemplateAutomationsNotAllImported = 140,
            
            /// <summary>
            /// Enum Added for JobTemplateAutomationsNoneImported
            /// </summary>
            [EnumMember(Value = "JobTemplateAutomationsNoneImported")]
            JobTemplateAutomationsNoneImported = 141,
            
            /// <summary>
            /// Enum Added for JsonTransformFailed
            /// </summary>
            [EnumMember(Value = "JsonTransformFailed")]
            JsonTransformFailed = 142,
            
            /// <summary>
            /// Enum Added for ExtractChangesFailed
            /// </summary>
            [EnumMember(Value = "ExtractChangesFailed")]
            ExtractChangesFailed = 143,
            
            /// <summary>
            /// Enum Added for ExtractChangesFailedToGetResultUrl
            /// </summary>
            [EnumMember(Value = "ExtractChangesFailedToGetResultUrl")]
            ExtractChangesFailedToGetResultUrl = 144,
            
            /// <summary>
            /// Enum Added for WebsocketTokenError
            /// </summary>
            [EnumMember(Value = "WebsocketTokenError")]
            WebsocketTokenError = 145,
            
            /// <summary>
            /// Enum Added for InvalidToken
            /// </summary>
            [EnumMember(Value = "InvalidToken")]
            InvalidToken = 146,
            
            /// <summary>
            /// Enum Added for FailedToDeleteJobProgress
            /// </summary>
            [EnumMember(Value = "FailedToDeleteJobProgress")]
            FailedToDeleteJobProgress = 147,
            
            /// <summary>
            /// Enum Added for FailedToUpdateJobProgress
            /// </summary>
            [EnumMember(Value = "FailedToUpdateJobProgress")]
            FailedToUpdateJobProgress = 148,
            
            /// <summary>
            /// Enum Added for FailedToUploadFilePart
            /// </summary>
            [EnumMember(Value = "FailedToUploadFilePart")]
            FailedToUploadFilePart = 149,
            
            /// <summary>
            /// Enum Added for FailedToCommitUpload
            /// </summary>
            [EnumMember(Value = "FailedToCommitUpload")]
            FailedToCommitUpload = 150,
            
            /// <summary>
            /// Enum Added for FailedToRegisterUpload
            /// </summary>
            [EnumMember(Value = "FailedToRegisterUpload")]
            FailedToRegisterUpload = 151,
            
            /// <summary>
            /// Enum Added for FailedToUploadItem
            /// </summary>
            [EnumMember(Value = "FailedToUploadItem")]
            FailedToUploadItem = 152,
            
            /// <summary>
            /// Enum Added for FileTooLarge
            /// </summary>
            [EnumMember(Value = "FileTooLarge")]
            FileTooLarge = 153,
            
            /// <summary>
            /// Enum Added for AsyncInvalidStatusUrl
            /// </summary>
            [EnumMember(Value = "AsyncInvalidStatusUrl")]
            AsyncInvalidStatusUrl = 154,
            
            /// <summary>
            /// Enum Added for AsyncStatusTimeout
            /// </summary>
            [EnumMember(Value = "AsyncStatusTimeout")]
            AsyncStatusTimeout = 155,
            
            /// <summary>
            /// Enum Added for CurveGeometryNotSupported
            /// </summary>
            [EnumMember(Value = "CurveGeometryNotSupported")]
            CurveGeometryNotSupported = 156,
            
            /// <summary>
            /// Enum Added for GeometryCannotBeParsedToType
            /// </summary>
            [EnumMember(Value = "GeometryCannotBeParsedToType")]
            GeometryCannotBeParsedToType = 157,
            
            /// <summary>
            /// Enum Added for GeometryCannotBeParsed
            /// </summary>
            [EnumMember(Value = "GeometryCannotBeParsed")]
            GeometryCannotBeParsed = 158,
            
            /// <summary>
            /// Enum Added for ActivityRequiresAdvancedLicenseRole
            /// </summary>
            [EnumMember(Value = "ActivityRequiresAdvancedLicenseRole")]
            ActivityRequiresAdvancedLicenseRole = 159,
            
            /// <summary>
            /// Enum Added for ActivityInvalidMultipleJobs
            /// </summary>
            [EnumMember(Value = "ActivityInvalidMultipleJobs")]
            ActivityInvalidMultipleJobs = 160,
            
            /// <summary>
            /// Enum Added for ActionTypeNotSupportedWithActivity
            /// </summary>
            [EnumMember(Value = "ActionTypeNotSupportedWithActivity")]
            ActionTypeNotSupportedWithActivity = 161,
            
            /// <summary>
            /// Enum Added for ItemCreationStatusDoesNotExist
            /// </summary>
            [EnumMember(Value = "ItemCreationStatusDoesNotExist")]
            ItemCreationStatusDoesNotExist = 162,
            
            /// <summary>
            /// Enum Added for ItemCreationInsufficientPrivileges
            /// </summary>
            [EnumMember(Value = "ItemCreationInsufficientPrivileges")]
            ItemCreationInsufficientPrivileges = 163,
            
            /// <summary>
            /// Enum Added for ItemCreationOnlineOrgRestrictedState
            /// </summary>
            [EnumMember(Value = "ItemCreationOnlineOrgRestrictedState")]
            ItemCreationOnlineOrgRestrictedState = 164,
            
            /// <summary>
            /// Enum Added for ItemCreationFailed
            /// </summary>
            [EnumMember(Value = "ItemCreationFailed")]
            ItemCreationFailed = 165,
            
            /// <summary>
            /// Enum Added for ItemCreationFailedInvalidItem
            /// </summary>
            [EnumMember(Value = "ItemCreationFailedInvalidItem")]
            ItemCreationFailedInvalidItem = 166,
            
            /// <summary>
            /// Enum Added for ItemCreationInProgress
            /// </summary>
            [EnumMember(Value = "ItemCreationInProgress")]
            ItemCreationInProgress = 167,
            
            /// <summary>
            /// Enum Added for UnableToTransformViewJson
            /// </summary>
            [EnumMember(Value = "UnableToTransformViewJson")]
            UnableToTransformViewJson = 168,
            
            /// <summary>
            /// Enum Added for EmailSecretKeyNotFound
            /// </summary>
            [EnumMember(Value = "EmailSecretKeyNotFound")]
            EmailSecretKeyNotFound = 169,
            
            /// <summary>
            /// Enum Added for EmailRecipientsNotDefined
            /// </summary>
            [EnumMember(Value = "EmailRecipientsNotDefined")]
            EmailRecipientsNotDefined = 170,
            
            /// <summary>
            /// Enum Added for EmailSubjectInvalid
            /// </summary>
            [EnumMember(Value = "EmailSubjectInvalid")]
            EmailSubjectInvalid = 171,
            
            /// <summary>
            /// Enum Added for EmailBodyInvalid
            /// </summary>
            [EnumMember(Value = "EmailBodyInvalid")]
            EmailBodyInvalid = 172,
            
            /// <summary>
            /// Enum Added for EmailConfigurationInvalidForCustomSmtpProvider
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForCustomSmtpProvider")]
            EmailConfigurationInvalidForCustomSmtpProvider = 173,
            
            /// <summary>
            /// Enum Added for EmailConfigurationInvalidForEnterprise
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForEnterprise")]
            EmailConfigurationInvalidForEnterprise = 174,
            
            /// <summary>
            /// Enum Added for EmailConfigurationInvalidForOnline
            /// </summary>
            [EnumMember(Value = "EmailConfigurationInvalidForOnline")]
            EmailConfigurationInvalidForOnline = 175,
            
            /// <summary>
            /// Enum Added for EmailSendNotificationFailed
            /// </summary>
            [EnumMember(Value = "EmailSendNotificationFailed")]
            EmailSendNotificationFailed = 176,
            
            /// <summary>
            /// Enum Added for SmtpServerInvalid
            /// </summary>
            [EnumMember(Value = "SmtpServerInvalid")]
            SmtpServerInvalid = 177,
            
            /// <summary>
            /// Enum Added for SmtpPortInvalid
            /// </summary>
            [EnumMember(Value = "SmtpPortInvalid")]
            SmtpPortInvalid = 178,
            
            /// <summary>
            /// Enum Added for SmtpDefaultSenderEmailInvalid
            /// </summary>
            [EnumMember(Value = "SmtpDefaultSenderEmailInvalid")]
            SmtpDefaultSenderEmailInvalid = 179,
            
            /// <summary>
            /// Enum Added for WebRequestFailed
            /// </summary>
            [EnumMember(Value = "WebRequestFailed")]
            WebRequestFailed = 180,
            
            /// <summary>
            /// Enum Added for WebRequestBodyTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestBodyTooLong")]
            WebRequestBodyTooLong = 181,
            
            /// <summary>
            /// Enum Added for WebRequestFailedToSaveAttachmentTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestFailedToSaveAttachmentTooLong")]
            WebRequestFailedToSaveAttachmentTooLong = 182,
            
            /// <summary>
            /// Enum Added for WebRequestFailedToParseOutputsResponseTooLong
            /// </summary>
            [EnumMember(Value = "WebRequestFailedToParseOutputsResponseTooLong")]
            WebRequestFailedToParseOutputsResponseTooLong = 183,
            
            /// <summary>
            /// Enum Added for WebRequestUrlValidationEmptyUrl
            /// </summary>
            [EnumMember(Value = "WebRequestUrlValidationEmptyUrl")]
            WebRequestUrlValidationEmptyUrl = 184,
            
            /// <summary>
            /// Enum Added for WebRequestUrlValidationNotAllowed
            /// </summary>
            [EnumMember(Value = "WebRequestUrlValidationNotAllowed")]
            WebRequestUrlValidationNotAllowed = 185,
            
            /// <summary>
            /// Enum Added for SchemaUpgradeRequired
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeRequired")]
            SchemaUpgradeRequired = 186,
            
            /// <summary>
            /// Enum Added for SchemaUpgradeRequiredToUseFeature
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeRequiredToUseFeature")]
            SchemaUpgradeRequiredToUseFeature = 187,
            
            /// <summary>
            /// Enum Added for SchemaUpgradeNotSupported
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeNotSupported")]
            SchemaUpgradeNotSupported = 188,
            
            /// <summary>
            /// Enum Added for InvalidTimestampFormat
            /// </summary>
            [EnumMember(Value = "InvalidTimestampFormat")]
            InvalidTimestampFormat = 189,
            
            /// <summary>
            /// Enum Added for CleanupLogsFailed
            /// </summary>
            [EnumMember(Value = "CleanupLogsFailed")]
            CleanupLogsFailed = 190,
            
            /// <summary>
            /// Enum Added for ItemNotFound
            /// </summary>
            [EnumMember(Value = "ItemNotFound")]
            ItemNotFound = 191,
            
            /// <summary>
            /// Enum Added for JobArchived
            /// </summary>
            [EnumMember(Value = "JobArchived")]
            JobArchived = 192,
            
            /// <summary>
            /// Enum Added for ArchiveFailedToParse
            /// </summary>
            [EnumMember(Value = "ArchiveFailedToParse")]
            ArchiveFailedToParse = 193,
            
            /// <summary>
            /// Enum Added for ArchiveFailed
            /// </summary>
            [EnumMember(Value = "ArchiveFailed")]
            ArchiveFailed = 194,
            
            /// <summary>
            /// Enum Added for WebhooksUnsecureSettingDisabled
            /// </summary>
            [EnumMember(Value = "WebhooksUnsecureSettingDisabled")]
            WebhooksUnsecureSettingDisabled = 195,
            
            /// <summary>
            /// Enum Added for WebhooksMissingSignatureFormat
            /// </summary>
            [EnumMember(Value = "WebhooksMissingSignatureFormat")]
            WebhooksMissingSignatureFormat = 196,
            
            /// <summary>
            /// Enum Added for WebhooksMissingHeaderSecurityType
            /// </summary>
            [EnumMember(Value = "WebhooksMissingHeaderSecurityType")]
            WebhooksMissingHeaderSecurityType = 197,
            
            /// <summary>
            /// Enum Added for SchemaUpgradeFailed
            /// </summary>
            [EnumMember(Value = "SchemaUpgradeFailed")]
            SchemaUpgradeFailed = 198,
            
            /// <summary>
            /// Enum Added for UnableToCreateRelationship
            /// </summary>
            [EnumMember(Value = "UnableToCreateRelationship")]
            UnableToCreateRelationship = 199,
            
            /// <summary>
            /// Enum Added for PortalTaskLimitExceeded
            /// </summary>
            [EnumMember(Value = "PortalTaskLimitExceeded")]
            PortalTaskLimitExceeded = 200,
            
            /// <summary>
            /// Enum Added for PortalUnableToRetrieveWorkflowUrl
            /// </summary>
            [EnumMember(Value = "PortalUnableToRetrieveWorkflowUrl")]
            PortalUnableToRetrieveWorkflowUrl = 201,
            
            /// <summary>
            /// Enum Added for PortalUnableToRetrieveItem
            /// </summary>
            [EnumMember(Value = "PortalUnableToRetrieveItem")]
            PortalUnableToRetrieveItem = 202,
            
            /// <summary>
            /// Enum Added for UpgradeErrorAllClosed
            /// </summary>
            [EnumMember(Value = "UpgradeErrorAllClosed")]
            UpgradeErrorAllClosed = 203,
            
            /// <summary>
            /// Enum Added for UpgradeErrorMissingDiagram
            /// </summary>
            [EnumMember(Value = "UpgradeErrorMissingDiagram")]
            UpgradeErrorMissingDiagram = 204,
            
            /// <summary>
            /// Enum Added for UpgradeErrorRunning
            /// </summary>
            [EnumMember(Value = "UpgradeErrorRunning")]
            UpgradeErrorRunning = 205,
            
            /// <summary>
            /// Enum Added for UpgradeErrorRunningClosedMissing
            /// </summary>
            [EnumMember(Value = "UpgradeErrorRunningClosedMissing")]
            UpgradeErrorRunningClosedMissing = 206,
            
            /// <summary>
            /// Enum Added for UpgradeErrorMultiple
            /// </summary>
            [EnumMember(Value = "UpgradeErrorMultiple")]
            UpgradeErrorMultiple = 207,
            
            /// <summary>
            /// Enum Added for UpgradeErrorUpdateFailed
            /// </summary>
            [EnumMember(Value = "UpgradeErrorUpdateFailed")]
            UpgradeErrorUpdateFailed = 208,
            
            /// <summary>
            /// Enum Added for DeleteErrorRunning
            /// </summary>
            [EnumMember(Value = "DeleteErrorRunning")]
            DeleteErrorRunning = 209,
            
            /// <summary>
            /// Enum Added for DeleteError
            /// </summary>
            [EnumMember(Value = "DeleteError")]
            DeleteError = 210,
            
            /// <summary>
            /// Enum Added for CloseErrorRunning
            /// </summary>
            [EnumMember(Value = "CloseErrorRunning")]
            CloseErrorRunning = 211,
            
            /// <summary>
            /// Enum Added for ReopenError
            /// </summary>
            [EnumMember(Value = "ReopenError")]
            ReopenError = 212,
            
            /// <summary>
            /// Enum Added for ReopenErrorNoStep
            /// </summary>
            [EnumMember(Value = "ReopenErrorNoStep")]
            ReopenErrorNoStep = 213,
            
            /// <summary>
            /// Enum Added for ReopenErrorUpdateFailed
            /// </summary>
            [EnumMember(Value = "ReopenErrorUpdateFailed")]
            ReopenErrorUpdateFailed = 214,
            
            /// <summary>
            /// Enum Added for CloseErrorNoJobsClosed
            /// </summary>
            [EnumMember(Value = "CloseErrorNoJobsClosed")]
            CloseErrorNoJobsClosed = 215,
            
            /// <summary>
            /// Enum Added for CallFailedWithError
            /// </summary>
            [EnumMember(Value = "CallFailedWithError")]
            CallFailedWithError = 216,
            
            /// <summary>
            /// Enum Added for CallFailedWithMultipleErrors
            /// </summary>
            [EnumMember(Value = "CallFailedWithMultipleErrors")]
            CallFailedWithMultipleErrors = 217,
            
            /// <summary>
            /// Enum Added for CallFailedWithSuccessFalse
            /// </summary>
            [EnumMember(Value = "CallFailedWithSuccessFalse")]
            CallFailedWithSuccessFalse = 218,
            
            /// <summary>
            /// Enum Added for FeatureServiceCallFailedWithError
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithError")]
            FeatureServiceCallFailedWithError = 219,
            
            /// <summary>
            /// Enum Added for FeatureServiceCallFailedWithMultipleErrors
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithMultipleErrors")]
            FeatureServiceCallFailedWithMultipleErrors = 220,
            
            /// <summary>
            /// Enum Added for FeatureServiceCallFailedWithSuccessFalse
            /// </summary>
            [EnumMember(Value = "FeatureServiceCallFailedWithSuccessFalse")]
            FeatureServiceCallFailedWithSuccessFalse = 221,
            
            /// <summary>
            /// Enum Added for ResponseUnableToReadJson
            /// </summary>
            [EnumMember(Value = "ResponseUnableToReadJson")]
            ResponseUnableToReadJson = 222,
            
            /// <summary>
            /// Enum Added for ResponseFailed
            /// </summary>
            [EnumMember(Value = "ResponseFailed")]
            ResponseFailed = 223,
            
            /// <summary>
            /// Enum Added for UnableToReadViewJson
            /// </summary>
            [EnumMember(Value = "UnableToReadViewJson")]
            UnableToReadViewJson = 224,
            
            /// <summary>
            /// Enum Added for UnableToOpenViewLayerDefinition
            /// </summary>
            [EnumMember(Value = "UnableToOpenViewLayerDefinition")]
            UnableToOpenViewLayerDefinition = 225,
            
            /// <summary>
            /// Enum Added for UnableToCreateViewsInService
            /// </summary>
            [EnumMember(Value = "UnableToCreateViewsInService")]
            UnableToCreateViewsInService = 226,
            
            /// <summary>
            /// Enum Added for UnableToAddLocationLayersToView
            /// </summary>
            [EnumMember(Value = "UnableToAddLocationLayersToView")]
            UnableToAddLocationLayersToView = 227,
            
            /// <summary>
            /// Enum Added for NotAllViewsAdded
            /// </summary>
            [EnumMember(Value = "NotAllViewsAdded")]
            NotAllViewsAdded = 228,
            
            /// <summary>
            /// Enum Added for UnableToRecreateViews
            /// </summary>
            [EnumMember(Value = "UnableToRecreateViews")]
            UnableToRecreateViews = 229,
            
            /// <summary>
            /// Enum Added for UnableToRecreateLocationView
            /// </summary>
            [EnumMember(Value = "UnableToRecreateLocationView")]
            UnableToRecreateLocationView = 230,
            
            /// <summary>
            /// Enum Added for UnableToRecreateExtPropSearchView
            /// </summary>
            [EnumMember(Value = "UnableToRecreateExtPropSearchView")]
            UnableToRecreateExtPropSearchView = 231,
            
            /// <summary>
            /// Enum Added for UnableToRemoveLocationLayersFromView
            /// </summary>
            [EnumMember(Value = "UnableToRemoveLocationLayersFromView")]
            UnableToRemoveLocationLayersFromView = 232,
            
            /// <summary>
            /// Enum Added for UnableToRemoveViews
            /// </summary>
            [EnumMember(Value = "UnableToRemoveViews")]
            UnableToRemoveViews = 233,
            
            /// <summary>
            /// Enum Added for UnableToRemoveAllViews
            /// </summary>
            [EnumMember(Value = "UnableToRemoveAllViews")]
            UnableToRemoveAllViews = 234,
            
            /// <summary>
            /// Enum Added for UnableToRemoveExtPropSearchView
            /// </summary>
            [EnumMember(Value = "UnableToRemoveExtPropSearchView")]
            UnableToRemoveExtPropSearchView = 235,
            
            /// <summary>
            /// Enum Added for UnableToRetrieveCurrentUserInfo
            /// </summary>
            [EnumMember(Value = "UnableToRetrieveCurrentUserInfo")]
            UnableToRetrieveCurrentUserInfo = 236,
            
            /// <summary>
            /// Enum Added for UnableToGetLatestJobProgress
            /// </summary>
            [EnumMember(Value = "UnableToGetLatestJobProgress")]
            UnableToGetLatestJobProgress = 237,
            
            /// <summary>
            /// Enum Added for UnableToGetHoldFromJobProgress
            /// </summary>
            [EnumMember(Value = "UnableToGetHoldFromJobProgress")]
            UnableToGetHoldFromJobProgress = 238,
            
            /// <summary>
            /// Enum Added for InvalidDatastoreResponseFromFeatureLayer
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseFromFeatureLayer")]
            InvalidDatastoreResponseFromFeatureLayer = 239,
            
            /// <summary>
            /// Enum Added for InvalidDatastoreResponseMissingField
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseMissingField")]
            InvalidDatastoreResponseMissingField = 240,
            
            /// <summary>
            /// Enum Added for InvalidDatastoreResponse
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponse")]
            InvalidDatastoreResponse = 241,
            
            /// <summary>
            /// Enum Added for InvalidDatastoreResponseCount
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseCount")]
            InvalidDatastoreResponseCount = 242,
            
            /// <summary>
            /// Enum Added for InvalidDatastoreResponseFromAddFeatures
            /// </summary>
            [EnumMember(Value = "InvalidDatastoreResponseFromAddFeatures")]
            InvalidDatastoreResponseFromAddFeatures = 243,
            
            /// <summary>
            /// Enum Added for UnableToApplyEdits
            /// </summary>
            [EnumMember(Value = "UnableToApplyEdits")]
            UnableToApplyEdits = 244,
            
            /// <summary>
            /// Enum Added for UnableToModifyEditorTracking
            /// </summary>
            [EnumMember(Value = "UnableToModifyEditorTracking")]
            UnableToModifyEditorTracking = 245,
            
            /// <summary>
            /// Enum Added for UnableToModifyOwnershipAccessControl
            /// </summary>
            [EnumMember(Value = "UnableToModifyOwnershipAccessControl")]
            UnableToModifyOwnershipAccessControl = 246,
            
            /// <summary>
            /// Enum Added for UnableToDisableEditing
            /// </summary>
            [EnumMember(Value = "UnableToDisableEditing")]
            UnableToDisableEditing = 247,
            
            /// <summary>
            /// Enum Added for UnableToUpdateSourceSchemaChangesAllowed
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSourceSchemaChangesAllowed")]
            UnableToUpdateSourceSchemaChangesAllowed = 248,
            
            /// <summary>
            /// Enum Added for UnableToCopyFields
            /// </summary>
            [EnumMember(Value = "UnableToCopyFields")]
            UnableToCopyFields = 249,
            
            /// <summary>
            /// Enum Added for UnableToUpdateSchemaVersionSetting
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSchemaVersionSetting")]
            UnableToUpdateSchemaVersionSetting = 250,
            
            /// <summary>
            /// Enum Added for UnableToSaveSearch
            /// </summary>
            [EnumMember(Value = "UnableToSaveSearch")]
            UnableToSaveSearch = 251,
            
            /// <summary>
            /// Enum Added for UnableToUpdateSearch
            /// </summary>
            [EnumMember(Value = "UnableToUpdateSearch")]
            UnableToUpdateSearch = 252,
            
            /// <summary>
            /// Enum Added for UnableToSaveTemplate
            /// </summary>
            [EnumMember(Value = "UnableToSaveTemplate")]
            UnableToSaveTemplate = 253,
            
            /// <summary>
            /// Enum Added for UnableToUpdateTemplate
            /// </summary>
            [EnumMember(Value = "UnableToUpdateTemplate")]
            UnableToUpdateTemplate = 254,
            
            /// <summary>
            /// Enum Added for UnableToAddJobComment
            /// </summary>
            [EnumMember(Value = "UnableToAddJobComment")]
            UnableToAddJobComment = 255,
            
            /// <summary>
            /// Enum Added for InvalidFeatureLayer
            /// </summary>
            [EnumMember(Value = "InvalidFeatureLayer")]
            InvalidFeatureLayer = 256,
            
            /// <summary>
            /// Enum Added for FailedToAddNewLayers
            /// </summary>
            [EnumMember(Value = "FailedToAddNewLayers")]
            FailedToAddNewLayers = 257,
            
            /// <summary>
            /// Enum Added for FailedToCreateSchema
            /// </summary>
            [EnumMember(Value = "FailedToCreateSchema")]
            FailedToCreateSchema = 258,
            
            /// <summary>
            /// Enum Added for FailedToCreateSchemaViews
            /// </summary>
            [EnumMember(Value = "FailedToCreateSchemaViews")]
            FailedToCreateSchemaViews = 259,
            
            /// <summary>
            /// Enum Added for FailedToLoadData
            /// </summary>
            [EnumMember(Value = "FailedToLoadData")]
            FailedToLoadData = 260,
            
            /// <summary>
            /// Enum Added for WorkflowSchemaHasUnexpectedRelatedItems
            /// </summary>
            [EnumMember(Value = "WorkflowSchemaHasUnexpectedRelatedItems")]
            WorkflowSchemaHasUnexpectedRelatedItems = 261,
            
            /// <summary>
            /// Enum Added for UpgradeSchemaPartialSuccess
            /// </summary>
            [EnumMember(Value = "UpgradeSchemaPartialSuccess")]
            UpgradeSchemaPartialSuccess = 262,
            
            /// <summary>
            /// Enum Added for MissingRequiredParameter
            /// </summary>
            [EnumMember(Value = "MissingRequiredParameter")]
            MissingRequiredParameter = 263
        }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name="name", EmitDefaultValue=true)]
        public NameEnum? Name { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestErrorInfo" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected EsriWorkflowModelsRestErrorInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestErrorInfo" /> class.
        /// </summary>
        /// <param name="message">message (required).</param>
        /// <param name="name">name.</param>
        /// <param name="details">details.</param>
        public EsriWorkflowModelsRestErrorInfo(string message = default(string), NameEnum? name = default(NameEnum?), List<string> details = default(List<string>))
        {
            // to ensure "message" is required (not null)
            if (message == null)
            {
                // Only this constructor enforces a non-null Message. The Message setter and the
                // protected parameterless constructor marked for JSON both accept null, so an
                // instance built by deserialization or changed later can still hold a null
                // Message. The parameter defaults to null, so calling this constructor without a
                // message throws.
                throw new InvalidDataException("message is a required property for EsriWorkflowModelsRestErrorInfo and cannot be null");
            }
            else
            {
                this.Message = message;
            }
            // Name and Details may be null. Name stays null when the error kind is not given, and
            // NameEnum has no member with the value 0. The caller's list is stored by reference,
            // so later changes to that list show through Details and change Equals and GetHashCode
            // results. Newtonsoft's StringEnumConverter turns each NameEnum member into the string
            // from its EnumMember attribute, and a name string not listed here cannot be read into
            // Name.
            this.Name = name;
            this.Details = details;
            this.Name = name;
            this.Details = details;
        }

        /// <summary>
        /// Gets or Sets Message
        /// </summary>
        [DataMember(Name="message", EmitDefaultValue=true)]
        public string Message { get; set; }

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
            // Lines end with "\n" on every platform, not with Environment.NewLine. A null Message
            // or Name appends nothing, so the label is followed directly by the line end.
            var sb = new StringBuilder();
            sb.Append("class EsriWorkflowModelsRestErrorInfo {\n");
            sb.Append("  Message: ").Append(Message).Append("\n");
            sb.Append("  Name: ").Append(Name).Append("\n");
            sb.Append("  Details: ").Append(Details).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honours the DataContract and DataMember attributes, so the keys are
            // written as "message", "name" and "details". Name is written as its EnumMember
            // string, for example "InvalidToken", rather than as a number. Null properties are
            // written as JSON null under the default serializer settings. The method is virtual so
            // a derived type can change the output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null both for a null argument and for any object that is not this
            // type or a type derived from it. Either case falls through to the typed overload and
            // returns false.
            return this.Equals(input as EsriWorkflowModelsRestErrorInfo);
        }

        /// <summary>
        /// Returns true if EsriWorkflowModelsRestErrorInfo instances are equal
        /// </summary>
        /// <param name="input">Instance of EsriWorkflowModelsRestErrorInfo to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EsriWorkflowModelsRestErrorInfo input)
        {
            // The class declares no == operator, so this is a reference check against null. It
            // never recurses into Equals.
            if (input == null)
                return false;

            // Two instances are equal when all three fields match. Message uses string equality,
            // which is ordinal and case-sensitive. Name matches when both are null or both hold
            // the same member. Details matches when both are the same reference or both are null.
            // Otherwise both lists must be non-null and hold equal strings in the same order.
            // Because && binds tighter than ||, the three Details checks after the first || form
            // one group. A null list never equals an empty list, and ["a", "b"] does not equal
            // ["b", "a"].
            return 
                (
                    this.Message == input.Message ||
                    (this.Message != null &&
                    this.Message.Equals(input.Message))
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
            // The seed of 41 and multiplier of 59 keep a field's position in the result. A null
            // field is skipped rather than counted as zero, so an instance with every field null
            // hashes to 41. With only Name set to UnableToDetermineHostingServer, whose underlying
            // value is 1, the result is 41 * 59 + 1 = 2420. Unchecked arithmetic lets long Message
            // values wrap around instead of throwing OverflowException.
            unchecked // Overflow is fine, just wrap
            {
                int hashCode = 41;
                if (this.Message != null)
                    hashCode = hashCode * 59 + this.Message.GetHashCode();
                // On the nullable Name, comparing to null tests HasValue. GetHashCode of the enum
                // is its underlying int, so members 1 to 263 hash to their own numbers.
                if (this.Name != null)
                    hashCode = hashCode * 59 + this.Name.GetHashCode();
                if (this.Details != null)
                    foreach (var detail in this.Details)
                        hashCode = hashCode * 59 + (detail == null ? 0 : detail.GetHashCode());
                // The result depends only on which fields are non-null and the hash codes of their
                // values, so it is stable only while those fields do not change. An instance used as a
                // dictionary key must not be changed afterwards.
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
            // This returns an empty sequence, so DataAnnotations validation never reports an error
            // for this type. The only rule on Message is the null check in the public constructor.
            yield break;
        }
    }
}
