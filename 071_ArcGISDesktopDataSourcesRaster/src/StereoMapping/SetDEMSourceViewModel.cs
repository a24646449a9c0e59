/*
 * A dialog view model for choosing a DEM raster. The constructor builds a dynamic Settings object
 * with a browsable DEM property whose browse command runs OnBrowseDEM. A chosen raster's data
 * connection is written into Settings, and the change event that follows recomputes EnableOk. OK
 * and Cancel both call Close, which detaches that handler and destroys the browsable property, and
 * then set DialogResult.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework.Controls;


namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal class SetDEMSourceViewModel : ViewModelBase
  {

    public SetDEMSourceViewModel()
    {
      Settings = new ObservableDynamicObject();
      // The DEMConnection initializer runs before this body, so the value is still empty here and
      // the browsable property below starts with an empty value.
      Settings.DEMConnection = this.DEMConnection;
      Settings.DEMPropInfo = OrthoUtils.CreateBrowsablePropertyInfo(
        !string.IsNullOrEmpty(Settings.DEMConnection) ? Settings.DefaultElevationSource : "",
        new CommandInfo(new RelayCommand(() =>
          {
            return OnBrowseDEM();
          }, true), LocalResources.RasterResources.DEM, LocalResources.RasterResources.SelectDEM,
          System.Windows.Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource, "_selectDEM", ""),
        "_selectDEM", true, "");
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;

      // Information messages have no auto-hide, so this hint stays until another message replaces
      // it.
      ShowNotification(MessageType.Information, LocalResources.StereoResources.AddDemMsg);
    }

    public string OkButtonTitle { get; private set; } = LocalResources.RasterResources.OK;
    public bool EnableOk { get; private set; }
    public string DEMConnection { get; private set; } = string.Empty;
    public dynamic Settings { get; private set; }
    public NotificationInfo NotificationInfo { get; private set; }

    public void OnOK()
    {
      Close();
      // Close runs first, so the handler and the browsable property are released before anyone
      // watching DialogResult reacts.
      DialogResult = true;
    }
    public void OnCancel()
    {
      Close();
      DialogResult = false;
    }


    /// <summary>
    /// Set while OnSettingsChanged runs, so a change event raised during that work returns early;
    /// the finally block always clears it.
    /// </summary>
    private bool _ignore;
    private bool? _dialogResult;
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }



    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        if (_ignore)
          return;
        _ignore = true;
        // OK is enabled once Settings holds any non-empty connection, whatever raster it came
        // from.
        this.EnableOk = !string.IsNullOrEmpty(Settings.DEMConnection);
        NotifyPropertyChanged("EnableOk");
      }
      catch (Exception exc)
      {
        OrthoUtils.ProcessException("SetDEMSourceViewModel", "OnSettingsChanged", exc);
      }
      finally
      {
        _ignore = false;
      }
    }

    private async Task OnBrowseDEM()
    {
      try
      {
        var res = RFxEditorUtils.ShowRasterBrowser(null, false, null, true);
        // Only the first selected raster is used; a null result or an empty selection leaves
        // everything unchanged.
        var dem = res?.FirstOrDefault();

        if (dem == null)
          return;

        if (!string.IsNullOrEmpty(dem.Path))
        {
          var connection = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(((IItemInternal)dem).ItemInfoValue);
          // A raster whose connection cannot be resolved to a non-empty string is ignored, so OK
          // stays as it was.
          if (!string.IsNullOrEmpty(connection))
          {
            // Writing the connection raises the Settings change that enables OK.
            Settings.DEMConnection = connection;
            Settings.DEMPropInfo.PropertyValue = Settings.DEM = dem.Path;
            DEMConnection = Settings.DEMConnection;
          }
        } 
      }
      catch (Exception exc)
      {
        OrthoUtils.ProcessException("SetDEMSourceViewModel", "OnBrowseDEM", exc);
      }
    }

    private void Close()
    {
      ((INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;
      OrthoUtils.DestroyBrowsablePropertyInfo(Settings.DEMPropInfo);
    }

    private void ShowNotification(MessageType msgType, string message, bool showHelp = false, string helpContextID = "")
    {
      if (NotificationInfo == null)
      {
        NotificationInfo = new NotificationInfo(true);
      }

      NotificationInfo.Type = msgType;
      NotificationInfo.Message = message;
      NotificationInfo.ShowHelp = showHelp;
      NotificationInfo.HelpContextID = helpContextID;
      // A null or whitespace message hides the panel instead of showing an empty one.
      NotificationInfo.IsVisible = !string.IsNullOrWhiteSpace(message);

      if (msgType == MessageType.Warning)
      {
        // Only warnings hide themselves, after six seconds on a background task.
        Task.Run(async () =>
        {
          await Task.Delay(6000);
          NotificationInfo.IsVisible = false;
        });
      }

      this.NotifyPropertyChanged("NotificationInfo");
    }
  }
}
