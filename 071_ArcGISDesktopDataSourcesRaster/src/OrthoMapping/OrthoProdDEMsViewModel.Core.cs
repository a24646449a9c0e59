using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The ortho products wizard's DEMs page: the output format and its compression (the formats'
  /// compressions for elevation), and the mask polygons.
  /// </summary>
  internal partial class OrthoProdDEMsViewModel
  {
    public OrthoProdDEMsViewModel(IWizard host)
      : base(host, nameof(OrthoProdDEMsViewModel), RasterResources.DEM)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.Format = "CRF";
      settings.Compression = "LERC";
      settings.CompressionOpts = null;
      settings.IsLERC = true;
      settings.IsJPEG = false;
      settings.MaskPolygonPicker = new LayerListViewModel(null,
        new List<Predicate<Layer>> { ActiveViewLayerListBuilder.IsPolygonFeatureLayer }, new RelayCommand(OnBrowseMaskPolygon, true));
      Settings = settings;
      OnFormatChanged(true);
      OnCompressionChanged();
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
      IsValid = true;
    }

    /// <summary>The page makes elevation products: it applies to the DSM, DTM and DSM with orthomosaic products.</summary>
    public override void OnWizardDataChanged()
    {
      Applies = IsDSMProductsWizardMode || IsDTMProductsWizardMode || IsDSMOrthomosaicProductsWizardMode;
    }

    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Format")
        OnFormatChanged(true);
      else if (e.PropertyName == "Compression")
        OnCompressionChanged();
    }
  }
}
