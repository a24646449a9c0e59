using System.Collections.ObjectModel;
using System.IO;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityParameters
  {
    /// <summary>The kinds of output the suitability map can be made as (OutputType1 a local raster; OutputType2 a web imagery layer, when signed on to a portal), and the chosen kind's description.</summary>
    public ObservableCollection<string> SuitabilityOutputTypes { get; set; } = new ObservableCollection<string>();
    public string SuitabilityOutputTypeDesc { get; set; }

    /// <summary>Lists the output kinds the model can make now; a chosen kind no longer listed falls back to the local raster.</summary>
    internal void SetSuitabilityOutputTypes()
    {
      var sdvm = new SAModelsUtil().GetSuitabilityPaneVM();
      SuitabilityOutputTypes = new ObservableCollection<string> { SaModelsResources.OutputType1 };
      if (sdvm != null && sdvm.IsSignedOnToPortal)
        SuitabilityOutputTypes.Add(SaModelsResources.OutputType2);
      if (SuitabilityOutputIndex >= SuitabilityOutputTypes.Count)
        SuitabilityOutputIndex = 0;
      SuitabilityOutputTypeDesc = SuitabilityOutputIndex == 0 ? SaModelsResources.OutputTypeDesc1 : SaModelsResources.OutputTypeDesc2;
      NotifyPropertyChanged("SuitabilityOutputTypes");
      NotifyPropertyChanged("SuitabilityOutputTypeDesc");
    }

    /// <summary>A saved output's workspace folder that is not there (moved or not yet made) is made again, so the output can be written and found.</summary>
    internal void VerifyEnvironmentPath(string path)
    {
      if (string.IsNullOrEmpty(path) || Directory.Exists(path) || File.Exists(path))
        return;
      string parent = Path.GetDirectoryName(path);
      if (!string.IsNullOrEmpty(parent) && Directory.Exists(parent) && !Path.HasExtension(path))
        Directory.CreateDirectory(path);
    }
  }
}
