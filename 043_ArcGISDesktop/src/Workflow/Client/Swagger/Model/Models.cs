using System;
using System.Collections.Generic;

// The request and response bodies of the workflow server's API: the members that the program reads or sets.
namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    internal class AddJobCommentResponse
    {
    }

    internal class ArcadeExpressionResult
    {
    }

    internal class CreateAutomationsResponse
    {
    }

    internal class CreateJobOverrides
    {
    }

    internal class CreateJobTemplateResponse
    {
    }

    internal class CreateSavedSearchResponse
    {
    }

    internal class CreateTemplateResponse
    {
    }

    internal class DiagramDescriptions
    {
    }

    internal class EsriWorkflowModelsArcadeArcadeExpression
    {
    }

    internal class EsriWorkflowModelsDaDataStoreSettingValue
    {
    }

    internal class EsriWorkflowModelsDaDataStoreSettings
    {
    }

    internal class EsriWorkflowModelsPortalUserDescription
    {
    }

    internal class EsriWorkflowModelsRestActiveVersion
    {
    }

    internal class EsriWorkflowModelsRestAssignmentBody
    {
    }

    internal class EsriWorkflowModelsRestAutomationDetails
    {
    }

    internal class EsriWorkflowModelsRestAutomationRequestBody
    {
    }

    internal class EsriWorkflowModelsRestCreateItemResponse
    {
    }

    internal class EsriWorkflowModelsRestCreateJobsResponse
    {
    }

    internal class EsriWorkflowModelsRestCreateWorkflowItemParameters
    {
    }

    internal class EsriWorkflowModelsRestCurrentStep
    {
    }

    internal class EsriWorkflowModelsRestDiagramDiagram
    {
    }

    internal class EsriWorkflowModelsRestDiagramUpgradedDiagramResponse
    {
    }

    internal class EsriWorkflowModelsRestDiagramWorkflowDiagram
    {
    }

    internal class EsriWorkflowModelsRestExportSettings
    {
    }

    internal class EsriWorkflowModelsRestExtendedPropertyDefinition
    {
    }

    internal class EsriWorkflowModelsRestFeatureServiceProperties
    {
    }

    internal class EsriWorkflowModelsRestGetLogsResponse
    {
    }

    internal class EsriWorkflowModelsRestGroupRoleMembership
    {
    }

    internal class EsriWorkflowModelsRestGroupRoleMembershipChanges
    {
    }

    internal class EsriWorkflowModelsRestHold
    {
    }

    internal class EsriWorkflowModelsRestJobActionBody
    {
    }

    internal class EsriWorkflowModelsRestJobActionResponse
    {
    }

    internal class EsriWorkflowModelsRestJobAttachmentLinkedBody
    {
    }

    internal class EsriWorkflowModelsRestJobExtendedPropertyTable
    {
    }

    internal class EsriWorkflowModelsRestJobManageBody
    {
    }

    internal class EsriWorkflowModelsRestJobQuery
    {
    }

    internal class EsriWorkflowModelsRestJobQueryResult
    {
    }

    internal class EsriWorkflowModelsRestJobRelatedPropertyTable
    {
    }

    internal class EsriWorkflowModelsRestJobStatistics
    {
    }

    internal class EsriWorkflowModelsRestJobStatisticsQuery
    {
    }

    internal class EsriWorkflowModelsRestJobTemplate
    {
    }

    internal class EsriWorkflowModelsRestLocation
    {
    }

    internal class EsriWorkflowModelsRestLocationBody
    {
    }

    internal class EsriWorkflowModelsRestRole
    {
    }

    internal class EsriWorkflowModelsRestSavedSearch
    {
    }

    internal class EsriWorkflowModelsRestTemplate
    {
    }

    internal class EsriWorkflowModelsRestTemplateDescription
    {
    }

    internal class EsriWorkflowModelsRestTestWebRequest
    {
    }

    internal class EsriWorkflowModelsRestUser
    {
    }

    internal class EsriWorkflowModelsRestWebRequestResponse
    {
    }

    internal class ExportAsyncResponse
    {
    }

    internal class Found
    {
    }

    internal class GroupIds
    {
    }

    internal class Groups
    {
    }

    internal class JobAttachmentDescriptions
    {
    }

    internal class JobAttachmentLinkedResults
    {
    }

    internal class JobAttachmentResult
    {
    }

    internal class JobComment
    {
    }

    internal class JobComments
    {
    }

    internal class JobHistoryRecords
    {
    }

    internal class JobOverrides
    {
    }

    internal class JobTemplateDescriptions
    {
    }

    internal class Lookups
    {
    }

    internal class Success
    {
    }

}

namespace Swagger.ArcGISREST.Client { }
namespace ArcGIS.Desktop.Workflow.Client.Swagger.CodeGenClientUtilities { }
