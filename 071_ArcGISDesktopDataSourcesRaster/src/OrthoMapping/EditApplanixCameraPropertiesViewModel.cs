using System;
using System.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The aerial page's sub-page that edits one Applanix camera model's properties (index 0: DSS322, 1: DSS439):
  /// it holds the property set ("CameraProperties") given to it; OK hands the set and the index back to the page
  /// and closes the sub-page, Back closes it unchanged.
  /// </summary>
  internal class EditApplanixCameraPropertiesViewModel : ContentsProviderBase
  {
    private readonly Action<INativePropertySet, int> _onOK;

    public EditApplanixCameraPropertiesViewModel(IContentsProviderHost host, string uid, string title,
      INativePropertySet applanixProps, int index, Action<INativePropertySet, int> onOK)
      : base(host, uid, title)
    {
      ApplanixProperties = applanixProps;
      CameraIndex = index;
      _onOK = onOK;
      OKCommand = new RelayCommand(() =>
      {
        _onOK?.Invoke(ApplanixProperties, CameraIndex);
        Host?.CloseCurrentSubProvider();
      });
      BackButtonHandler = () => Host?.CloseCurrentSubProvider();
    }

    public INativePropertySet ApplanixProperties { get; }

    public int CameraIndex { get; }

    public ICommand OKCommand { get; }
  }
}
