using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One row of a symbol level drawing group: a symbol layer of a symbol of the layer's renderer,
  /// with its preview.
  /// </summary>
  internal class SldInfoViewModel : TreeViewItemViewModel
  {
    private readonly int _repositoryID;
    private string _displayLabel;
    private string _symbolReferenceXML;
    private int _indexOfSymbolLayer = -1;
    private ImageSource _symbolPreview;
    private bool _visibleAtCurrentScaleRange = true;

    public SldInfoViewModel(SldGroupInfoViewModel parent, int repositoryID)
    {
      Parent = parent;
      _repositoryID = repositoryID;
    }

    public string DisplayLabel
    {
      get { return _displayLabel; }
      private set { SetProperty(ref _displayLabel, value, () => DisplayLabel); }
    }

    public ImageSource SymbolPreview
    {
      get { return _symbolPreview; }
      private set { SetProperty(ref _symbolPreview, value, () => SymbolPreview); }
    }

    public bool VisibleAtCurrentScaleRange
    {
      get { return _visibleAtCurrentScaleRange; }
      private set { SetProperty(ref _visibleAtCurrentScaleRange, value, () => VisibleAtCurrentScaleRange); }
    }

    /// <summary>Takes the row's symbol layer from the engine's info; false when it has none.</summary>
    public bool Initialize(ISLDInfoInterop info)
    {
      if (info == null)
        return false;
      _symbolReferenceXML = info.GetSymbolReferenceXML();
      _indexOfSymbolLayer = info.GetIndexOfSymbolLayerInSymbolReference();
      DisplayLabel = info.GetDisplayLabel();
      UpdateVisibilityBasedOnCurrentScaleRange(info);
      return true;
    }

    /// <summary>Whether the row's symbol draws at the map's current scale.</summary>
    public void UpdateVisibilityBasedOnCurrentScaleRange(ISLDInfoInterop info)
    {
      if (info != null)
        VisibleAtCurrentScaleRange = info.IsVisibleAtCurrentMapScale(_repositoryID, SymbolizerUtils.GetMapScale());
    }

    /// <summary>Draws the row's symbol layer alone in a patch of the size; a preview already drawn is kept unless forced.</summary>
    public async Task GenerateSymbolPreview(int width, int height, bool forceGenerate = false)
    {
      if (_symbolPreview != null && !forceGenerate)
        return;
      string xml = _symbolReferenceXML;
      int index = _indexOfSymbolLayer;
      var buffer = await QueuedTask.Run(() =>
      {
        if (CIMSymbolReference.FromXml(xml)?.Symbol is not CIMMultiLayerSymbol symbol || symbol.SymbolLayers == null
          || index < 0 || index >= symbol.SymbolLayers.Length)
          return null;
        return SymbolUtil.GenerateLayerPreviewBuffer(symbol, symbol.SymbolLayers[index], width, height, 0);
      });
      if (buffer != null && buffer.GetSize() > 0)
        SymbolPreview = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), height, width);
    }

    /// <summary>Lets go of the row's symbol; from the finalizer only what the row holds itself.</summary>
    public void InternalDispose(bool garbageCollector)
    {
      _symbolReferenceXML = null;
      if (!garbageCollector)
        _symbolPreview = null;
    }
  }
}
