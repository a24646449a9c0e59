using System.Collections.ObjectModel;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class LocateParameters
  {
    /// <summary>The kinds of output the located regions can be made as (as the suitability map's), and the chosen kind's description.</summary>
    public ObservableCollection<string> LocateOutputTypes { get; set; } = new ObservableCollection<string>();
    public string LocateOutputTypeDesc { get; set; }

    /// <summary>
    /// Lists the output kinds the regions can be made as now: the web imagery layer when signed on to a portal or when the
    /// regions' layer already is one (chosen as such); a chosen kind no longer listed falls back to the local raster.
    /// </summary>
    internal void SetLocateOutputTypes(Layer regionsLayer)
    {
      var sdvm = new SAModelsUtil().GetSuitabilityPaneVM();
      LocateOutputTypes = new ObservableCollection<string> { SaModelsResources.OutputType1 };
      if ((sdvm != null && sdvm.IsSignedOnToPortal) || (regionsLayer != null && LocateOutputIndex == 1))
        LocateOutputTypes.Add(SaModelsResources.OutputType2);
      if (LocateOutputIndex >= LocateOutputTypes.Count)
        LocateOutputIndex = 0;
      LocateOutputTypeDesc = LocateOutputIndex == 0 ? SaModelsResources.OutputTypeDesc1 : SaModelsResources.OutputTypeDesc2;
      NotifyPropertyChanged("LocateOutputTypes");
      NotifyPropertyChanged("LocateOutputTypeDesc");
    }
  }
}
