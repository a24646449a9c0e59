/*
 * Tests the standard report item helper against a proxy for the engine's data collection service
 * that knows one template, exec, of dataset USA_2025, holding one resource. The proxy's resource
 * path points at a temporary file the test writes, so both the resource listing and the resource
 * read come from real file contents. Unknown template IDs get index -1 from the proxy, and the
 * helper is expected to turn that into an error JSON with code 400.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ArcGIS.Desktop.BusinessAnalyst.ReportEditor;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  [Collection("BA engine services")]
  public class ReportEditorItemTests
  {
    /// <summary>
    /// Path of the temporary template, static so the proxy created by DispatchProxy can return it;
    /// it is set before the service is registered.
    /// </summary>
    internal static string TemplateFile;

    /// <summary>The engine's standard report templates of dataset USA_2025: template "exec" with one file.</summary>
    public class Engine : DispatchProxy
    {
      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "GetLocalReportTemplates":
            // Fails the test if templates of any other dataset or report type are asked for;
            // afterwards control falls through to the interface check below, which returns a
            // nested proxy.
            Assert.Equal(("USA_2025", LocalReportsType.Standard), ((string)args[0], (LocalReportsType)args[1]));
            break;
          case "GetReportTemplateIndexById":
            // exec is the only known template, at index 0; any other ID gets -1.
            return (string)args[0] == "exec" ? 0L : -1L;
          case "get_Count":
            return 1L;
          case "GetResourceName":
            return "template.xml";
          case "GetResourcePath":
            return TemplateFile;
          case "FindResourceByName":
            return (string)args[0] == "template.xml" ? 0L : -1L;
        }
        // Any other interface-returning call yields a new proxy of this class, so chains of engine
        // objects all resolve to this one handler.
        if (method.ReturnType.IsInterface)
          return typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), 2, Type.EmptyTypes)
            .MakeGenericMethod(method.ReturnType, typeof(Engine)).Invoke(null, null);
        return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
      }
    }

    [Fact]
    public void AStandardReportItemServesItsTemplatesFilesAndRefusesAnUnknownTemplate()
    {
      TemplateFile = Path.GetTempFileName();
      File.WriteAllText(TemplateFile, "<report/>");
      ServiceManager.Register<IDataCollectionService>(DispatchProxy.Create<IDataCollectionService, Engine>());
      try
      {
        // The message's resource_name selects template.xml, the single resource, for the item read
        // below.
        var message = new BAWebAppMessageJson { content = new Dictionary<string, object> { ["resource_name"] = "template.xml" } };
        var item = new StandardReportItemHelper("exec", "USA_2025", message);

        var resources = JObject.Parse(item.GetAllResourcesJson());
        Assert.Equal(1, (int)resources["total"]);
        Assert.Equal("template.xml", (string)resources["resources"][0]["resource"]);
        // 9 is the byte length of "<report/>", so the size comes from the written file.
        Assert.Equal(9, (long)resources["resources"][0]["size"]);
        // The resource read returns the file's bytes base64-encoded in the data property.
        Assert.Equal("<report/>", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)JObject.Parse(item.GetItemResourceJson())["data"])));

        var unknown = new StandardReportItemHelper("other", "USA_2025", message);
        Assert.Equal(400, (int)JObject.Parse(unknown.GetAllResourcesJson())["error"]["code"]);
      }
      finally
      {
        // Unregisters the service and removes the temporary file even when an assertion fails.
        ServiceManager.Register<IDataCollectionService>(null);
        File.Delete(TemplateFile);
      }
    }
  }
}
