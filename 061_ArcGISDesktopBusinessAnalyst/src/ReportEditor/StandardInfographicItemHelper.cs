/*
 * Answers item and resource requests for an infographic template stored locally with a dataset.
 * Templates are found by dataset ID and template ID through DataCollectionService, and
 * GetAllResourcesJson answers a missing template with a JSON error body. When the resource file
 * named metadata.xml is read, it is parsed and its map layers receive a MapName attribute matched
 * from the constructor's basemap dictionary; other resources return as stored.
 * CreateInfographicsContent builds the item content dictionary separately, stamping country and
 * hierarchy onto the template's properties.
 */
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
    internal class StandardInfographicItemHelper : TemplateItem
    {
        /// <summary>
        /// Only the values are consulted when matching layers; the keys are ignored. A null
        /// dictionary makes UpdateBasemaps throw, which the catch in
        /// ReadInfographicTemplateResource turns into a null resource.
        /// </summary>
        Dictionary<string, string> basemapId2Name_;

        internal static Dictionary<string, object> CreateInfographicsContent(ReportTemplate template, string countryID, string hierarchyID)
        {
            var content = CreateTemplateContent(template, template.Id);

            // The indexer throws if content has no "properties" key, while a value that is not a
            // Dictionary<string, object> is skipped by the as-cast. countries and coverage both
            // receive the same country ID.
            var properties = content["properties"] as Dictionary<string, object>;
            if (properties != null)
            {
                properties["countries"] = countryID;
                properties["coverage"] = countryID;
                properties["hierarchy"] = hierarchyID;
            }

            // owner and access are overwritten with fixed values, whatever the template content
            // held.
            content["owner"] = "demo_owner";
            content["access"] = "public";
            return content;
        }

        public StandardInfographicItemHelper(string id, string datasetID, Dictionary<string, object> content, BAWebAppMessageJson parameters, Dictionary<string, string> basemapId2Name)
        {
            id_ = id;
            datasetID_ = datasetID;
            content_ = content;
            parameters_ = parameters;
            basemapId2Name_ = basemapId2Name;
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
            var templateCollection = DataCollectionService.GetReportTemplates().GetLocalReportTemplates(datasetID_, LocalReportsType.StandardInfographics);
            var templateIndex = templateCollection.GetReportTemplateIndexById(id_);
            // A template not found for this dataset yields a JSON error object as the return
            // value, so callers receive text in both cases.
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
            byte[] bytes = null;
            var templateCollection = DataCollectionService.GetReportTemplates().GetLocalReportTemplates(datasetID_, LocalReportsType.StandardInfographics);
            var templateIndex = templateCollection.GetReportTemplateIndexById(id);
            if (templateIndex < 0)
                return null;

            var templateResources = templateCollection.GetReportTemplateResources(templateIndex);
            // Any failure inside the try, such as an unknown resource name, a missing file or
            // malformed XML, is swallowed and the method returns null.
            try
            {
                var resourceIndex = templateResources.FindResourceByName(resourceName);

                var resourcePath = templateResources.GetResourcePath(resourceIndex);
                // The comparison is exact and case-sensitive, so a resource named Metadata.xml is
                // returned unmodified.
                if (Path.GetFileName(resourcePath) == "metadata.xml")
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(resourcePath);
                    XmlElement root = xmlDoc.DocumentElement;

                    UpdateBasemaps(xmlDoc, root);

                    // The XML is written out as UTF-8 bytes, so the result is
                    // text rather than the original file bytes.
                    using (MemoryStream ms = new MemoryStream())
                    using (XmlWriter xw = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    {
                        // XmlWriter buffers its output; without Flush the MemoryStream could still
                        // be empty or incomplete when ToArray copies it.
                        xmlDoc.WriteTo(xw);
                        xw.Flush();

                        bytes = ms.ToArray();
                    }
                }
                else
                {
                    bytes = File.ReadAllBytes(resourcePath);
                }
            }
            catch
            { }

            return bytes;
        }

        private void UpdateBasemaps(XmlDocument xmlDoc, XmlElement root)
        {
            // This might not be required.  It was being used to fix the basemap ids.  But these are now being taken care of
            // elswhere.
            XmlNodeList? layerNodes = root.SelectNodes("//DataCollection/Calculators/Maps/Fields/Map/Layers/Layer");
            if (layerNodes != null)
            {
                foreach (XmlNode layerNode in layerNodes)
                {
                    // Layers that already carry MapName are left alone, so running this twice adds
                    // no duplicate attribute.
                    if (layerNode.Attributes != null && layerNode.Attributes["MapName"] == null)
                    {
                        XmlAttribute? portalItemIDAttr = layerNode.Attributes["PortalItemId"];
                        if (portalItemIDAttr != null)
                        {
                            var portalId = "";
                            // Braces are removed and the last colon-separated token is kept, so a
                            // PortalItemId of {ab:cd} gives cd. A value that ends in a colon or is
                            // only braces gives an empty ID, and the layer is skipped.
                            var tokens = portalItemIDAttr.Value.Replace("{", "").Replace("}", "").Split(":");
                            if (tokens.Length > 0)
                            {
                                portalId = tokens.Last();
                            }

                            if (!string.IsNullOrEmpty(portalId))
                            {
                                foreach (var pair in basemapId2Name_)
                                {
                                    // Underscores are stripped from the name before a
                                    // case-insensitive substring test. For ID mapa, the value
                                    // Base_Map_A becomes BaseMapA and matches, and the unstripped
                                    // Base_Map_A is written. The break keeps only the first match
                                    // in the dictionary's enumeration order.
                                    if (pair.Value.Replace("_", "").Contains(portalId, StringComparison.OrdinalIgnoreCase))
                                    {
                                        XmlAttribute basemapName = xmlDoc.CreateAttribute("MapName");
                                        basemapName.Value = pair.Value;
                                        layerNode?.Attributes?.Append(basemapName);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

}
