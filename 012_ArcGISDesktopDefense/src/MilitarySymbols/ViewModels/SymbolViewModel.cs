using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense.MilitarySymbols.ViewModels
{
  /// <summary>
  /// The military symbol dock pane (esri_defense_SymbolViewModel); its content is the SymbolView.
  /// </summary>
  internal class SymbolViewModel : DockPane
  {
  }
}
