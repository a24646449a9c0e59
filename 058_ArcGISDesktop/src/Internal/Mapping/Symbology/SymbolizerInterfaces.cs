using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A pane or control that takes the symbols a symbol picker applies, as serialized CIM symbol
  /// references.
  /// </summary>
  public interface ISymbolApply
  {
    Task ApplySymbols(List<string> symbolsXml);
  }

  /// <summary>
  /// Takes the color picker's menu commands: set a color, reset it, or follow a change of the
  /// selected color.
  /// </summary>
  public interface ISymbologyUpdateColorCallback
  {
    void SetSelectedColor(object sender, RoutedEventArgs e);

    void ResetSelectedColor(object sender, RoutedEventArgs e);

    void SelectedColorChanged(object sender, RoutedEventArgs e);
  }

  /// <summary>
  /// A symbolizer whose statistics are taken from a sample of the features: told when the sample
  /// size of its layer changes.
  /// </summary>
  public interface ISampleSizeUpdated
  {
    Task SampleSizeChanged(int updatedSampleSize, string identifier);

    void SetSampleSize(int sampleSize);
  }

  /// <summary>
  /// A symbolizer that reports the sample size its statistics use.
  /// </summary>
  public interface IQuerySampleSize
  {
    int QuerySampleSize();
  }

  /// <summary>
  /// A symbolizer that shows a histogram of its field: told when the bins change, and asked to
  /// refresh it.
  /// </summary>
  public interface IHistogramUpdate
  {
    void BinsUpdated(ValueChangedEventArgs args);

    void BivariateBinsUpdated(ValueChangedEventArgs args, bool bivariateFieldOne);

    Task Refresh();
  }

  /// <summary>
  /// A symbolizer asked for the symbols being edited, as serialized CIM symbol references.
  /// </summary>
  public interface ISymbolQuery
  {
    Task<List<string>> QuerySelectedSymbolXMLs();
  }

  /// <summary>
  /// Told when the units of 2D or 3D symbol sizes change (see SymbolEditorUnits).
  /// </summary>
  public interface ISymbolUnitChangeListener
  {
    void Symbol2DUnitChanged();

    void Symbol3DUnitChanged();
  }

  /// <summary>
  /// A view model showing values in units: refreshes them when a unit changes.
  /// </summary>
  public interface IUnitHandler
  {
    void UnitChanged();

    /// <summary>Sizes are in real world units (3D), page units (2D), or null when the owner tells none.</summary>
    bool? UseRealWorldForSizes() => null;
  }

  /// <summary>
  /// The owner of symbols that a symbol property page edits: takes the edited symbols (the caller
  /// is the page that edited them), or is told that an update follows.
  /// </summary>
  public interface ISymbolUpdate
  {
    void DelayUpdateSymbols();

    void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller);
  }
}
