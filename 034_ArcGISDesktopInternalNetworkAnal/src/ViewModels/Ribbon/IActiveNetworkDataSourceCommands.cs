/*
 * Commands for the active network data source: choose a portal or local source, copy the source to
 * the clipboard, reset the cached source, and show options.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  internal interface IActiveNetworkDataSourceCommands
  {
    ICommand OpenPortalOrLocalNetworkDataSourceSelectorDialogCmd { get; }
    ICommand CopyActiveNetworkSourceToClipboardCmd { get; }
    ICommand ResetCachedNetworkSourceCmd { get; }
    ICommand ShowOptionsNetworkSourceCmd { get; }
  }
}
