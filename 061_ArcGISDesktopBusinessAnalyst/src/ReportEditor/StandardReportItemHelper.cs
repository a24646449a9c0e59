/*
 * Answers item and resource requests for a standard report template stored locally with a dataset.
 * Each lookup finds the dataset's Standard report collection and resolves the template by ID; the
 * static using of DataCollectionService lets GetReportTemplates be called unqualified. A resource
 * comes back as the file's bytes on disk, metadata.xml included, with no rewriting. A missing
 * template or a failed read yields null.
 */
using ServiceContracts;
using System;
using System.IO;
using static ArcGIS.Desktop.BusinessAnalyst.ReportEditor.DataCollectionService;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
    internal class StandardReportItemHelper : TemplateItem
    {
        public StandardReportItemHelper(string id, string datasetID, BAWebAppMessageJson parameters)
        {
            id_ = id;
            datasetID_ = datasetID;
            parameters_ = parameters;
        }

        public override string AddItem()
        {
            throw new NotImplementedException();
        }

        public override string DeleteItem()
        {
            throw new NotImplementedException();
        }

        public override string GetAllResourcesJson()
        {
            var templateCollection = GetReportTemplates().GetLocalReportTemplates(datasetID_, LocalReportsType.Standard);
            var templateIndex = templateCollection.GetReportTemplateIndexById(id_);
            // An unknown template ID gives a JSON error body as the return value rather than an
            // exception.
            if (templateIndex < 0)
            {
                return "{ \"error\":{ \"code\":400,\"messageCode\":\"CONT_0001\",\"message\":\"Item does not exist or is inaccessible.\",\"details\":[]}}";
            }

            return GetAllTemplateResourcesJson(templateCollection, templateIndex);
        }

        public override string GetItemResourceJson()
        {
            return GetItemResourceJson(id_);
        }

        public override string GetItemDataJson()
        {
            throw new NotImplementedException();
        }

        public override string GetItemJson()
        {
            return CreateItemJson(id_, content_);
        }

        public override string UpdateItemJson()
        {
            throw new NotImplementedException();
        }

        protected override byte[] ReadInfographicTemplateResource(string id, string resourceName)
        {
            // Templates for infographics are located on disk and provide the services with
            // information describing the template, i.e. thumbnail image, name, description, etc.
            byte[] bytes = null;
            var templateCollection = GetReportTemplates().GetLocalReportTemplates(datasetID_, LocalReportsType.Standard);
            // The lookup uses the id parameter, not id_, so a resource of any template in the
            // dataset's Standard collection can be read, not only this item's.
            var templateIndex = templateCollection.GetReportTemplateIndexById(id);
            if (templateIndex < 0)
                return null;

            var templateResources = templateCollection.GetReportTemplateResources(templateIndex);
            // Exceptions from an unknown resource name or an unreadable file are swallowed,
            // leaving bytes null.
            try
            {
                var resourceIndex = templateResources.FindResourceByName(resourceName);
                bytes = File.ReadAllBytes(templateResources.GetResourcePath(resourceIndex));
            }
            catch
            { }

            return bytes;
        }
    }

}
