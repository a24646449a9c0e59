using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  /// <summary>
  /// The drone image collection's sub-page that imports the images' GPS positions or edits their
  /// GPS reference: it hosts the GPS import model on the collection's orientation (or altitude
  /// reference) parameters; the model's OK runs the collection's update.
  /// </summary>
  internal class ImportUAVGPSInfoViewModel : ContentsProviderBase
  {
    public ImportUAVGPSInfoViewModel(IContentsProviderHost host, string uid, string title, INativePropertySet orientationParameters, esriOrientationMode mode, Func<Task> onOKHandler)
      : base(host, uid, title)
    {
      ImportGPSInfoVM = new ImportGPSInfoViewModel(orientationParameters, mode, onOKHandler);
      BackButtonHandler = () => Host?.CloseCurrentSubProvider();
    }

    public ImportGPSInfoViewModel ImportGPSInfoVM { get; }
  }
}
