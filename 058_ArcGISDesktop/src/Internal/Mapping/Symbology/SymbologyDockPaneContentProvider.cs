using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology dock pane: it keeps the contents provider it was given for each layer, found
  /// again by the layer's content identifier, and shows one of them at a time.
  /// </summary>
  public class SymbologyDockPaneContentProvider : DockPane
  {
    private readonly Dictionary<string, IDockPaneContentsProvider> _contents = new Dictionary<string, IDockPaneContentsProvider>();
    private IDockPaneContentsProvider _contentsProvider;

    /// <summary>The contents provider the pane shows (null when it shows none).</summary>
    public IDockPaneContentsProvider ContentsProvider
    {
      get => _contentsProvider;
      private set => SetProperty(ref _contentsProvider, value);
    }

    /// <summary>The undo and redo of the contents the pane shows.</summary>
    public override OperationManager OperationManager => _contentsProvider?.OperationManager;

    /// <summary>The contents provider kept for the identifier, or null when the pane has none for it.</summary>
    public IDockPaneContentsProvider GetLayerContent(IDockPaneContentsIdentifier identifier)
    {
      if (identifier == null)
        return null;
      return _contents.TryGetValue(identifier.ID, out var provider) ? provider : null;
    }

    /// <summary>Keeps the provider for the identifier and shows it in place of the active one.</summary>
    public void ShowLayerContent(IDockPaneContentsIdentifier identifier, IDockPaneContentsProvider provider)
    {
      if (identifier == null)
        return;
      if (provider == null)
        _contents.Remove(identifier.ID);
      else
        _contents[identifier.ID] = provider;

      if (_contentsProvider != null && _contentsProvider != provider)
        _contentsProvider.IsActiveContentProvider = false;
      if (provider != null)
        provider.IsActiveContentProvider = true;
      ContentsProvider = provider;
    }
  }
}
