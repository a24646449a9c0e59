/*
 * Keeps the selected camera record and the name preview in step: a selection change moves the
 * IsSelected flag to the new record and refreshes NamePreview, and each camera gets a display
 * record with its ID, composer index values and composers.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
  internal partial class ImageNameComposerViewModel : ViewModelBase
  {
    private void UpdateNamePreview()
    {
      (this.ImageNameComposerParameters as dynamic).NamePreview = CreateNameFormat(this.SelectedItem as dynamic);
      // The dynamic assignment raises no change event by itself, so the binding is notified
      // explicitly.
      NotifyChange("NamePreview");
    }

    private void SelectedRecordChanged(object prev, object curr)
    {
      if (prev != null)
      {
        (prev as dynamic).IsSelected = false;
      }
      // Clearing the selection to null leaves the last preview in place.
      if (curr != null)
      {
        (curr as dynamic).IsSelected = true;
        UpdateNamePreview(); 
      }
    }

    private dynamic CreateCamDisplayInfo(dynamic cameraRecord, int idx)
    {
      dynamic dispRecord = new ObservableDynamicObject();

      // Records that are not ObservableDynamicObject, or lack CameraID, show "Unknown".
      if (cameraRecord is ObservableDynamicObject && (cameraRecord as ObservableDynamicObject).HasDynamicMember("CameraID"))
        dispRecord.CameraID = cameraRecord.CameraID;
      else
        dispRecord.CameraID = "Unknown";

      dispRecord.Composers = new ObservableCollection<object>();

      dispRecord.ComposerIndicesValues = this.CreateComposerIndicesValues(cameraRecord, idx);

      // Adds four composers, each built from the same camera record.
      for (int i = 0; i < 4; i++)
      {
        dispRecord.Composers.Add(this.CreateComposer(cameraRecord));
      }

      return dispRecord;
    }
  }
}
