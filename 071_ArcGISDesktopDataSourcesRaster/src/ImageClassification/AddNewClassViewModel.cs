using System;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The class dialog (AddNewClassView) that the schema editor's host shows: the class's name, alias,
  /// value, colour and description (NewClassParameters), from the edited class or empty for a new one; its
  /// OK runs the handler the editor gives.
  /// </summary>
  internal class AddNewClassViewModel : ContentsProviderBase
  {
    private Action _onOK;

    public AddNewClassViewModel(IContentsProviderHost host, ClassificationSchemaManager schemaManager, SchemaClassDefViewModel classVM, string title, bool isEdit)
      : base(host, nameof(AddNewClassViewModel), title)
    {
      var info = isEdit ? classVM?.ClassInfo : null;
      dynamic parameters = new ObservableDynamicObject();
      parameters.Name = info?.Name ?? string.Empty;
      parameters.Alias = info?.Alias ?? string.Empty;
      parameters.Value = info?.Value.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
      parameters.Color = ToCIMColor(info?.Color);
      parameters.Description = info?.Description ?? string.Empty;
      Settings = parameters;
      RunProcessingCommand = new CommandInfo(new RelayCommand(() => _onOK?.Invoke(), true), title);
    }

    public dynamic NewClassParameters => Settings;

    public void SetOnOKHandler(Action onOK) => _onOK = onOK;

    /// <summary>The class colour (#AARRGGBB or #RRGGBB) as a CIM colour, its alpha 0-100; grey when it has none.</summary>
    private static CIMColor ToCIMColor(string color)
    {
      var hex = color?.TrimStart('#') ?? string.Empty;
      if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb) || (hex.Length != 6 && hex.Length != 8))
        return CIMColor.CreateRGBColor(128, 128, 128);
      double alpha = hex.Length == 8 ? (argb >> 24) * 100.0 / 255 : 100;
      return CIMColor.CreateRGBColor((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF, alpha);
    }
  }
}
