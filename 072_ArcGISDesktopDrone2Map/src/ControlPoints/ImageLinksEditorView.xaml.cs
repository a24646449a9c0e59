/*
 * Code-behind for the image links editor window. It builds the embedded map viewer once the window
 * gets its data context. It also handles Ctrl+L and Ctrl+U by calling the view model's link and
 * unlink operations on the selected entry.
 */
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
  internal partial class ImageLinksEditorView
  {

    private ImageViewerMap _mapControl;

    protected internal override string InstanceID
    {
      get
      {
        return "d2m_image_links_editor_win";
      }
    }

    public ImageLinksEditorView()
    {
      InitializeComponent();
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      // Guarded by _mapControl so the viewer is created and added only on the first DataContext
      // change; later changes leave the existing viewer in place.
      if (e.Property?.Name == @"DataContext" && _mapControl == null)
      {
        _mapControl = new ImageViewerMap() { DataContext = e.NewValue };
        _viewerContainer.Children.Add(_mapControl);

        //get ref to map control's data context
        if (DataContext is ImageLinksEditorViewModel imageLinksEditorVm)
        {
          // Gives the view model the map control's data context when it is an
          // ImageViewerMapViewModel, otherwise null.
          imageLinksEditorVm.MapControlVM = _mapControl.DataContext as ImageViewerMapViewModel;
        }
      }
      base.OnPropertyChanged(e);
    }

    private async void MetroWindow_KeyUp(object sender, KeyEventArgs e)
    {

      // Either Ctrl key must be held when the letter key is released.
      if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) 
        || e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
      {
        if (DataContext is ImageLinksEditorViewModel imageLinksEditorVm)
        {
          if (imageLinksEditorVm.SelectedImageLinkEntry != null)
          {
            if (e.Key == Key.L)
            {
              //use estimate button on the image to estimate and create swatch here
              if (!imageLinksEditorVm.SelectedImageLinkEntry.HasImageLink)
              {
                // Handled is set before awaiting because the async void handler returns to its
                // caller at the first await, after which setting it would not affect routing.
                e.Handled = true;
                await imageLinksEditorVm.LinkUsingEstimateAsync(imageLinksEditorVm.SelectedImageLinkEntry);
              }
            }
            else if (e.Key == Key.U)
            {
              //remove the image link of the selected entry
              if (imageLinksEditorVm.SelectedImageLinkEntry.HasImageLink)
              {
                e.Handled = true;
                await imageLinksEditorVm.RemoveImageLinkAsync();
              }
            }
          }
        }
      }
    }
  }
}
