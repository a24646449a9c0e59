/*
 * Handles property changes on the georeferencing settings object. It keeps at least one of the
 * Forward, Inverse and ForwardInverse options set. When a from-point, to-point or link color
 * changes, it rebuilds that symbol with the new color and then regenerates its preview image. Any
 * change marks the options as modified.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using map = ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  internal partial class GeoreferencingOptionsViewModel : ViewModelBase
  {
    private async void _settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Read once before any await, so every preview image made in this call uses the same color
      // management settings.
      ColorManagementSettings colorManagementSettings = Utilities.GetColorManagementSettingsFromActiveView(false);

      if (sender == _settings)
      {
        //At least one of the options must stay set.
        if (!_settings.Forward && !_settings.Inverse && !_settings.ForwardInverse)
        {
          // Only the option that was just cleared is turned back on. For example, clearing Forward
          // while Inverse and ForwardInverse are off sets Forward again.
          if (e.PropertyName == "Forward")
          {
            _settings.Forward = true;
          }
          if (e.PropertyName == "Inverse")
          {
            _settings.Inverse = true;
          }
          if (e.PropertyName == "ForwardInverse")
          {
            _settings.ForwardInverse = true;
          }
        }

        switch (e.PropertyName)
        {
          case "FromPointColor":
            string fromSymbol = _settings.FromPointSymbol;
            // The updated from-point symbol is stored in both FromPointSymbol and
            // FromPointIxMSymbol, so they share one reference.
            _settings.FromPointSymbol = _settings.FromPointIxMSymbol = await UpdateSymbolRefAsync(fromSymbol, _settings.FromPointColor);
            // This must follow the awaited symbol update, so the image reflects the new color.
            _settings.FromSymbolImage = await GenerateSymbolImgAsync(_settings.FromPointSymbol, esriGeorefSymbolType.From, colorManagementSettings);
            break;
          case "ToPointColor":
            string toSymbol = _settings.ToPointSymbol;
            _settings.ToPointSymbol = await UpdateSymbolRefAsync(toSymbol, _settings.ToPointColor);
            _settings.ToSymbolImage = await GenerateSymbolImgAsync(_settings.ToPointSymbol, esriGeorefSymbolType.To, colorManagementSettings);
            break;
          case "LinkColor":
            string linkSymbol = _settings.LinkSymbol;
            _settings.LinkSymbol = await UpdateSymbolRefAsync(linkSymbol, _settings.LinkColor);
            _settings.LinkSymbolImage = await GenerateSymbolImgAsync(_settings.LinkSymbol, esriGeorefSymbolType.Link, colorManagementSettings);
            break;
          default: break;
        }
      }
      // This runs for every sender and property, including ones not handled above.
      IsModified = true;
    }
  }
}
