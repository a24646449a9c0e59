using System.Collections.Generic;
using System.IO;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
  /// <summary>
  /// An item served from a dataset's installed report templates: its resources are the template's
  /// files.
  /// </summary>
  internal abstract class TemplateItem : ItemHelper
  {
    protected string datasetID_;

    /// <summary>The bytes of a resource of the template, or null where there is none.</summary>
    protected abstract byte[] ReadInfographicTemplateResource(string id, string resourceName);

    /// <summary>The item content of a template: its id, name and title, and its properties.</summary>
    internal static Dictionary<string, object> CreateTemplateContent(ReportTemplate template, string id)
    {
      return new Dictionary<string, object>
      {
        ["id"] = id,
        ["name"] = template.Name,
        ["title"] = string.IsNullOrEmpty(template.Title) ? template.Name : template.Title,
        ["properties"] = new Dictionary<string, object>()
      };
    }

    /// <summary>
    /// The template's resources as one page (the form SdcxItemHelper answers with): each file's name
    /// and size.
    /// </summary>
    protected static string GetAllTemplateResourcesJson(IReportTemplateCollection templateCollection, long templateIndex)
    {
      IReportTemplateResources resources = templateCollection.GetReportTemplateResources(templateIndex);
      var items = new List<string>();
      for (long i = 0; i < resources.Count; i++)
      {
        var file = new FileInfo(resources.GetResourcePath(i));
        long size = file.Exists ? file.Length : 0;
        items.Add("{\"resource\":" + JsonTools.Serialize(resources.GetResourceName(i)) + ",\"created\":-1,\"size\":" + size + ",\"access\":\"inherit\"}");
      }
      return $"{{\"total\":{items.Count},\"start\":1,\"num\":{items.Count},\"nextStart\":-1,\"resources\":[{string.Join(",", items)}]}}";
    }

    /// <summary>The resource that the message names, of the template with the id.</summary>
    protected string GetItemResourceJson(string id)
    {
      string resourceName = (string)parameters_.content["resource_name"];
      byte[] bytes = ReadInfographicTemplateResource(id, resourceName);
      if (bytes == null)
        return "{ \"error\":{ \"code\":400,\"messageCode\":\"CONT_0001\",\"message\":\"Item does not exist or is inaccessible.\",\"details\":[]}}";
      return CreateResourceJson(resourceName, bytes);
    }
  }
}
