using System.IO;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Models;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Creator
{
  /// <summary>
  /// The view model of the dialog that makes a statistical data collection from a feature class.
  /// </summary>
  internal class CreateSDCXViewModel
  {
    private readonly Window _dialog;
    private readonly CreateSDCXModel _model;

    public CreateSDCXViewModel(Window dialog, string datasetId, IDataSourceSettings dataSourceSettings, CreateSDCXModel model)
    {
      _dialog = dialog;
      DatasetID = datasetId;
      DataSourceSettings = dataSourceSettings;
      _model = model;
      BrowseSourceCommand = new RelayCommand(() => SourcePath = DialogTools.BrowseDialog_SelectFeatureClass() ?? SourcePath);
      CreateCommand = new RelayCommand(Create, () => !string.IsNullOrEmpty(SourcePath) && !string.IsNullOrEmpty(SDCXPath));
    }

    public string DatasetID { get; }

    public IDataSourceSettings DataSourceSettings { get; }

    public string SourcePath { get; set; }

    public string SDCXPath { get; set; }

    public ICommand BrowseSourceCommand { get; }

    public ICommand CreateCommand { get; }

    /// <summary>
    /// Writes the collection (with the .sdcx extension), adds it to the project and closes the dialog.
    /// </summary>
    private async void Create()
    {
      var sdcxPath = Path.ChangeExtension(SDCXPath, SDCXFactory.SDCXFileExtension);
      await QueuedTask.Run(() => _model.Create(SourcePath, DatasetID, sdcxPath, Path.GetFileNameWithoutExtension(sdcxPath)));
      _dialog.Close();
    }
  }
}
