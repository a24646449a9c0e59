/*
 * Keeps the hosted imagery wizard's choices as named values in the store inherited from
 * BasicWizardData. Each property reads through GetValue with a default and writes through
 * SetValue, keyed by an expression that names the property itself. Two enum settings are stored as
 * strings and converted back on read. A few values are plain auto-properties outside that store.
 * NotifyPropertyChanged bumps a private counter in the same store, so each call writes a new value
 * through SetValue.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal class HostedImageryWizardData : BasicWizardData, IHostedImageryWizardData
  {
    public HostedImageryWizardData() : base("HostedImageryWizardData", 1) { }

    public bool CreateTiledImageryLayer
    {
      // Defaults to false until a value has been set, and the result of GetValue is cast back to
      // bool.
      get { return (bool)GetValue<bool>(() => CreateTiledImageryLayer, false); }
      set { SetValue(() => CreateTiledImageryLayer, value); }
    }

    public bool CreateDynamicImageryLayer
    {
      get { return (bool)GetValue<bool>(() => CreateDynamicImageryLayer, false); }
      set { SetValue(() => CreateDynamicImageryLayer, value); }
    }

    public bool StartNewDynamicImageCollectionWithOneImage
    {
      get { return (bool)GetValue<bool>(() => StartNewDynamicImageCollectionWithOneImage, false); }
      set { SetValue(() => StartNewDynamicImageCollectionWithOneImage, value); }
    }

    public esriWebImageryLayerInputType ImageryLayerInputType
    {
      // The value is stored as a string, so the read uses an empty-string default and converts it
      // to the enum with Unknown as the fallback; the setter writes ConvertToString output to
      // match.
      get { return ((string)GetValue<esriWebImageryLayerInputType>(() => ImageryLayerInputType, "")).ConvertToEnum(esriWebImageryLayerInputType.Unknown); }
      set
      {
        string s = value.ConvertToString();
        SetValue(() => ImageryLayerInputType, s);
      }
    }

    public esriCollectionOfImagesProcessingMode CollectionOfImagesProcessingMode
    {
      get { return ((string)GetValue<esriCollectionOfImagesProcessingMode>(() => CollectionOfImagesProcessingMode, "")).ConvertToEnum(esriCollectionOfImagesProcessingMode.Unknown); }
      set
      {
        string s = value.ConvertToString();
        SetValue(() => CollectionOfImagesProcessingMode, s);
      }
    }

    public string SelectedRasterType
    {
      get { return (string)GetValue<string>(() => SelectedRasterType, ""); }
      set { SetValue(() => SelectedRasterType, value); }
    }

    /// <summary>
    /// Unlike the neighbouring properties, these three are ordinary auto-properties and never pass
    /// through GetValue or SetValue.
    /// </summary>
    public object SelectedRasterTypeProperties { get; set; }

    public int TotalFiles { get; set; }
    public double TotalFileSize { get; set; }

    public string SourceDataFilesToUpload
    {
      get { return (string)GetValue<string>(() => SourceDataFilesToUpload, ""); }
      set { SetValue(() => SourceDataFilesToUpload, value); }
    }
    public string PreparedDynamicImageCollection
    {
      get { return (string)GetValue<string>(() => PreparedDynamicImageCollection, ""); }
      set { SetValue(() => PreparedDynamicImageCollection, value); }
    }

    public IDictionary<string, object> TiledImageryLayerItemInfo
    {
      // Returns null when no item info has been set.
      get { return (IDictionary<string, object>)GetValue<IDictionary<string, object>>(() => TiledImageryLayerItemInfo, null); }
      set { SetValue(() => TiledImageryLayerItemInfo, value); }
    }

    public IDictionary<string, object> DynamicImageryLayerItemInfo
    {
      get { return (IDictionary<string, object>)GetValue<IDictionary<string, object>>(() => DynamicImageryLayerItemInfo, null); }
      set { SetValue(() => DynamicImageryLayerItemInfo, value); }
    }

    public void NotifyPropertyChanged()
    {
      // On the first call the counter reads its int.MinValue default (-2147483648) and stores
      // -2147483647; later calls keep adding one.
      ChangeNotificationTriggerHelper = ChangeNotificationTriggerHelper + 1;
    }

    private int ChangeNotificationTriggerHelper
    {
      get { return (int)GetValue<int>(() => ChangeNotificationTriggerHelper, int.MinValue); }
      set { SetValue(() => ChangeNotificationTriggerHelper, value); }
    }
  }
}
