/*
 * Tears down the view model's orientation parameters: it detaches change handlers, destroys the
 * cached browsable property infos, and, except in EditGPS mode, disposes the GPS file info, field
 * mappings and sample record before disposing and clearing the parameters themselves.
 */
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  internal partial class ImportGPSInfoViewModel : ViewModelBase
  {

    public void Uninitialize()
    {
      try
      {
        // Because the parameters are set to null at the end, a second call returns here.
        if (OrientationParameters == null) return;

        ((INotifyPropertyChanged)OrientationParameters).PropertyChanged -= OnOrientationParametersChanged;

        // Destroy cached properties
        OrthoUtils.DestroyBrowsablePropertyInfo(OrientationParameters.SpatialRefPropInfo);
        OrthoUtils.DestroyBrowsablePropertyInfo(OrientationParameters.CSTransformationsPropInfo);

        // In EditGPS mode the GPS file info, field mappings and sample record are left untouched.
        if (_mode != esriOrientationMode.EditGPS)
        {
          OrthoUtils.DestroyBrowsablePropertyInfo(OrientationParameters.GPSFilePropInfo);

          var mapping = OrientationParameters.FieldMappings;
          if (mapping != null)
          {
            // Each mapping's handler is detached before the collection is disposed.
            foreach (var field in mapping)
            {
              ((INotifyPropertyChanged)field).PropertyChanged -= OnFieldIndexChanged;
            }
            (mapping as IDisposable)?.Dispose();
          }

          var record = OrientationParameters.SampleRecord;
          if (record != null)
          {
            foreach (var field in record)
            {
              (field as IDisposable)?.Dispose();
            }
            (record as IDisposable)?.Dispose();
          }
        }
        (OrientationParameters as IDisposable).Dispose();
        OrientationParameters = null;
      }
      catch (Exception e)
      {
        // Teardown errors are reported here rather than rethrown, so any steps after the failing
        // one are skipped.
        OrthoUtils.ProcessException(nameof(ImportGPSInfoViewModel), nameof(Uninitialize), e);
      }
    }
  }
}
