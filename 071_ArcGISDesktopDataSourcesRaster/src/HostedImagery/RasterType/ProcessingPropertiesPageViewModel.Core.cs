using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
  /// <summary>
  /// The processing page's own values (Properties), the lists it offers (the product type's
  /// processing templates, a scientific sample dataset's variables) and its change tracking.
  /// </summary>
  internal partial class ProcessingPropertiesPageViewModel
  {
    public ProcessingPropertiesPageViewModel()
    {
      dynamic properties = new ObservableDynamicObject();
      properties.ProcessingTemplates = new List<string>();
      properties.VFVariables = new List<string>();
      Properties = properties;
    }

    private static bool HasText(string text) => !string.IsNullOrWhiteSpace(text);

    /// <summary>The templates the raster type offers (for its product type where it names them per product); at least the current one.</summary>
    private void PopulateProcessingTemplates(string productType)
    {
      var allProps = ((dynamic)_rasterTypeProps).AllProps as INativePropertySet;
      var templates = HostedImageryUtils.GetProcessingTemplates(allProps, productType);
      string current = Properties.ProcessingTemplate;
      if (HasText(current) && !templates.Contains(current))
        templates.Insert(0, current);
      ((dynamic)Properties).ProcessingTemplates = templates;
    }

    /// <summary>A vector field's variables are picked from the scientific sample dataset's variables.</summary>
    private async Task PopulateVFVariablesAsync()
    {
      var variables = new List<string>();
      string sample = ((dynamic)_sharedInfoWatchObj).SampleDatasetForVFVars;
      if ((bool)Properties.IsVF && HasText(sample))
      {
        try
        {
          var found = await DataSourcesRasterModule.QueryVariables(sample, DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet(), Progressor.None);
          if (found?.ContainsKey("AllVariables") == true && found.GetValue("AllVariables") is System.Collections.IEnumerable all)
            variables.AddRange(all.Cast<object>().Select(v => v?.ToString()).Where(HasText));
        }
        catch (System.Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(ProcessingPropertiesPageViewModel), nameof(PopulateVFVariablesAsync), ex);
        }
      }
      ((dynamic)Properties).VFVariables = variables;
    }

    /// <summary>
    /// An edit marks the page modified; a new template decides again whether it is a vector field,
    /// and a change of the wizard's shared info (sensor kind, collection mode) is copied in.
    /// </summary>
    private async void OnPropertiesChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender == _sharedInfoWatchObj)
      {
        switch (e.PropertyName)
        {
          case "IsSAT": Properties.IsSAT = _sharedInfoWatchObj.IsSAT; break;
          case "IsSCI": Properties.IsSCI = _sharedInfoWatchObj.IsSCI; break;
          case "IsNITF": Properties.IsNITF = _sharedInfoWatchObj.IsNITF; break;
          case "IsCreatingDynImgColl": Properties.IsCreatingDynImgColl = _sharedInfoWatchObj.IsCreatingDynImgColl; break;
        }
        return;
      }
      if (e.PropertyName == "ProcessingTemplates" || e.PropertyName == "VFVariables")
        return;
      IsModified = true;
      if (e.PropertyName == "ProcessingTemplate")
      {
        Properties.IsVF = VFConsts.IsVF(Properties.ProcessingTemplate);
        await PopulateVFVariablesAsync();
      }
    }
  }
}
