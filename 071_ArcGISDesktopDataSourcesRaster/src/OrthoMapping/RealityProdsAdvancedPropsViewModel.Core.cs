using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The reality products settings' pickers and the scenario's answers: which option groups show and
  /// the cell size factor that the quality asks for.
  /// </summary>
  internal partial class RealityProdsAdvancedPropsViewModel
  {
    /// <summary>
    /// Puts a feature class picker on Properties under the property's picker name; the path chosen is
    /// handed on to that property of the parameters.
    /// </summary>
    private void AddNamedFeaturePicker(ObservableNativePSWrapper parameters, string propName, string title)
    {
      var browseCmd = new CommandInfo(new RelayCommand(() =>
      {
        var items = RFxEditorUtils.ShowContentBrowser("esri_browseDialogFilters_featureClasses_polygon", title, false);
        if (items != null && ((ObservableDynamicObject)Properties)[MakePickerName(propName)] is ObservableDynamicObject picker)
          picker["PropertyValue"] = items.FirstOrDefault()?.Path;
      }), true, title, title, (System.Windows.Media.ImageSource)null, "_brws" + propName);
      ((ObservableDynamicObject)Properties)[MakePickerName(propName)] =
        OrthoUtils.CreateBrowsablePropertyInfo(parameters[propName] as string ?? string.Empty, browseCmd, "_set" + propName, false,
                                               string.Empty, parameters, propName);
    }

    /// <summary>Detaches the property's picker and takes it off Properties.</summary>
    private void RemoveNamedFeaturePicker(ObservableNativePSWrapper parameters, string propName)
    {
      var props = (ObservableDynamicObject)Properties;
      string pickerName = MakePickerName(propName);
      if (props[pickerName] is object picker)
        OrthoUtils.DestroyBrowsablePropertyInfo(picker);
      props.RemoveDynamicMember(pickerName);
    }

    private string ScenarioType => ((ObservableNativePSWrapper)Properties.SharedGeneralParameters)["ScenarioType"] as string;

    // The image metadata options apply to the aerial scenarios.
    private bool CanShowMetaProps() =>
      ScenarioType == Constants.c_RM_ScenarioType_Nadir || ScenarioType == Constants.c_RM_ScenarioType_Oblique;

    // Satellite scenes have no flight lines, so the overlaps apply to every other scenario.
    private bool CanShowOverlapParams() => ScenarioType != Constants.c_RM_ScenarioType_Satellite;

    /// <summary>
    /// With the automatic cell size the cell size is taken as a factor of the source resolution
    /// (Cellsize holds the factor while UseCellsizeFactor is set): 1 for the ULTRA quality, 2 otherwise.
    /// </summary>
    private void CheckUpdateCellsizeFactor()
    {
      var general = (ObservableNativePSWrapper)Properties.SharedGeneralParameters;
      if (general["AutoCellsize"] is not bool auto || !auto)
        return;
      double factor = general["Quality"] as string == "ULTRA" ? 1.0 : 2.0;
      if (!(general["Cellsize"] is double current && current == factor))
        general["Cellsize"] = factor;
      general["CellsizeOpt"] = "FACTOR";
    }
  }
}
