using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGISInterop = ArcGIS.Core.Internal.Interop;


namespace ArcGIS.Desktop.Reports
{
  /// <summary>
  /// Static entry point for report templates. Built-in templates are loaded once and cached for the
  /// process; custom templates are read from disk on every call.
  /// </summary>
  public static class ReportTemplateManager
  {
    #region Templates

    //Info for the Out-of-the-box templates is cached
    private static List<ReportTemplate> _templates = new List<ReportTemplate>();
    /// <summary>
    /// Set before loading starts, so a load that fails or returns mismatched arrays leaves the
    /// cache empty and is never retried.
    /// </summary>
    private static bool _initialized = false;
    /// <summary>
    /// Guards both _initialized and _templates. Lock is reentrant, so LoadTemplates can take it
    /// again while GetTemplates holds it.
    /// </summary>
    private static object _lock = new object();

    /// <summary>
    /// Returns a collection of the available out-of-the-box Report Templates
    /// </summary>
    /// <returns></returns>
    public static IReadOnlyList<ReportTemplate> GetTemplates()
    {
      // Must run on the thread QueuedTask uses; the async variant gets there through
      // QueuedTask.Run.
      ArcGISInterop.ThrowOnWrongThread();

      IReadOnlyList<ReportTemplate> reportTemplates = null;

      lock (_lock)
      {
        if (!_initialized)
        {
          LoadTemplates();
        }

        // Hands back a copy so callers can't change the shared cache.
        reportTemplates = _templates.ToList();
      }

      return reportTemplates;
    }

    /// <summary>
    /// Asynchronously returns the available out-of-the-box ReportTemplate collection.
    /// </summary>
    /// <returns>Task that represents the out-of-the-box ReportTemplate collection request.</returns>
    public static Task<IReadOnlyList<ReportTemplate>> GetTemplatesAsync()
    {
      // Fast path: once loaded, the cached list is returned without switching threads.
      lock (_lock)
      {
        if (_initialized)
        {
          return Task.FromResult<IReadOnlyList<ReportTemplate>>(_templates.ToList());
        }
      }
      
      // Not yet loaded, so the load runs on the QueuedTask thread, where GetTemplates' thread
      // check passes.
      return QueuedTask.Run<IReadOnlyList<ReportTemplate>>(() => 
      {
        return GetTemplates();
      });
    }


    private static void LoadTemplates()
    {
      lock(_lock)
      {
        if (!_initialized)
        {
          // Flag is set before the service call, so an exception swallowed by BlindCatchHandler
          // leaves an empty cache for good.
          _initialized = true;

          string[] paths = null;
          string[] names = null;
          bool[] groupings = null;
          bool[] related = null;
          bool[] labels = null;
          string[] docJsons = null;
          //Call it the first time
          ReportUtilities.BlindCatchHandler(() =>
          {
            ReportsModule.ReportService.GetReportTemplates(ref paths, ref names, ref groupings, ref related, ref labels, ref docJsons);
          });
          
          // All six arrays must be present and the same length, because index i is read from each;
          // otherwise nothing is added.
          if (paths == null || names == null || groupings == null || related == null || labels == null || docJsons == null ||
              paths.Length != names.Length || paths.Length != groupings.Length || paths.Length != related.Length || paths.Length != labels.Length || paths.Length != docJsons.Length)
            return;

          for (int i = 0; i < paths.Length; i++)
          {
            //skip untitled.rptt templates
            if (paths[i].Contains("untitled.rptt"))
              continue;
            // Built-in templates get isCustom false and take the labels flag from the service.
            _templates.Add(new ReportTemplate(paths[i], names[i], groupings[i], related[i], string.Empty, false, docJsons[i], labels[i]));
          }

          // Ordinal-free string compare on Path gives a stable order; a null Path would throw
          // here.
          _templates.Sort((left, right) =>
          {
            return left.Path.CompareTo(right.Path);
          });
        }
      }
    }

    #endregion

    #region Custom Templates

    /// <summary>
    /// Get a IReadOnlyList of custom report templates that reside in the specified path.
    /// <para>This will not return the out-of-the-box report templates. Use <see cref="GetTemplates()"/> for out-of-the-box 
    /// report templates</para>
    /// </summary>
    /// <param name="templatePath">custom report template path</param>
    /// <returns></returns>
    public static IReadOnlyList<ReportTemplate> GetCustomTemplates(string templatePath)
    {
      ArcGISInterop.ThrowOnWrongThread();

      // Paths such as %APPDATA%\... are expanded before the existence check.
      string reportsPath = Environment.ExpandEnvironmentVariables(templatePath);
      // Only an existing directory is accepted; a file path or a missing folder throws.
      if (string.IsNullOrEmpty(reportsPath) || !System.IO.Directory.Exists(reportsPath))
      {
        throw new ArgumentException("The templatePath is not valid.");
      }

      // Custom templates are never cached, so each call asks the service again.
      return LoadCustomTemplates(reportsPath).ToList();
    }

    /// <summary>
    /// Asynchronously gets a IReadOnlyList of custom report template that reside in the specified path.
    /// <para>This will not return the out-of-the-box report templates. Use <see cref="GetTemplates()"/> for out-of-the-box 
    /// report templates</para>
    /// </summary>
    /// <param name="templatePath"></param>
    /// <returns></returns>
    public static Task<IReadOnlyList<ReportTemplate>> GetCustomTemplatesAsync(string templatePath)
    {
      return QueuedTask.Run<IReadOnlyList<ReportTemplate>>(() => 
      {
        return GetCustomTemplates(templatePath);
      });
    }

    /// <summary>
    /// Get a specific ReportTemplate
    /// </summary>
    /// <param name="templatePath">ReportTemplate Path</param>
    /// <returns></returns>
    public static ReportTemplate GetCustomTemplateInfo(string templatePath)
    {
      ArcGISInterop.ThrowOnWrongThread();

      string path = null;
      string name = null;
      bool grouping = false;
      bool related = false;
      string docJson = null;

      // Any service failure is swallowed; path then stays null and the method returns null instead
      // of throwing.
      ReportUtilities.BlindCatchHandler(() =>
      {
        string customTemplate = System.Environment.ExpandEnvironmentVariables(templatePath);
        //get report info
        ReportsModule.ReportService.GetReportCustomTemplateInfo(customTemplate, ref path, ref name, ref grouping, ref related, ref docJson);
      });
      // An empty path means the template was not recognized.
      if (string.IsNullOrEmpty(path))
        return null;

      // Custom templates always have isCustom true and labels false.
      ReportTemplate info = new ReportTemplate(path, name, grouping, related, string.Empty, true, docJson, false);
      return info;
    }

    /// <summary>
    /// Asynchronously gets a specific ReportTemplate
    /// </summary>
    /// <param name="templatePath">ReportTemplate path</param>
    /// <returns></returns>
    public static Task<ReportTemplate> GetCustomTemplateInfoAsync(string templatePath)
    {
      return QueuedTask.Run<ReportTemplate>(() => 
      {
        return GetCustomTemplateInfo(templatePath);
      });
    }

    /// <summary>
    /// Gets the ReportTemplate definition for a custom report template.
    /// </summary>
    /// <param name="templateName">ReportTemplate path</param>
    /// <returns></returns>
    public static ReportCustomTemplateDefinition GetCustomTemplateDefinition(string templateName)
    {
      ArcGISInterop.ThrowOnWrongThread();

      // templateName may be a full path or a bare name. A bare name is resolved against the custom
      // template folder.
      if (!System.IO.File.Exists(templateName))
      {
        templateName = LayoutUtil.SafeCombine(ReportsModule.ReportCustomTemplatePath, templateName);

        //The templateName may be only the name or a full path, if first path combine fails, try again.
        if (!System.IO.File.Exists(templateName))
        {
          throw new ArgumentException(templateName + " does not exist");
        }
      }

      // Null from GetCustomTemplateInfo means the file exists but was not read as a template.
      ReportTemplate custReportTemplate = GetCustomTemplateInfo(templateName);
      if (custReportTemplate is null)
        throw new ArgumentException(templateName + " does not exist");

      CIMReportDocument reportDoc = CIMReportDocument.FromJson(custReportTemplate.DocJson);
      // A template with no definition, no elements or no data-source sections yields null rather
      // than an exception.
      if (reportDoc?.ReportDefinition == null)
        return null;

      CIMElement[] elements = reportDoc.ReportDefinition.Elements;
      if (elements == null || elements.Length == 0)
        return null;

      ReportsWizardData data = new ReportsWizardData();
      // The wizard data object is only a vehicle for parsing the template's sections into
      // data-source items.
      data = ReportUtilities.LoadCustomTemplateInfo(data, custReportTemplate);
      if (data.CustomTemplateInfoList == null || data.CustomTemplateInfoList.Count < 1)
        return null;

      return new ReportCustomTemplateDefinition()
      {
        TemplateDoc = reportDoc,
        ReportTemplateDataSourceItems = data.CustomTemplateInfoList,
        SupplementalPageElements = data.CustomTemplateSupplementalPagesInfo
      };
    }

    /// <summary>
    /// Shared loader for custom templates; returns an empty list on any service failure or array
    /// length mismatch.
    /// </summary>
    private static List<ReportTemplate> LoadCustomTemplates(string templatePath)
    {
      List<ReportTemplate> templates = new List<ReportTemplate>();
      string[] paths = null;
      string[] names = null;
      bool[] groupings = null;
      bool[] related = null;
      string[] docJson = null;

      ReportUtilities.BlindCatchHandler(() =>
      {
        ReportsModule.ReportService.GetReportCustomTemplates(templatePath, ref paths, ref names, ref groupings, ref related, ref docJson);
      });
      // Same parallel-array rule as the built-in loader, with no labels array.
      if (paths == null || names == null || groupings == null || related == null || docJson == null ||
          paths.Length != names.Length || paths.Length != groupings.Length || paths.Length != related.Length || paths.Length != docJson.Length)
        return templates;

      for (int i = 0; i < paths.Length; i++)
      {
        ReportTemplate info = new ReportTemplate(paths[i], names[i], groupings[i], related[i], string.Empty, true, docJson[i], false);
        templates.Add(info);
      }

      // Sorted by Path so results match the built-in template ordering.
      templates.Sort((left, right) =>
      {
        return left.Path.CompareTo(right.Path);
      });

      return templates;
    }

    #endregion

  }
}
